/*
 * Holds a process-wide registry of host callbacks and dispatches doorbell operations to one of two
 * vendor managers, MelbeTo or SelvoDor, chosen by the static m_BellDeviceManufacturer. The host
 * registers each handler through its Set…Delegate method, which stores it in a matching static
 * field that is protected internal, so code in the same assembly or in derived classes can read
 * it. InitBellDevice has to run first: it records the manufacturer, starts the chosen vendor
 * manager and stores the port that UpdateInfoToDevice later stamps onto each device.
 * UpdateInfoToDevice, SendTextMsg, SendSoundMsg and UpdateBellDeviceState all switch on the stored
 * manufacturer. For any manufacturer value other than the two handled members, they return their
 * starting result without touching a device. UnInitBellDevice stops the MelbeTo link and also
 * overwrites the stored manufacturer.
 */
using System;
using BribeRo.SelvoDorDevice;
using System.Collections.Generic;
using BribeRo.Model;
using BribeRo.DelegateModel;
using BribeRo.MelbeToDevice;

namespace BribeRo
{
    /// <summary>
    /// 智能门铃设备接口集合类
    /// </summary>
    public class ZENRARENBellDeviceManager
    {
        #region 变量
        /// <summary>
        /// 当前门铃系统厂家类型
        /// </summary>
        public static ZENRARENBellDeviceManufacturerEnum m_BellDeviceManufacturer = ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo;

        /// <summary>
        /// 当前门铃通信端口号
        /// </summary>
        public static uint CurrentBellPort = 0u;

        /// <summary>
        /// Each static field in this block holds one host callback and starts as null. Its matching
        /// Set method writes it by plain assignment, so registering again replaces the earlier
        /// handler instead of chaining onto it, and passing null clears it. Because the fields are
        /// static, one registration serves the whole process rather than an instance of this class.
        /// </summary>
        protected internal static BellDeviceOpenRoomDelegate delegateBellDeviceOpenRoom = null;
        /// <summary>
        /// Written by SetBellDeviceOperationClockDelegate. Its delegate type has one out string
        /// fewer than the down-bell callback in delegateDownBellClock, which also hands back the
        /// waiting device number.
        /// </summary>
        protected internal static BellDeviceOperationClockDelegate delegateBellDeviceOperationClock = null;
        /// <summary>
        /// The field name does not follow the type name. It holds a BellDeviceDownBellDelegate and
        /// is written by SetBellDeviceDownBellDelegate, separately from the operation-clock
        /// callback above.
        /// </summary>
        protected internal static BellDeviceDownBellDelegate delegateDownBellClock = null;
        protected internal static BellDeviceGoodsBillDelegate delegateBellDeviceGoodsBill = null;
        /// <summary>
        /// Written by SetBellDeviceDispatchingDelegate. Note that the method name drops the word
        /// Technician that the field and type carry.
        /// </summary>
        protected internal static BellDeviceDispatchingTechnicianDelegate delegateBellDeviceDispatchingTechnician = null;
        protected internal static BellDeviceChangeTechnicianDelegate delegateBellDeviceChangeTechnician = null;
        protected internal static BellDeviceCleanDelegate delegateBellDeviceClean = null;
        protected internal static BellDeviceServiceCallDelegate delegateBellDeviceServiceCall = null;
        /// <summary>
        /// The checkout callback takes strBillContent by ref. A handler can therefore read the text
        /// it is given and replace it, and the caller sees the replacement.
        /// </summary>
        protected internal static BellDevicePayBillNotificationDelegate delegateBellDevicePayBill = null;
        protected internal static BellDeviceChangeModeDelegate delegateBellDeviceChangeMode = null;
        /// <summary>
        /// The room-to-room call callback receives the target doorbell IP by ref. The handler can
        /// fill in or change the address, and the caller then reads it back.
        /// </summary>
        protected internal static BellDeviceToCallDeviceDelegate delegateBellDeviceToCallDevice = null;
        /// <summary>
        /// This field and the next two use the same ref-string pattern as the checkout callback.
        /// The query handler writes its answer text into the string passed by reference instead of
        /// returning it.
        /// </summary>
        protected internal static BellDeviceQueryConsumptionDelegate delegateBellDeviceQueryConsumption = null;
        protected internal static BellDeviceQueryVIPInfoDelegate delegateBellDeviceQueryVIPInfo = null;
        protected internal static BellDeviceQueryCardTypeInfoDelegate delegateBellDeviceQueryCardTypeInfo = null;
        /// <summary>
        /// The three remote-return fields here drop the word Device from their names, unlike their
        /// types. Only the room-return delegate also reports an error text through an out string.
        /// </summary>
        protected internal static BellDeviceBackTechnicianDelegate delegateBellBackTechnician = null;
        protected internal static BellDeviceBackRoomDelegate delegateBellBackRoom = null;
        protected internal static BellDeviceBackGoodsDelegate delegateBellBackGoods = null;
        /// <summary>
        /// The callback fills a byte list whose bits follow the layout documented on
        /// BellDeviceQueryRoomStatusDelegate. For example, a byte of 0x41 has bit6 and bit0 set,
        /// meaning occupied and opened. A byte of 0x10 has only bit4 set, the cleaning flag.
        /// </summary>
        protected internal static BellDeviceQueryRoomStatusDelegate delegateQueryRoomStatusDelegate = null;
        protected internal static BellDeviceTechnicianStatusDelegate delegateTechnicianStatusDelegate = null;
        /// <summary>
        /// Written by SetBellDeviceQueryGoodsDelegate, even though that method's parameter is named
        /// bellDeviceTechnicianStatusDelegate. The value it stores is a
        /// BellDeviceQueryGoodsDelegate.
        /// </summary>
        protected internal static BellDeviceQueryGoodsDelegate bellDeviceQueryGoodsDelegate = null;
        /// <summary>
        /// The field name omits Query, while its setter SetBellDeviceQueryShoupaiGroupDelegate
        /// keeps it. The callback returns a list of ShouPaiInfo through its out parameter.
        /// </summary>
        protected internal static BellDeviceQueryShoupaiGroupDelegate bellDeviceShoupaiGroupDelegate = null;
        protected internal static BellDeviceQueryComingSoonDownBellDelegate bellDeviceQueryComingSoonDownBellDelegate = null;
        protected internal static BellDeviceQueryDispatchedTechDelegate bellDeviceQueryDispatchedTechDelegate = null;
        protected internal static BellDeviceQueryUpperBellDelegate bellDeviceQueryUpperBellDelegate = null;
        protected internal static BellDeviceQueryReservationTechDelegate bellDeviceQueryReservationTechDelegate = null;
        /// <summary>
        /// This holds a BellDeviceUpdateTimeDelegate. That delegate takes only the device info and
        /// returns an int status, with no out text.
        /// </summary>
        protected internal static BellDeviceUpdateTimeDelegate bellDeviceUpdateTimeDelegate = null;
        /// <summary>
        /// The change-room callback gets the old room, the new room and the ticket number as plain
        /// input strings. It has no out parameter, so only the int return reports the outcome.
        /// </summary>
        protected internal static BellDeviceChangeRoomDelegate bellDeviceChangeRoomDelegate = null;
        protected internal static BellFirstTechDelegate bellFirstTechDelegate = null;
        protected internal static BellSortTechDelegate bellSortTechDelegate = null;
        protected internal static BellFastServiceDelegate bellFastServiceDelegate = null;
        /// <summary>
        /// Besides the int status, the function-notification callback reports through the out bool
        /// isBzCard whether the card is of the package type described on the delegate.
        /// </summary>
        protected internal static BellFunctionDelegate bellFunctionDelegate = null;
        /// <summary>
        /// This field and the next one share the same signature shape, an out bool for room use.
        /// The main-screen callback that follows uses an out int instead, so it can express its
        /// four states -1, 0, 1 and 2.
        /// </summary>
        protected internal static BellRoomManagerDelegate bellRoomManagerDelegate = null;
        protected internal static BellFloorDelegate bellFloorDelegate = null;
        protected internal static BellMainScreenDelegate bellMainScreenDelegate = null;
        protected internal static BellMessageDelegate bellMessageDelegate = null;
        protected internal static BellDownloadDataDelegate bellDownloadDataDelegate = null;
        /// <summary>
        /// This is the only callback type in the block that returns void. It only receives the
        /// start result as a bool and reports nothing back.
        /// </summary>
        protected internal static DeviceStartStatusDelegate deviceStartStatusDelegate = null;
        /// <summary>
        /// Written by SetBellResetMsgDelegate, which sits at the end of the class in its own region
        /// rather than with the other setters.
        /// </summary>
        protected internal static BellResetMsgDelegate bellResetMsgDelegate = null;
        #endregion

