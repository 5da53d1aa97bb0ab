/*
 * Gathers one return-technician result; field order in the constructor does not matter, as each is
 * set independently.
 */
namespace BribeRo.DelegateModel
{
	public class ReturnTechnicianResult
	{
		public BellDeviceInfo bellDeviceInfo;

		public string strRoomNumber;

		public string strBedNumber;

		public string strBuZhangNumber;

		public string strKeRenCardID;

		public string strJiShiNumber;

		public ReturnTechnicianResult()
		{
			strRoomNumber = "";
			strBedNumber = "";
			strKeRenCardID = "";
			bellDeviceInfo = new BellDeviceInfo();
			strJiShiNumber = "";
			strBuZhangNumber = "";
		}
	}
}
