namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 查询卡类型返回
    /// </summary>
    public class QueryCardTypeInfo
    {
        /// <summary>
        /// 铃码盒编号信息
        /// </summary>
        public BellDeviceInfo bellDeviceInfo;
        /// <summary>
        /// 保整工员工牌编号
        /// </summary>
        public string strBzCardID;
        /// <summary>
        /// 技师员工牌编号
        /// </summary>
        public string strTechnicianStaffCardID;

        /// <summary>
        /// 构造
        /// </summary>
        public QueryCardTypeInfo()
        {
            // Both card IDs start empty, so the receiver can check which kind of card was read by
            // testing for a non-empty value.
            this.bellDeviceInfo = new BellDeviceInfo();
            this.strBzCardID = "";
            this.strTechnicianStaffCardID = "";
        }
    }
}