        #region 委托
        /// <summary>
        /// 开房委托
        /// </summary>
        /// <param name="bellDeviceOpenRoomResult">门铃设备开房结果类</param>
        /// <param name="result">错误返回或正确返回结果</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceOpenRoomDelegate(BellDeviceOpenRoomResult bellDeviceOpenRoomResult, out string result);

        /// <summary>
        /// 钟点下钟委托
        /// </summary>
        /// <param name="eZENRARENClockTypeEnum">操作钟类型枚举</param>
        /// <param name="bellOperationClockResult">设备操作钟结果类</param>
        /// <param name="errorMsg">错误信息返回</param>
        /// <param name="waitClockStr">如果下钟后有待钟项目继续做，返回待钟项目对应的字符串</param>
        /// <param name="waitDeviceNo">如果下钟后有待钟项目继续做，则会返回对应待钟项目的设备编号</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceDownBellDelegate(ZENRARENClockTypeEnum eZENRARENClockTypeEnum, BellOperationClockResult bellOperationClockResult, out string errorMsg, out string waitClockStr, out string waitDeviceNo);

        /// <summary>
        /// 钟点操作委托(上钟不触发此委托)
        /// </summary>
        /// <param name="eZENRARENClockTypeEnum">操作钟类型枚举</param>
        /// <param name="bellOperationClockResult">设备操作钟结果类</param>
        /// <param name="errorMsg">错误信息返回</param>
        /// <param name="waitClockStr">如果下钟后有待钟项目继续做，返回待钟项目对应的字符串</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceOperationClockDelegate(ZENRARENClockTypeEnum eZENRARENClockTypeEnum, BellOperationClockResult bellOperationClockResult, out string errorMsg, out string waitClockStr);

        /// <summary>
        /// 商品账单委托
        /// </summary>
        /// <param name="listGoodsInfo">包含商品的账单类</param>
        /// <param name="errorMsg">错误消息返回</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceGoodsBillDelegate(GoodsOrderRes listGoodsInfo, out string errorMsg);

        /// <summary>
        /// 派钟委托
        /// </summary>
        /// <param name="zenraRenDispatchingTechnicianTypeEnum">派钟类型枚举（为排钟时，需调用客户其他接口对大厅部分排钟，才会对钟控部分安排排钟）</param>
        /// <param name="dispatchingTechnicianResult">派钟失败结果类</param>
        /// <param name="errorMsg">错误消息返回</param>
        /// <param name="isWaitClockItem">是否为待钟项目，true代表待钟，false代表正常派钟</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceDispatchingTechnicianDelegate(ZENRARENDispatchingTechnicianTypeEnum zenraRenDispatchingTechnicianTypeEnum, DispatchingTechnicianResult dispatchingTechnicianResult, out bool isWaitClockItem, out string errorMsg);

        /// <summary>
        /// 换钟委托
        /// </summary>
        /// <param name="changeTechnicianResult">换钟数据类</param>
        public delegate int BellDeviceChangeTechnicianDelegate(ChangeTechnicianResult changeTechnicianResult);

        /// <summary>
        /// 领取物品新委托
        /// </summary>
        /// <param name="cleanInfoResult">领取物品返回客户数据类</param>
        public delegate int BellDeviceCleanDelegate(CleanInfoResult cleanInfoResult);

        /// <summary>
        /// 服务呼叫委托
        /// </summary>
        /// <param name="serviceCallInfoResult">服务呼叫返回客户数据类</param>
        public delegate int BellDeviceServiceCallDelegate(ServiceCallInfoResult serviceCallInfoResult);

