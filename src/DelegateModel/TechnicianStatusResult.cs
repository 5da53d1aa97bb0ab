/*
 * Gathers one technician-status result: device, room, bed, card and number fields, with each
 * string starting empty.
 */
namespace BribeRo.DelegateModel
{
	public class TechnicianStatusResult
	{
		public BellDeviceInfo bellDeviceInfo;

		public string strRoomNumber;

		public string strBedNumber;

		public string strBuZhangNumber;

		public string strJiShiNumber;

		public string strKeRenCardID;

		public TechnicianStatusResult()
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
