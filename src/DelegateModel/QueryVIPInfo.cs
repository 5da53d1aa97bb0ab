namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 查询客户VIP信息
    /// </summary>
    public class QueryVIPInfo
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
        /// 客人手牌编号
        /// </summary>
        public string strKeRenShouPaiID;
        /// <summary>
        /// VIP卡编号
        /// </summary>
        public string strVIPCardID;
        /// <summary>
        /// VIP编号
        /// </summary>
        public string strVIPNumber;
        /// <summary>
        /// VIP手机号码
        /// </summary>
        public string strVIPPhoneNumber;
        /// <summary>
        /// VIP卡密码
        /// </summary>
        public string strVIPCardPassword;

        /// <summary>
        /// 构造
        /// </summary>
        public QueryVIPInfo()
        {
            // All fields start empty, so the receiver can look up the VIP by whichever of card ID,
            // VIP number, phone number or password the box filled in, and can treat empty as not
            // given.
            this.bellDeviceInfo = new BellDeviceInfo();
            this.strRoomNumber = "";
            this.strBedNumber = "";
            this.strKeRenShouPaiID = "";
            this.strVIPCardID = "";
            this.strVIPNumber = "";
            this.strVIPPhoneNumber = "";
            this.strVIPCardPassword = "";
        }
    }
}