        /// <summary>
        /// 结帐通知委托
        /// </summary>
        /// <param name="notifyCheckoutInfoResult">结账通知返回客户数据类</param>
        /// <param name="strBillContent">账单内容</param>
        public delegate int BellDevicePayBillNotificationDelegate(NotifyCheckoutInfoResult notifyCheckoutInfoResult, ref string strBillContent);

        /// <summary>
        /// 模式切换委托
        /// </summary>
        /// <param name="changeModeResult">模式切换返回客户数据类</param>
        public delegate int BellDeviceChangeModeDelegate(ChangeModeResult changeModeResult);

        /// <summary>
        /// 呼房委托
        /// </summary>
        /// <param name="deviceCallDeviceInfo">房间设备呼叫房间设备返回客户数据类</param>
        /// <param name="strDstRoomIPAddress">目标房间门铃IP</param>
        public delegate int BellDeviceToCallDeviceDelegate(DeviceCallDeviceInfo deviceCallDeviceInfo, ref string strDstRoomIPAddress);

        /// <summary>
        /// 查询消费信息委托
        /// </summary>
        /// <param name="queryConsumptionInfo">查询消費信息返回客户数据类</param>
        /// <param name="strConsumptionInfo">查询结果</param>
        public delegate int BellDeviceQueryConsumptionDelegate(QueryConsumptionInfo queryConsumptionInfo, ref string strConsumptionInfo);

        /// <summary>
        /// 查询VIP信息委托
        /// </summary>
        /// <param name="queryVIPInfo">查询消費信息返回客户数据类</param>
        /// <param name="strVIPInfo">查询结果</param>
        public delegate int BellDeviceQueryVIPInfoDelegate(QueryVIPInfo queryVIPInfo, ref string strVIPInfo);

        /// <summary>
        /// 查询卡类型相关信息
        /// </summary>
        /// <param name="queryCardTypeInfo">查询卡类型返回客户数据类</param>
        /// <param name="strCheckCardTypeName">设备返回结果</param>
        public delegate int BellDeviceQueryCardTypeInfoDelegate(QueryCardTypeInfo queryCardTypeInfo, ref string strCheckCardTypeName);

        /// <summary>
        /// 远程返钟委托
        /// </summary>
        /// <param name="returnTechnicianResult">远程返钟结果类</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceBackTechnicianDelegate(ReturnTechnicianResult returnTechnicianResult);

        /// <summary>
        /// 远程清钟委托
        /// </summary>
        /// <param name="returnRoomResult">远程清钟结果类</param>
        /// <param name="error">远程清钟错误的话此字段返回错误值</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceBackRoomDelegate(ReturnRoomResult returnRoomResult, out string error);

        /// <summary>
        /// 远程返商品委托
        /// </summary>
        /// <param name="returnGoodsResult">远程返商品结果类</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceBackGoodsDelegate(ReturnGoodsResult returnGoodsResult);

        /// <summary>
        /// 门铃系统执行查询房间状态的委托方法
        /// </summary>
        /// <param name="statusBytes">房间状态宽字节
        /// 宽字节中的xxxxx-xxxx：对应数码房房间状态:保留
        ///bit7:是否禁用该地址
        ///bit6:占房标志
        ///bit5:离线退房标志
        ///bit4:清扫标志
        ///bit3:100R1充值模式
        ///bit2:强制退房请求
        ///bit1:强制断电请求
        ///bit0:开房标志
        /// </param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceQueryRoomStatusDelegate(out List<byte> statusBytes);

        /// <summary>
        /// 门铃系统执行查询钟状态的委托方法
        /// </summary>
        /// <param name="technicianStatusResult">技师状态查询类</param>
        /// <param name="status">钟状态 -2:门铃设备无此编号,-1:门铃设备返回查询钟状态错误</param>
        /// <param name="result">发生失败时返回的错误信息</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceTechnicianStatusDelegate(TechnicianStatusResult technicianStatusResult, out int status, out string result);

        /// <summary>
        /// 门铃设备查询可排钟的商品信息
        /// </summary>
        /// <param name="bellDeviceInfo">设备信息类</param>
        /// <param name="goodsInfos">可排钟项目类</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceQueryGoodsDelegate(BellDeviceInfo bellDeviceInfo, out List<GoodsInfo> goodsInfos);

        /// <summary>
        /// 门铃设备预约查询
        /// </summary>
        /// <param name="queryConsumptionInfo">设备的查询消费信息</param>
        /// <param name="goodsInfos">消费信息</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceQueryShoupaiGroupDelegate(QueryConsumptionInfo queryConsumptionInfo, out List<ShouPaiInfo> goodsInfos);

        /// <summary>
        /// 门铃系统执行查询待钟的委托方法
        /// </summary>
        /// <param name="technicianStatusResult">技师状态查询类</param>
        /// <param name="result">返回服务中的项目信息</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceQueryComingSoonDownBellDelegate(TechnicianStatusResult technicianStatusResult, out string result);

        /// <summary>
        /// 门铃系统执行查询已派钟列表的委托方法
        /// </summary>
        /// <param name="technicianStatusResult">技师状态查询类</param>
        /// <param name="result">返回已派钟信息</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceQueryDispatchedTechDelegate(TechnicianStatusResult technicianStatusResult, out List<TechnicianInfoResult> result);

        /// <summary>
        /// 门铃系统执行查询上钟的委托方法，提供上钟的楼层房间号票号信息
        /// </summary>
        /// <param name="technicianStatusResult">技师状态查询类</param>
        /// <param name="result">返回与技师关联的上钟票的楼层、房间、票号</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceQueryUpperBellDelegate(TechnicianStatusResult technicianStatusResult, out string result);

        /// <summary>
        /// 门铃系统执行查询预约技师列表的委托方法，提供预约列表的楼层房间号票号信息
        /// </summary>
        /// <param name="technicianStatusResult">技师状态查询类</param>
        /// <param name="result">返回预约技师信息(默认返回的集合里第一个是第一预约，以此类推)</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceQueryReservationTechDelegate(TechnicianStatusResult technicianStatusResult, out List<TechnicianInfoResult> result);

        /// <summary>
        /// 门铃系统执行查询上钟的委托方法
        /// </summary>
        /// <param name="bellDeviceInfo">上钟类</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceUpdateTimeDelegate(BellDeviceInfo bellDeviceInfo);

