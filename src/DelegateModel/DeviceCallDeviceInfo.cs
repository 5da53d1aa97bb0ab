namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 设备呼叫房间信息
    /// </summary>
    public class DeviceCallDeviceInfo
    {
        /// <summary>
        /// 源铃码盒编号信息
        /// </summary>
        public BellDeviceInfo bellDeviceInfo;
        /// <summary>
        /// 目标房间号
        /// </summary>
        public string strDstRoomNumber;

        /// <summary>
        /// 构造
        /// </summary>
        public DeviceCallDeviceInfo()
        {
            // The source box info is created here so the caller only fills it in; an empty target
            // room number means no destination was set.
            this.bellDeviceInfo = new BellDeviceInfo();
            this.strDstRoomNumber = "";
        }
    }
}
