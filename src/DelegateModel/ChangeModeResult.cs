/*
 * Gathers one mode-change result, including the new model number; the constructor gives each field
 * a non-null start.
 */
namespace BribeRo.DelegateModel
{
	public class ChangeModeResult
	{
		public BellDeviceInfo bellDeviceInfo;

		public string strRoomNumber;

		public string strBedNumber;

		public string strKeRenCardID;

		public string strNewModelNo;

		public string strJishiCardID;

		public ChangeModeResult()
		{
			bellDeviceInfo = new BellDeviceInfo();
			strRoomNumber = "";
			strBedNumber = "";
			strKeRenCardID = "";
			strNewModelNo = "";
			strJishiCardID = "";
		}
	}
}