        /// <summary>
        /// 门铃系统执行变房的委托方法
        /// </summary>
        /// <param name="technicianStatusResult">变房结果类</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDeviceChangeRoomDelegate(TechnicianStatusResult technicianStatusResult, string oldRoomNo, string newRoomNo, string strKerenShouPaiNo);

        /// <summary>
        /// 设置首选技师
        /// </summary>
        /// <param name="technicianStatusResult">技师状态查询类</param>
        /// <param name="result">失败原因</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellFirstTechDelegate(TechnicianStatusResult technicianStatusResult, out string result);

        /// <summary>
        /// 门铃设备排序技师
        /// </summary>
        /// <param name="technicianStatusResult">技师状态查询类</param>
        /// <param name="result">失败原因</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellSortTechDelegate(TechnicianStatusResult technicianStatusResult, out string result);

        /// <summary>
        /// 门铃设备投诉
        /// </summary>
        /// <param name="bellDeviceInfo">设备信息类</param>
        /// <param name="result">失败原因</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellFastServiceDelegate(BellDeviceInfo bellDeviceInfo, out string result);

        /// <summary>
        /// 功能通知委托
        /// </summary>
        /// <param name="bellDeviceInfo">门铃设备开房结果类</param>
        /// <param name="isBzCard">是否是包钟卡反典当位2为1就是包钟卡</param>
        /// <param name="result">错误返回或正确返回结果</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellFunctionDelegate(BellDeviceOpenRoomResult bellDeviceInfo, out bool isBzCard, out string result);

        /// <summary>
        /// 房控包间门铃包间类型与是否被占用委托
        /// </summary>
        /// <param name="bellDeviceInfo">门铃设备开房结果类</param>
        /// <param name="roomUseState">房控包间门铃包间类型与是否被占用</param>
        /// <param name="result">错误返回或正确返回结果</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellRoomManagerDelegate(BellDeviceOpenRoomResult bellDeviceInfo, out bool roomUseState, out string result);

        /// <summary>
        /// 登录楼层显示门铃
        /// </summary>
        /// <param name="bellDeviceInfo">门铃设备开房结果类</param>
        /// <param name="roomUseState">登录楼层显示门铃包间类型与是否被占用</param>
        /// <param name="result">错误返回或正确返回结果</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellFloorDelegate(BellDeviceOpenRoomResult bellDeviceInfo, out bool roomUseState, out string result);

        /// <summary>
        /// 门铃主机屏
        /// </summary>
        /// <param name="bellDeviceInfo">门铃设备开房结果类</param>
        /// <param name="roomUseState">门铃主机屏包间类型与是否被占用，-1代表无，0代表未开房可接待状态，1代表已开房或者其他禁用状态,2代表空闲</param>
        /// <param name="result">错误返回或正确返回结果</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellMainScreenDelegate(BellDeviceOpenRoomResult bellDeviceInfo, out int roomUseState, out string result);

        /// <summary>
        /// 消息委托
        /// </summary>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="msgContent">播报的内容</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellMessageDelegate(string deviceNo, string msgContent);

        /// <summary>
        /// 下载数据委托
        /// </summary>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="type">类型</param>
        /// <param name="content">内容</param>
        /// <returns>-1为失败 0为成功</returns>
        public delegate int BellDownloadDataDelegate(string deviceNo, int type, string content);

        /// <summary>
        /// 设备启动状态委托
        /// </summary>
        /// <param name="res">启动状态</param>
        public delegate void DeviceStartStatusDelegate(bool res);

        /// <summary>
        /// 需要门铃主机进行语音复位播报时使用
        /// </summary>
        /// <param name="deviceNo"></param>
        /// <returns></returns>
        public delegate int BellResetMsgDelegate(string deviceNo);
        #endregion

        #region 委托接口设置 委托接口注册实现
        /// <summary>
        /// 注册实现开房功能
        /// </summary>
        /// <param name="delegateOpenRoom">操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceOpenRoomDelegate(BellDeviceOpenRoomDelegate delegateOpenRoom)
        {
            // MethodImplOptions.NoInlining keeps the JIT from inlining this setter, so it always
            // runs as its own method call. Assigning replaces any handler already stored in the
            // field.
            delegateBellDeviceOpenRoom = delegateOpenRoom;
        }

        /// <summary>
        /// 注册钟点操作接口
        /// </summary>
        /// <param name="delegateOperationClock">操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceOperationClockDelegate(BellDeviceOperationClockDelegate delegateOperationClock)
        {
            // Registering here does not affect delegateDownBellClock. The two clock paths are
            // stored in separate fields and need separate registrations.
            delegateBellDeviceOperationClock = delegateOperationClock;
        }

        /// <summary>
        /// 注册下钟接口
        /// </summary>
        /// <param name="m_delegateDownBellClock">操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceDownBellDelegate(BellDeviceDownBellDelegate m_delegateDownBellClock)
        {
            // The parameter named m_delegateDownBellClock is copied into the static field
            // delegateDownBellClock. Calling again with null clears the down-bell handler.
            delegateDownBellClock = m_delegateDownBellClock;
        }

        /// <summary>
        /// 注册商品账单接口
        /// </summary>
        /// <param name="delegateGoodsBill">操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceGoodsBillDelegate(BellDeviceGoodsBillDelegate delegateGoodsBill)
        {
            // Stores the goods-bill handler. Its delegate returns -1 or 0 and passes failure text
            // back through errorMsg.
            delegateBellDeviceGoodsBill = delegateGoodsBill;
        }

        /// <summary>
        /// 注册派钟委托
        /// </summary>
        /// <param name="delegateDispatchingTechnician">操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceDispatchingDelegate(BellDeviceDispatchingTechnicianDelegate delegateDispatchingTechnician)
        {
            // Stores the dispatch handler. That delegate also reports through isWaitClockItem
            // whether the dispatch became a waiting item.
            delegateBellDeviceDispatchingTechnician = delegateDispatchingTechnician;
        }

        /// <summary>
        /// 注册换钟委托
        /// </summary>
        /// <param name="delegateChangeTechnician">操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceChangeTechnicianDelegate(BellDeviceChangeTechnicianDelegate delegateChangeTechnician)
        {
            // The change-technician delegate carries only its data object and returns an int, so
            // nothing besides that int comes back to the caller.
            delegateBellDeviceChangeTechnician = delegateChangeTechnician;
        }

