namespace BribeRo.DelegateModel
{
    /// <summary>
    /// 手牌信息
    /// </summary>
    public class ShouPaiInfo
    {
        /// <summary>
        /// 手牌编号
        /// </summary>
        public string strShouPaiNumber;
        /// <summary>
        /// 房间号
        /// </summary>
        public string strRoomNumber;
        /// <summary>
        /// 床号
        /// </summary>
        public string strBedNumber;

        /// <summary>
        /// 构造
        /// </summary>
        public ShouPaiInfo()
        {
            // With no box info and no constructor arguments, this record starts with all three
            // fields empty and is filled in by the caller.
            this.strShouPaiNumber = "";
            this.strRoomNumber = "";
            this.strBedNumber = "";
        }
    }
}
