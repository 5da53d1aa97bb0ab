namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 更换技师返回
    /// </summary>
    public class ChangeTechnicianResult
    {
        /// <summary>
        /// 铃码盒编号信息
        /// </summary>
        public BellDeviceInfo bellDeviceInfo;
        /// <summary>
        /// 技师员工牌编号
        /// </summary>
        public string strTechnicianStaffCardID;
        /// <summary>
        /// 撤消技师员工牌编号
        /// </summary>
        public string strOutTechnicianStaffCardID;
        /// <summary>
        /// 增派技师员工牌编号
        /// </summary>
        public string strInTechnicianStaffCardID;

        /// <summary>
        /// 构造
        /// </summary>
        public ChangeTechnicianResult()
        {
            // Every field starts non-null, so a handler can read or compare any of them without a
            // null check; an empty string means the box sent no card for that slot.
            this.bellDeviceInfo = new BellDeviceInfo();
            this.strTechnicianStaffCardID = "";
            this.strOutTechnicianStaffCardID = "";
            this.strInTechnicianStaffCardID = "";
        }
    }
}
