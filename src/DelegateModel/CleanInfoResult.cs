namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 清扫技师信息
    /// </summary>
    public class CleanInfoResult
    {
        /// <summary>
        /// 铃码盒编号信息
        /// </summary>
        public BellDeviceInfo bellDeviceInfo;
        /// <summary>
        /// 房间号
        /// </summary>
        public string strRoomNumber;
        /// <summary>
        /// 床号
        /// </summary>
        public string strBedNumber;
        /// <summary>
        /// 服务人员员工牌编号
        /// </summary>
        public string strWaiterCardID;

        /// <summary>
        /// 构造
        /// </summary>
        public CleanInfoResult()
        {
            // Fields start as empty strings rather than null, so consumers can test for a missing
            // room, bed or waiter card with an empty-string comparison.
            this.bellDeviceInfo = new BellDeviceInfo();
            this.strRoomNumber = "";
            this.strBedNumber = "";
            this.strWaiterCardID = "";
        }
    }
}
