namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 服务呼叫房间信息
    /// </summary>
    public class ServiceCallInfoResult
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
        /// 床号（-1:表示门厅 0：表示房间 1:表示A床 2：表示B床）
        /// </summary>
        public string strBedNumber;
        /// <summary>
        /// 服务类型编号
        /// </summary>
        public string strServiceTypeNumber;

        /// <summary>
        /// 构造
        /// </summary>
        public ServiceCallInfoResult()
        {
            this.bellDeviceInfo = new BellDeviceInfo();
            this.strRoomNumber = "";
            // The bed number stays a string even though it holds codes from -1 to 2, so consumers
            // must parse it; an empty string is not any of those codes.
            this.strBedNumber = "";
            this.strServiceTypeNumber = "";
        }
    }
}
