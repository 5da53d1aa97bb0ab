/*
 * Gathers one clock operation's device, card, bed, model and clock fields, with every string field
 * starting empty.
 */
namespace BribeRo.DelegateModel
{
	public class BellOperationClockResult
	{
		public BellDeviceInfo bellDeviceInfo;

		public ZENRARENClockTypeEnum zenraRenClockTypeEnum;

		public string strTechnicianStaffCardID;

		public string strGuestCardID;

		public string strBedNumber;

		public string strModelNo;

		public string strOperationClockType;

		public string strAddClockTimes;

		public BellOperationClockResult()
		{
			bellDeviceInfo = new BellDeviceInfo();
			// Callers that never set the enum see CLOCK_TYPE_SHANG_ZHONG, not the enum's zero
			// value.
			zenraRenClockTypeEnum = ZENRARENClockTypeEnum.CLOCK_TYPE_SHANG_ZHONG;
			strTechnicianStaffCardID = "";
			strGuestCardID = "";
			strBedNumber = "";
			strModelNo = "";
			strOperationClockType = "";
			strAddClockTimes = "";
		}
	}
}
