/*
 * Gathers the device, room, bed and card fields of one open-room result; the constructor sets each
 * one, so none starts null.
 */
namespace BribeRo.DelegateModel
{
	public class BellDeviceOpenRoomResult
	{
		public BellDeviceInfo bellDeviceInfo;

		public string strRoomNumber;

		public string strBedNumber;

		public string strBzCardID;

		public string strKeRenCardID;

		public BellDeviceOpenRoomResult()
		{
			bellDeviceInfo = new BellDeviceInfo();
			strRoomNumber = "";
			strBedNumber = "";
			strBzCardID = "";
			strKeRenCardID = "";
		}
	}
}
