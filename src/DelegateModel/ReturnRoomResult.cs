/*
 * Gathers one return-room result; every field gets a non-null start, strings as empty and the
 * device info as a new object.
 */
namespace BribeRo.DelegateModel
{
	public class ReturnRoomResult
	{
		public BellDeviceInfo bellDeviceInfo;

		public string strRoomNumber;

		public string strBedNumber;

		public string strBuZhangNumber;

		public string strJiShiNumber;

		public string strKeRenCardID;

		public ReturnRoomResult()
		{
			bellDeviceInfo = new BellDeviceInfo();
			strRoomNumber = "";
			strBedNumber = "";
			strBuZhangNumber = "";
			strJiShiNumber = "";
			strKeRenCardID = "";
		}
	}
}