        /// <summary>
        /// 注册清理物品委托
        /// </summary>
        /// <param name="delegateClean">领取物品操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceCleanDelegate(BellDeviceCleanDelegate delegateClean)
        {
            // Writes delegateBellDeviceClean; the field keeps only the most recent registration.
            delegateBellDeviceClean = delegateClean;
        }

        /// <summary>
        /// 注册服务呼叫委托
        /// </summary>
        /// <param name="delegateServiceCall">服务呼叫操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceServiceCallDelegate(BellDeviceServiceCallDelegate delegateServiceCall)
        {
            // Writes delegateBellDeviceServiceCall, replacing any earlier service-call handler.
            delegateBellDeviceServiceCall = delegateServiceCall;
        }

        /// <summary>
        /// 注册结账通知委托
        /// </summary>
        /// <param name="delegatePayBill">结账通知操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDevicePayBillNotificationDelegate(BellDevicePayBillNotificationDelegate delegatePayBill)
        {
            // Stored under the shorter field name delegateBellDevicePayBill.
            delegateBellDevicePayBill = delegatePayBill;
        }

        /// <summary>
        /// 注册模式切换委托
        /// </summary>
        /// <param name="delegateChangeMode">模式切换操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceChangeModeDelegate(BellDeviceChangeModeDelegate delegateChangeMode)
        {
            // Writes delegateBellDeviceChangeMode by plain assignment.
            delegateBellDeviceChangeMode = delegateChangeMode;
        }

        /// <summary>
        /// 注册房间设备呼叫房间设备委托
        /// </summary>
        /// <param name="delegateToCallDevice">呼叫接口</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceToCallDeviceDelegate(BellDeviceToCallDeviceDelegate delegateToCallDevice)
        {
            // Stores the room-to-room call handler whose destination IP travels by ref.
            delegateBellDeviceToCallDevice = delegateToCallDevice;
        }

        /// <summary>
        /// 注册查询消费信息接口
        /// </summary>
        /// <param name="delegateQueryConsumption">查询消费信息模式操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryConsumptionDelegate(BellDeviceQueryConsumptionDelegate delegateQueryConsumption)
        {
            // Stores the consumption query handler; the answer text comes back through the ref
            // string.
            delegateBellDeviceQueryConsumption = delegateQueryConsumption;
        }

        /// <summary>
        /// 注册查询VIP信息接口
        /// </summary>
        /// <param name="delegateQueryVIPInfo">查询VIP信息模式操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryVIPInfoDelegate(BellDeviceQueryVIPInfoDelegate delegateQueryVIPInfo)
        {
            // Stores the VIP query handler in delegateBellDeviceQueryVIPInfo.
            delegateBellDeviceQueryVIPInfo = delegateQueryVIPInfo;
        }

        /// <summary>
        /// 注册查询卡类型相关信息
        /// </summary>
        /// <param name="delegateQueryCardTypeInfo">查询VIP信息模式操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryCardTypeInfoDelegate(BellDeviceQueryCardTypeInfoDelegate delegateQueryCardTypeInfo)
        {
            // Stores the card-type query handler; its result name is written into the ref string.
            delegateBellDeviceQueryCardTypeInfo = delegateQueryCardTypeInfo;
        }

        /// <summary>
        /// 注册返回技师接口
        /// </summary>
        /// <param name="bellDelegateBellBackTechnician">远程返钟操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceBackTechnicianDelegate(BellDeviceBackTechnicianDelegate bellDelegateBellBackTechnician)
        {
            // Writes delegateBellBackTechnician, a field whose name lacks the Device word of its
            // setter.
            delegateBellBackTechnician = bellDelegateBellBackTechnician;
        }

        /// <summary>
        /// 注册清房接口
        /// </summary>
        /// <param name="bellDelegateBellBackRoom">远程清钟操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceBackRoomDelegate(BellDeviceBackRoomDelegate bellDelegateBellBackRoom)
        {
            // Writes delegateBellBackRoom. This is the only return callback with an out error
            // string.
            delegateBellBackRoom = bellDelegateBellBackRoom;
        }

        /// <summary>
        /// 注册查询未出商品接口
        /// </summary>
        /// <param name="bellDelegateBellBackGoods">远程返商品操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceBackGoodsDelegate(BellDeviceBackGoodsDelegate bellDelegateBellBackGoods)
        {
            // Writes delegateBellBackGoods, holding the remote goods-return handler.
            delegateBellBackGoods = bellDelegateBellBackGoods;
        }

        /// <summary>
        /// 注册查询房间状态接口
        /// </summary>
        /// <param name="bellDeviceQueryRoomStatusDelegate">房间状态操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryRoomStatusDelegate(BellDeviceQueryRoomStatusDelegate bellDeviceQueryRoomStatusDelegate)
        {
            // Stores the room-status handler in the field named delegateQueryRoomStatusDelegate.
            delegateQueryRoomStatusDelegate = bellDeviceQueryRoomStatusDelegate;
        }

        /// <summary>
        /// 注册查询技师状态接口
        /// </summary>
        /// <param name="bellDeviceTechnicianStatusDelegate">技师状态操作查询接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceTechnicianStatusDelegate(BellDeviceTechnicianStatusDelegate bellDeviceTechnicianStatusDelegate)
        {
            // Stores the technician status handler. Its status output uses -2 and -1 as the
            // failure codes documented on the delegate.
            delegateTechnicianStatusDelegate = bellDeviceTechnicianStatusDelegate;
        }

        /// <summary>
        /// 注册查询钟类商品
        /// </summary>
        /// <param name="bellDeviceTechnicianStatusDelegate">点钟部分的商品信息操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryGoodsDelegate(BellDeviceQueryGoodsDelegate bellDeviceTechnicianStatusDelegate)
        {
            // Despite the parameter name, the value stored here is the goods query callback, not a
            // technician-status one.
            bellDeviceQueryGoodsDelegate = bellDeviceTechnicianStatusDelegate;
        }

