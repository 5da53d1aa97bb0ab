using System.Collections.Generic;

namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 派技师工返回
    /// </summary>
    public class DispatchingTechnicianResult
    {
        /// <summary>
        /// 铃码盒编号信息
        /// </summary>
        public BellDeviceInfo bellDeviceInfo;
        /// <summary>
        /// 派技师分布
        /// </summary>
        public ZENRARENDispatchingTechnicianTypeEnum zenraRenDispatchingTechnicianTypeEnum;
        /// <summary>
        /// 房间号
        /// </summary>
        public string strRoomNumber;
        /// <summary>
        /// 床号
        /// </summary>
        public string strBedNumber;
        /// <summary>
        /// 保整工员工牌编号
        /// </summary>
        public string strBzCardID;
        /// <summary>
        /// 技师员工牌编号
        /// </summary>
        public string strTechnicianStaffCardID;
        /// <summary>
        /// 客人手牌编号
        /// </summary>
        public string strKeRenCardID;
        /// <summary>
        /// 钟类型编号
        /// </summary>
        public string strModelNo;
        /// <summary>
        /// 男技师人数
        /// </summary>
        public string strMaleJiShiCount;
        /// <summary>
        /// 女技师人数
        /// </summary>
        public string strFeMaleJiShiCount;
        /// <summary>
        /// 任意技师人数
        /// </summary>
        public string strAnyJiShiCount;
        /// <summary>
        /// 技师类型
        /// </summary>
        public string strJiShiType;
        /// <summary>
        /// 撤消技师员工牌编号
        /// </summary>
        public List<string> listCancelTechnicianStaffCardID;

        /// <summary>
        /// 构造
        /// </summary>
        public DispatchingTechnicianResult()
        {
            // Every field is given a non-null starting value, so handlers never meet a null
            // reference on a partly filled record.
            this.bellDeviceInfo = new BellDeviceInfo();
            // The dispatch kind defaults to DISP_TYPE_PAI_ZHONG, so a record whose kind is never
            // set is handled as that kind.
            this.zenraRenDispatchingTechnicianTypeEnum = ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_PAI_ZHONG;
            this.strRoomNumber = "";
            this.strBedNumber = "";
            this.strBzCardID = "";
            this.strTechnicianStaffCardID = "";
            this.strKeRenCardID = "";
            this.strModelNo = "";
            // The technician counts are kept as strings, so the receiver must parse them; an empty
            // string means no count was given, not zero.
            this.strMaleJiShiCount = "";
            this.strFeMaleJiShiCount = "";
            this.strAnyJiShiCount = "";
            this.strJiShiType = "";
            // The cancel list starts empty rather than null, so callers can add to it or enumerate
            // it directly.
            this.listCancelTechnicianStaffCardID = new List<string>();
        }
    }
}
