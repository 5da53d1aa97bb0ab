namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 查询消费信息返回
    /// </summary>
    public class QueryConsumptionInfo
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
        /// 构造
        /// </summary>
        public QueryConsumptionInfo()
        {
            // Fields start as empty strings, so a query carrying only a room and bed, or only a
            // wristband ID, still has no null members.
            this.bellDeviceInfo = new BellDeviceInfo();
            this.strRoomNumber = "";
            this.strBedNumber = "";
            this.strKeRenShouPaiID = "";
        }
    }
}