        /// <summary>
        /// 注册查询技预约列表
        /// </summary>
        /// <param name="bellDeviceQueryShoupaiGroupDelegate">预约部分的商品信息操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryShoupaiGroupDelegate(BellDeviceQueryShoupaiGroupDelegate bellDeviceQueryShoupaiGroupDelegate)
        {
            // Copies the parameter into bellDeviceShoupaiGroupDelegate.
            bellDeviceShoupaiGroupDelegate = bellDeviceQueryShoupaiGroupDelegate;
        }

        /// <summary>
        /// 查询此房间内待钟项目接口
        /// </summary>
        /// <param name="bellDeviceComingSoonDownBellDelegate">待钟项目操作接口类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryComingSoonDownBellDelegate(BellDeviceQueryComingSoonDownBellDelegate bellDeviceComingSoonDownBellDelegate)
        {
            // Stores the waiting-item query handler, which returns its answer as a single out
            // string.
            bellDeviceQueryComingSoonDownBellDelegate = bellDeviceComingSoonDownBellDelegate;
        }

        /// <summary>
        /// 查询已派钟列表
        /// </summary>
        /// <param name="bellDeviceDispatchedTechDelegate">查询已派钟类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryDispatchedTechDelegate(BellDeviceQueryDispatchedTechDelegate bellDeviceDispatchedTechDelegate)
        {
            // Stores the dispatched-list handler, which returns a list of TechnicianInfoResult.
            bellDeviceQueryDispatchedTechDelegate = bellDeviceDispatchedTechDelegate;
        }

        /// <summary>
        /// 查询上钟楼层房间号票号接口
        /// </summary>
        /// <param name="bellDeviceUpperBellDelegate">查询上钟类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryUpperBellDelegate(BellDeviceQueryUpperBellDelegate bellDeviceUpperBellDelegate)
        {
            // Stores the upper-bell query handler, which returns floor, room and ticket as one out
            // string.
            bellDeviceQueryUpperBellDelegate = bellDeviceUpperBellDelegate;
        }

        /// <summary>
        /// 查询技师预约列表
        /// </summary>
        /// <param name="bellReservationTechDelegate">查询已派钟信息类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceQueryReservationTechDelegate(BellDeviceQueryReservationTechDelegate bellReservationTechDelegate)
        {
            // Stores the reservation list handler. Per its delegate doc, the first list entry is
            // the first reservation.
            bellDeviceQueryReservationTechDelegate = bellReservationTechDelegate;
        }

        /// <summary>
        /// 上钟接口
        /// </summary>
        /// <param name="updatetimeDelegate">上钟类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceUpdateTimeDelegate(BellDeviceUpdateTimeDelegate updatetimeDelegate)
        {
            // Writes bellDeviceUpdateTimeDelegate.
            bellDeviceUpdateTimeDelegate = updatetimeDelegate;
        }

        /// <summary>
        /// 变房接口
        /// </summary>
        /// <param name="changeRoomDelegate">变房类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellDeviceChangeRoomDelegate(BellDeviceChangeRoomDelegate changeRoomDelegate)
        {
            // Writes bellDeviceChangeRoomDelegate, replacing any prior change-room handler.
            bellDeviceChangeRoomDelegate = changeRoomDelegate;
        }

        /// <summary>
        /// 首选技师
        /// </summary>
        /// <param name="bellFirstTech">首选技师类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellFirstTechDelegate(BellFirstTechDelegate bellFirstTech)
        {
            // Writes bellFirstTechDelegate, whose failure reason comes back through an out string.
            bellFirstTechDelegate = bellFirstTech;
        }

        /// <summary>
        /// 设备排序技师
        /// </summary>
        /// <param name="bellSortTech">设备排序技师类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellSortTechDelegate(BellSortTechDelegate bellSortTech)
        {
            // Writes bellSortTechDelegate, which has the same shape as the first-technician
            // callback.
            bellSortTechDelegate = bellSortTech;
        }

        /// <summary>
        /// 设备投诉
        /// </summary>
        /// <param name="bellFastService">设备投诉类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellFastServiceDelegate(BellFastServiceDelegate bellFastService)
        {
            // Writes bellFastServiceDelegate, which takes BellDeviceInfo rather than a technician
            // status object.
            bellFastServiceDelegate = bellFastService;
        }

        /// <summary>
        /// 设置功能通知
        /// </summary>
        /// <param name="bellFunction">功能通知类</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellFunctionDelegate(BellFunctionDelegate bellFunction)
        {
            // Writes bellFunctionDelegate.
            bellFunctionDelegate = bellFunction;
        }

        /// <summary>
        /// 设置房控包间门铃主机类型与是否空闲
        /// </summary>
        /// <param name="sBellRoomManagerFunction"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellRoomManagerDelegate(BellRoomManagerDelegate sBellRoomManagerFunction)
        {
            // Writes bellRoomManagerDelegate.
            bellRoomManagerDelegate = sBellRoomManagerFunction;
        }

        /// <summary>
        /// 设置登录楼层显示门铃主机类型与是否空闲
        /// </summary>
        /// <param name="sBellFloorFunction"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellFloorDelegate(BellFloorDelegate sBellFloorFunction)
        {
            // Writes bellFloorDelegate, which shares its signature shape with the room-manager
            // callback.
            bellFloorDelegate = sBellFloorFunction;
        }

        /// <summary>
        /// 设置主机屏主机类型与是否空闲
        /// </summary>
        /// <param name="sBellMainScreenFunction"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellMainScreenDelegate(BellMainScreenDelegate sBellMainScreenFunction)
        {
            // Writes bellMainScreenDelegate, which reports its state as an int rather than a bool.
            bellMainScreenDelegate = sBellMainScreenFunction;
        }
         
        /// <summary>
        /// 设置门铃点击的消息类型回调
        /// </summary>
        /// <param name="sBellMessageDelegate"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellMessageDelegate(BellMessageDelegate sBellMessageDelegate)
        {
            // Stores the message handler, which receives a device number and the text to announce.
            bellMessageDelegate = sBellMessageDelegate;
        }

