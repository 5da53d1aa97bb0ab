namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 通知退房信息
    /// </summary>
    public class NotifyCheckoutInfoResult
    {
        /// <summary>
        /// 铃码盒编号信息
        /// </summary>
        public BellDeviceInfo bellDeviceInfo;
        /// <summary>
        /// 通知退房
        /// </summary>
        public bool bCheckoutNotify;
        /// <summary>
        /// VIP卡退房
        /// </summary>
        public bool bVipCardCheckout;
        /// <summary>
        /// 房间号
        /// </summary>
        public string strRoomNumber;
        /// <summary>
        /// 床号
        /// </summary>
        public string strBedNumber;
        /// <summary>
        /// 客人手牌编号
        /// </summary>
        public string strKeRenCardID;
        /// <summary>
        /// VIP卡编号
        /// </summary>
        public string strVIPCardID;
        /// <summary>
        /// VIP编号
        /// </summary>
        public string strVIPNumber;
        /// <summary>
        /// VIP卡密码
        /// </summary>
        public string strVIPCardPassword;
        /// <summary>
        /// VIP手机号码
        /// </summary>
        public string strVIPPhoneNumber;
        /// <summary>
        /// VIP信息验证上传选项
        /// </summary>
        public uint nOptions;

        /// <summary>
        /// 构造
        /// </summary>
        public NotifyCheckoutInfoResult()
        {
            // The two bool flags and nOptions are not set here and so start at false and 0 by
            // field default, meaning no checkout notice, no VIP card checkout and no upload
            // options.
            this.bellDeviceInfo = new BellDeviceInfo();
            this.strRoomNumber = "";
            this.strBedNumber = "";
            this.strKeRenCardID = "";
            this.strVIPCardID = "";
            this.strVIPNumber = "";
            this.strVIPPhoneNumber = "";
            // All string fields start as empty strings, so an unfilled VIP field reads as empty,
            // never null.
            this.strVIPCardPassword = "";
        }
    }
}
