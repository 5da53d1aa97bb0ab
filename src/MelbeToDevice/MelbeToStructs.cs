/*
 * Gives the command codes a MelbeTo bell sends, and the byte layouts for a command's parameters
 * and for list replies. Every struct is sequential with Pack = 1, so fields sit back to back with
 * no padding. Fixed-size strings and arrays are stored inline, which gives each struct a fixed
 * byte size. StructHelper.BytesToStruct can read any of them from a buffer of that size.
 */
using System.Runtime.InteropServices;

namespace BribeRo.MelbeToDevice
{
    /// <summary>
    /// 设备发来的命令类型
    /// </summary>
    public enum Command_Type
    {
        /// <summary>
        /// Numbering starts at 1 and each later member is one more, so COMMAND_CLEAN is 8,
        /// COMMAND_OPEN_ROOM is 9 and COMMAND_BUZHANG_TUI_SHANG_PIN is 37; inserting or moving a
        /// member shifts every value after it.
        /// </summary>
        COMMAND_QI_ZHONG = 1,//起钟
        COMMAND_JIA_ZHONG,//加钟
        COMMAND_CHU_ZHONG,//出钟
        COMMAND_CHANGE_JI_SHI,//换技师
        COMMAND_SERVICE,//服务
        COMMAND_TIS,//小费
        COMMAND_SALE,//点单
        COMMAND_CLEAN,//清洁
        COMMAND_OPEN_ROOM,//开房
        COMMAND_CHECKOUT_ROOM,//退房
        COMMAND_CHECK_ROOM_STATUS,//查房态
        COMMAND_CHECK_PAI_GONG_JI_SHI,//查派工技师
        COMMAND_CHECK_BOOK_JI_SHI,//查预约技师
        COMMAND_CANCEL_BOOK_JI_SHI,//取消预约技师
        COMMAND_CHECK_JI_SHI_ZHONG_COUNT,//查技师钟数
        COMMAND_CHECK_XIA_ZHONG,//查下钟
        COMMAND_CHECK_ORDER_SHANG_PIN,//查已点商品
        COMMAND_XUAN_MEI,//选美
        COMMAND_JI_SHI_FAN_TAN,//技师翻台
        COMMAND_JI_SHI_SCORE,//技师评分
        COMMAND_BUZHANG_SET_LUN_ZHONG,//部长排轮钟
        COMMAND_BUZHANG_SET_DIAN_ZHONG,//部长排点钟
        COMMAND_BUZHANG_SET_XUAN_ZHONG,//部长排选钟
        COMMAND_BUZHANG_SET_CALL_ZHONG,//部长排call钟
        COMMAND_BUZHANG_SET_CHE_ZHONG,//部长撤钟
        COMMAND_BUZHANG_SALE,//部长点单
        COMMAND_BUZHANG_GIFT,//部长赠送
        COMMAND_BUZHANG_CHECK_JI_SHI,//部长查技师
        COMMAND_BUZHANG_CHECK_PAI_ZHONG,//部长查排钟
        COMMAND_BUZHANG_CHECK_BILL,//部长查账单
        COMMAND_BUZHANG_CHECK_VIP_CARD,//部长查会员卡
        COMMAND_BUZHANG_CHANGE_ROOM,//部长换房
        COMMAND_BUZHANG_CHANGE_JI_SHI,//部长换技师
        COMMAND_BUZHANG_CHANGE_MODE,//部长换模式
        COMMAND_BUZHANG_CHECKOUT,//部长结账
        COMMAND_BUZHANG_TUI_JI_SHI,//部长退技师
        COMMAND_BUZHANG_TUI_SHANG_PIN//部长退商品
    }
}

namespace BribeRo
{
    /// <summary>
    /// 设备命令的参数，SDK 以这个布局的字节交给命令回调
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct T_COMMAND_PARAM
    {
        /// <summary>
        /// Eighteen uint fields of 4 bytes each come first, 72 bytes, ahead of the two strings.
        /// </summary>
        public uint JiShi_Card_ID;//技师卡
        public uint KeRen_Card_ID;//客人卡
        public uint BuZhang_Card_ID;//部长卡
        public uint FuWuYuan_Card_ID;//服务员卡
        public uint VIP_Card_ID;//会员卡
        public uint MoShi_ID;//模式
        public uint ShangZhong_Type;//上钟类型
        public uint JiaZhong_Count;//加钟数
        public uint JiShi_Number;//技师号
        public uint New_JiShi_Number;//新技师号
        public uint JiShi_Type;//技师类型
        public uint Male_JiShi_Count;//男技师数
        public uint FeMale_JiShi_Count;//女技师数
        public uint Any_JiShi_Count;//任意技师数
        public uint ShangPin_ID;//商品
        public uint ShangPin_Count;//商品数量
        public uint Service_Type;//服务类型
        public uint XiaoFei_Count;//小费
        /// <summary>
        /// ByValTStr with SizeConst 16 takes 16 ANSI bytes inline including the terminating null,
        /// so written to native memory at most 15 bytes of text fit; the struct totals 72 + 16 + 16
        /// = 104 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string BedNumber;//床位号
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string RoomNumber;//房号
    }

    /// <summary>
    /// 技师列表应答：最多 10 位技师的编号与性别
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_COMMAND_PARAM_JI_SHI
    {
        /// <summary>
        /// Two parallel arrays of ten uints, numbers then sex values, where index i of each belongs
        /// to the same technician; the struct is 40 + 40 = 80 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public uint[] JiShi_Number;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public uint[] JiShi_Sex;
    }

    /// <summary>
    /// One 32-byte ANSI name slot, so the 20 names in T_COMMAND_PARAM_SHANG_PIN take 20 × 32 = 640
    /// bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct ShangPin_Name_Struct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ShangPin_name;
    }

    /// <summary>
    /// 商品列表应答：最多 20 种商品
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_COMMAND_PARAM_SHANG_PIN
    {
        /// <summary>
        /// Three parallel arrays of 20, where index i of each describes one product: IDs of 80
        /// bytes, counts of 80 bytes and names of 640 bytes, 800 bytes in all.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public uint[] ShangPin_ID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public uint[] ShangPin_Count;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public ShangPin_Name_Struct[] ShangPin_Name_Array;
    }

    /// <summary>
    /// Each of these three structs wraps one 16-byte ANSI slot so that T_COMMAND_PARAM_KE_REN can
    /// hold an inline array of them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct T_COMMAND_PARAM_KE_REN_ShouPai_Number_Struct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string ShouPai_Number;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct T_COMMAND_PARAM_KE_REN_Room_Number_Struct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Room_Number;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct T_COMMAND_PARAM_KE_REN_Bed_Number_Struct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Bed_Number;
    }

    /// <summary>
    /// 房客列表应答：最多 20 位客人的手牌、房号与床位
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_COMMAND_PARAM_KE_REN
    {
        /// <summary>
        /// Each array is 20 × 16 = 320 bytes, so the struct is 960 bytes; entry i of all three
        /// arrays belongs to the same guest.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public T_COMMAND_PARAM_KE_REN_ShouPai_Number_Struct[] ShouPai_Number_Array;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public T_COMMAND_PARAM_KE_REN_Room_Number_Struct[] Room_Number_Array;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public T_COMMAND_PARAM_KE_REN_Bed_Number_Struct[] Bed_Number_Array;
    }
}
