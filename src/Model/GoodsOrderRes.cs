/*
 * Plain data containers for a goods order raised from a bell. GoodsOrderRes bundles a
 * BellDeviceInfo, a list of GoodsInfo line items and three card ID strings. GuestInfo and
 * TechnicianStaff stand alone as separate records. Constructors fill string fields with empty
 * strings and create the list and device object, so those fields are not null on a new instance.
 */
using System.Collections.Generic;
using BribeRo.DelegateModel;

namespace BribeRo.Model
{
    /// <summary>
    /// 铃请求点单下单C#结构
    /// </summary>
    public class GoodsOrderRes
    {
        /// <summary>
        /// 绑定铃信息
        /// </summary>
        public BellDeviceInfo bellDeviceInfo;

        /// <summary>
        /// 类的列表实例
        /// </summary>
        public List<GoodsInfo> GoodsInfos;

        /// <summary>
        /// 随从手卡Id
        /// </summary>
        public string strBzCardID;

        /// <summary>
        /// 客人卡号
        /// </summary>
        public string strKeRenCardID;

        /// <summary>
        /// 除技师外的员工的手卡ID
        /// </summary>
        public string strTechnicianStaffCardID;

        /// <summary>
        /// 构造方法
        /// </summary>
        public GoodsOrderRes()
        {
            strBzCardID = "";
            strKeRenCardID = "";
            // The list starts empty, so an order with no goods is an empty list rather than null,
            // and callers add GoodsInfo items to it.
            GoodsInfos = new List<GoodsInfo>();
            bellDeviceInfo = new BellDeviceInfo();
            strTechnicianStaffCardID = "";
        }
    }

    public class GoodsInfo
    {
        /// <summary>
        /// The constructor leaves both unsigned fields at zero and sets only the name.
        /// </summary>
        public uint nGoodsID;
        public uint nGoodsCount;
        public string strGoodsName;

        public GoodsInfo()
        {
            strGoodsName = "";
        }
    }

    public class GuestInfo
    {
        public string strGuestShouPaiNumber;
        public string strGuestRoomNumber;
        public string strGuestBedNumber;

        public GuestInfo()
        {
            strGuestShouPaiNumber = "";
            strGuestRoomNumber = "";
            strGuestBedNumber = "";
        }
    }

    public class TechnicianStaff
    {
        public uint staffNumber;
        public uint staffSex;

        /// <summary>
        /// Nothing is set here, so staffNumber and staffSex both start at zero.
        /// </summary>
        public TechnicianStaff()
        {
        }
    }
}
