/*
 * Integer codes for manufacturer, clock operation, dispatch, card, result and configuration
 * command types. The first four enums give every value explicitly. return_Type and
 * Config_Command_Type fix only the first member at 0 and count up from there, so their member
 * order is the encoding.
 */
namespace BribeRo
{
    /// <summary>
    /// 门铃系统厂家类型
    /// </summary>
    public enum ZENRARENBellDeviceManufacturerEnum
    {
        ZENRARENBellDevice_MelbeTo = 0,
        ZENRARENBellDevice_SelvoDor = 1
    }

    /// <summary>
    /// 操作钟类型
    /// </summary>
    public enum ZENRARENClockTypeEnum
    {
        CLOCK_TYPE_SHANG_ZHONG = 0,//上钟
        CLOCK_TYPE_JIA_ZHONG = 1,//加钟
        CLOCK_TYPE_XIA_ZHONG = 2//下钟
    }

    /// <summary>
    /// 派钟类型
    /// </summary>
    public enum ZENRARENDispatchingTechnicianTypeEnum
    {
        DISP_TYPE_PAI_ZHONG = 0,//排钟
        DISP_TYPE_XUAN_ZHONG = 1,//选钟
        DISP_TYPE_DIAN_ZHONG = 2,//点钟
        DISP_TYPE_CALL_ZHONG = 3//叫钟
    }

    /// <summary>
    /// 卡类型
    /// </summary>
    public enum ZENRARENCardTypeEnum
    {
        /// <summary>
        /// Card types start at 1, so default(ZENRARENCardTypeEnum) is 0, which names no member.
        /// </summary>
        CARD_TYPE_BU_ZHANG = 1,
        CARD_TYPE_JI_SHI = 2,
        CARD_TYPE_KE_REN = 3,
        CARD_TYPE_FU_WU_YUAN = 4,
        CARD_TYPE_UNKNOW = 5,
        CARD_TYPE_VIP = 6
    }

    /// <summary>
    /// 配置指令的处理结果编码
    /// </summary>
    public enum return_Type
    {
        _OK = 0,
        Success,
        Info,
        StartConfig,
        EndConfig,
        DataWrong,
        /// <summary>
        /// Counting up from _OK at 0 makes DataWrong 5 and Timeout 6.
        /// </summary>
        Timeout
    }

    /// <summary>
    /// 配置指令编码
    /// </summary>
    public enum Config_Command_Type
    {
        _Config_Parameter = 0,
        IF8Info,
        IF8DLParam,
        IF8DLMoShiMain,
        IF8DLMoShiSub,
        IF8DLShangPinMain,
        IF8DLShangPinSub,
        IF8DLJiShiType,
        IF8DLJiShiLevel,
        IF8DLService,
        IF8DLFreeShangPin,
        /// <summary>
        /// Counting up from _Config_Parameter at 0 makes IF8DLFreeShangPin 10 and IF8DLRoomName 11.
        /// </summary>
        IF8DLRoomName
    }
}