        /// <summary>
        /// 设置下载数据的主机的回调
        /// </summary>
        /// <param name="sBellDownloadDelegate"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetDownloadDataBellDelegate(BellDownloadDataDelegate sBellDownloadDelegate)
        {
            // The method name orders its words as DownloadDataBell, but it writes
            // bellDownloadDataDelegate like the other setters write their fields.
            bellDownloadDataDelegate = sBellDownloadDelegate;
        }

        /// <summary>
        /// 设置设备启动状态的回调
        /// </summary>
        /// <param name="sDeviceStartStatusDelegate">启动状态回调</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetDeviceStartStatusDelegate(DeviceStartStatusDelegate sDeviceStartStatusDelegate)
        {
            // Stores the void start-status callback; a null argument removes it.
            deviceStartStatusDelegate = sDeviceStartStatusDelegate;
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 初始化智能门铃设备
        /// </summary>
        /// <param name="zenraRenBellDeviceManufacturer">门铃系统厂家类型</param>
        /// <param name="fxtPort">富星童智能门铃通信端口号</param>
        /// <param name="pContextHandle">当前程序的上下文的handle指针IntPtr。如果是WPF程序则使用
        ///        IntPtr hwndSource = new System.Windows.Interop.WindowInteropHelper(this).Handle;得到上下文句柄
        ///        如果是C#或VS窗体程序则使用
        ///        IntPtr formHandle = this.Handle得到窗体的上下文句柄</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InitBellDevice(ZENRARENBellDeviceManufacturerEnum zenraRenBellDeviceManufacturer, int fxtPort, object pContextHandle)
        {
            // The manufacturer is stored before the branch, so even a value neither branch handles
            // is recorded. Every later dispatch method then uses it and falls to its default case.
            m_BellDeviceManufacturer = zenraRenBellDeviceManufacturer;
            // Converts the int port to uint. In C#'s default unchecked context a negative port
            // wraps, for example -1 becomes 4294967295. Both branches write this converted value
            // into StaticVariables.PublicVariables.BellPort.
            uint bellPort = (uint)fxtPort;
            // The branches compare this local copy, which equals the value just assigned to the
            // static field.
            ZENRARENBellDeviceManufacturerEnum mZENRARENBellDeviceManufacturer = m_BellDeviceManufacturer;
            if (mZENRARENBellDeviceManufacturer == ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo)
            {
                // Unboxing the object to IntPtr needs a boxed IntPtr. A null pContextHandle throws
                // NullReferenceException, and a boxed value of another type throws
                // InvalidCastException, before any port state is written.
                IntPtr hwndSource = (IntPtr)pContextHandle;
                // MelbeTo_Port has to be set before StartMelbeToDevice, which receives it cast
                // back to int. UpdateInfoToDevice and UpdateBellDeviceState also read this value
                // for MelbeTo devices.
                MelbeToDeviceAPI.MelbeTo_Port = (uint)fxtPort;
                MelbeToBellManager.Instance.StartMelbeToDevice(hwndSource, (int)MelbeToDeviceAPI.MelbeTo_Port);
                // CurrentBellPort mirrors the same value. With fxtPort 6000, MelbeTo_Port,
                // CurrentBellPort and BellPort all end up as 6000.
                CurrentBellPort = MelbeToDeviceAPI.MelbeTo_Port;
                StaticVariables.PublicVariables.BellPort = bellPort;
            }
            else if (mZENRARENBellDeviceManufacturer == ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_SelvoDor)
            {
                // The SelvoDor manager gets the context object unconverted and the port as the
                // original int. MelbeTo_Port is left unchanged in this branch.
                SelvoDorBellManager.Instance.InitJXDBellDevice(pContextHandle, fxtPort);
                // CurrentBellPort is what UpdateInfoToDevice stamps onto SelvoDor devices, so it
                // must be set here before any update. Without InitBellDevice it stays at its
                // initial 0.
                CurrentBellPort = bellPort;
                StaticVariables.PublicVariables.BellPort = bellPort;
            }
        }

        /// <summary>
        /// 释放智能门铃设备关联端口号
        /// </summary>
        /// <param name="zenraRenBellDeviceManufacturer">门铃系统厂家类型</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UnInitBellDevice(ZENRARENBellDeviceManufacturerEnum zenraRenBellDeviceManufacturer)
        {
            // Releasing also overwrites the stored manufacturer. Calls made afterwards dispatch to
            // whatever type was passed here.
            m_BellDeviceManufacturer = zenraRenBellDeviceManufacturer;
            // Only a MelbeTo release takes any device action. For SelvoDor, this call just records
            // the manufacturer.
            if (zenraRenBellDeviceManufacturer == ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo)
            {
                // This stops the link started by StartMelbeToDevice in InitBellDevice.
                MelbeToBellManager.Instance.StopMelbeToDevice();
            }
        }

        /// <summary>
        /// 更新信息到智能门铃设备
        /// </summary>
        /// <param name="equs">设备集合</param>
        /// <returns>更新是否成功;true为成功，false为失败</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool UpdateInfoToDevice(Equs equs)
        {
            // This flag is the method's result: false until one vendor has taken the update.
            bool flag = false;
            // Any exception inside this block is caught and discarded. If it is thrown before flag
            // is set, for example when equs or its EquList is null, the method returns false
            // instead of throwing.
            try
            {
                // Dispatches on the manufacturer stored by InitBellDevice or UnInitBellDevice, not
                // on anything carried in equs.
                switch (m_BellDeviceManufacturer)
                {
                    case ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo:
                        foreach (Equ equ in equs.EquList)
                        {
                            // Whatever port each Equ arrived with is overwritten. After
                            // InitBellDevice with port 5000, every device in the list is given
                            // 5000 before Start runs.
                            equ.m_nEquPort = MelbeToDeviceAPI.MelbeTo_Port;
                        }
                        // For MelbeTo, the update is pushed by the Equs collection itself. flag
                        // becomes true only if Start returns without throwing.
                        equs.Start();
                        flag = true;
                        break;
                    case ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_SelvoDor:
                        foreach (Equ equ in equs.EquList)
                        {
                            // SelvoDor devices take CurrentBellPort instead of MelbeTo_Port; the
                            // two ports are set in different Init branches.
                            equ.m_nEquPort = CurrentBellPort;
                        }
                        // flag turns true only after the SelvoDor manager returns normally.
                        SelvoDorBellManager.Instance.UpdateInfoToJXDBellDevice(equs);
                        flag = true;
                        break;
                    // An unhandled manufacturer leaves the list untouched and the result false.
                    default:
                        break;
                }
            }
            catch
            {

            }

            return flag;
        }

        /// <summary>
        /// 发送文本到智能门铃设备
        /// </summary>
        /// <param name="dstIPAddress">门铃设备IP地址</param>
        /// <param name="nDeviceID">门铃设备编号</param>
        /// <param name="strSoundTextContent">发送的文本内容</param>
        /// <param name="nPort">门铃设备端口号</param>
        /// <returns>发送是否成功;true为成功，false为失败</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SendTextMsg(string dstIPAddress, int nDeviceID, string strSoundTextContent, int nPort = 6000)
        {
            // Unlike UpdateInfoToDevice, this method has no try block, so an exception from either
            // vendor call reaches the caller.
            bool flag = false;
            switch (m_BellDeviceManufacturer)
            {
                case ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_SelvoDor:
                    // nPort is used only on this branch. The SelvoDor call takes port before
                    // content and a trailing true that the MelbeTo call does not have.
                    flag = SelvoDorBellManager.Instance.SendTextMsg(dstIPAddress, nDeviceID, nPort, strSoundTextContent, true);

                    break;
                case ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo:
                    // The MelbeTo call gets no port, so the nPort argument and its 6000 default
                    // have no effect for this manufacturer.
                    flag = MelbeToDeviceAPI.SendTextMsg(dstIPAddress, nDeviceID, strSoundTextContent);
                    break;
                // For an unhandled manufacturer, nothing is sent and the result is false.
                default:
                    break;
            }
            return flag;
        }

        /// <summary>
        /// 发送语音文件到智能门铃设备
        /// </summary>
        /// <param name="dstIPAddress">门铃设备IP地址</param>
        /// <param name="nDeviceID">门铃设备编号</param>
        /// <param name="strSoundTextContent">发送的语音内容</param>
        /// <param name="nPort">门铃设备端口号</param>
        /// <returns>发送是否成功;true为成功，false为失败</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SendSoundMsg(string dstIPAddress, int nDeviceID, string strSoundTextContent, int nPort = 6000)
        {
            // Starts false, so only a vendor call can report success.
            bool flag = false;

            switch (m_BellDeviceManufacturer)
            {
                case ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_SelvoDor:
                    // As with text, nPort reaches only the SelvoDor manager. This call has no
                    // trailing flag argument.
                    flag = SelvoDorBellManager.Instance.SendSoundMsg(dstIPAddress, nDeviceID, nPort, strSoundTextContent);
                    break;
                case ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo:
                    // The MelbeTo sound call ignores nPort, matching SendTextMsg.
                    flag = MelbeToDeviceAPI.SendSoundMsg(dstIPAddress, nDeviceID, strSoundTextContent);
                    break;
                default:
                    // An unhandled manufacturer returns false without sending.
                    break;
            }

            // Exceptions from either vendor call are not caught here.
            return flag;
        }

        #region 需要在强制端公布钟后查询设备状态添加的接口
        /// <summary>
        /// 更新网络状态
        /// </summary>
        /// <param name="deviceIpAddress">设备IP地址</param>
        /// <param name="deviceId">设备编号</param>
        /// <returns>是否成功  true代表成功，false代表失败</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool UpdateBellDeviceState(string deviceIpAddress, int deviceId)
        {
            // The result starts as true. Only a SelvoDor device whose last message is too old
            // reports false.
            bool res = true;

            // The two vendors answer in different ways. MelbeTo sends a query, while SelvoDor
            // checks a last-seen time already held in memory.
            switch (m_BellDeviceManufacturer)
            {
                case ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo:
                    // The query uses the port stored by InitBellDevice. Its outcome is not read
                    // here, so for MelbeTo this method returns true whatever state the device is
                    // in.
                    MelbeToBellManager.Instance.QueryDeviceState(deviceIpAddress, MelbeToDeviceAPI.MelbeTo_Port, deviceId);
                    break;
                case ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_SelvoDor:


                    // The dictionary is keyed by device IP string, and each value is the time of
                    // that device's last message. deviceId plays no part in the SelvoDor check.
                    Dictionary<string, DateTime> OnlineDevicesDic = SelvoDorBellManager.Instance.OnlineDevicesDic;

                    //如果不包含一定返回成功
                    if (!OnlineDevicesDic.ContainsKey(deviceIpAddress))
                    {
                        // An IP that has never been recorded counts as online.
                        res = true;
                        break;
                    }

                    // 180000 ms is three minutes. If the last message came at 10:00:00, a check at
                    // 10:02:59 sees 10:03:00 as later and returns true. At 10:03:00 or after, the
                    // strict comparison fails and the method returns false.
                    if (OnlineDevicesDic[deviceIpAddress].AddMilliseconds(180000) > DateTime.Now)
                    {
                        res = true;
                        break;
                    }
                    // The device is known but has been silent for three minutes or more.
                    res = false;
                    break;
                default:
                    // An unhandled manufacturer keeps the starting value true.
                    break;
            }

            return res;
        }
        #endregion

        #endregion

        #region 对接接口的相关代码
        #region 设置是否是DBSERVER模式发送消息


        /// <summary>
        /// 如果是对接接口，使用这个方法设置是否是dbserver模式
        /// </summary>
        /// <param name="isDbMode"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetJXDBellMsgMode(bool isDbMode = false)
        {
            // Writes a process-wide flag shared through StaticVariables.PublicVariables. Calling
            // with no argument sets it back to false.
            StaticVariables.PublicVariables.SendMsgDBMode = isDbMode;
        }
        #endregion
        #endregion


        #region 新增刷新接口
        /// <summary>
        /// 使用此方法进行门铃主机复位语音播报 门铃复位时，需要设置此方法
        /// </summary>
        /// <param name="sBellReserMsgFunction"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetBellResetMsgDelegate(BellResetMsgDelegate sBellReserMsgFunction)
        {
            // Plain assignment, like the other setters: the latest reset handler replaces the
            // previous one, and null removes it.
            bellResetMsgDelegate = sBellReserMsgFunction;
        }
        #endregion
    }
}
