/*
 * Holds the fixed reply and log texts used while handling bell commands, plus a small log writer.
 * The prefix messages end in a full-width colon and carry no text after it. The last two messages
 * are composite format strings with numbered placeholders. Common.WriteLog puts the level name in
 * front of the message and writes it to the shared log under the JXDBellBusinessManager type.
 */
namespace BribeRo.Model.SelvoDor
{
    /// <summary>
    /// 回复门铃的文本
    /// </summary>
    public static class CommandCids
    {
        public const string HasRecivedCommandMsg = "已收到命令";
        public const string HasRecivedCommandMsgSmall = "已收到";
        public const string HasRecivedBuZhangSummaryMsg = "已收到，处理成功";
        public const string StartRecordingFailedMsg = "开始录音失败";
        public const string OperationFailedMsg = "操作失败";
        public const string CallFailedMsg = "呼叫失败";
        public const string ClockOnSuccessMsg = "上钟成功";
        public const string OperationFailedPrefixMsg = "操作失败：";
        public const string AddClockSuccessMsg = "加钟成功";
        public const string AddClockFailedMsg = "加钟失败";
        public const string AddClockFailedPrefixMsg = "加钟失败：";
        public const string ClockOffSuccessMsg = "下钟成功";
        public const string ClockOffFailedMsg = "下钟失败";
        public const string TipPrefixMsg = "提示：";
        public const string DispatchedMsg = "已派钟";
        public const string SortClockUpMsg = "已排钟，请确认";
        public const string DispatchFailedPrefixMsg = "派钟失败：";
        public const string JiShiServiceNotFound = "未找到技师服务";
        public const string WorkOnTheSchedule = "已排班";
        public const string OrderSuccessMsg = "点单成功";
        public const string ChangeTechnicianSuccessMsg = "换技师成功";
        public const string ReturnTheHomeMsg = "归钟成功";
        public const string ReturnTheHomeFailedMsg = "归钟失败";
        public const string ChangeClockTypeSuccessMsg = "换钟种成功";
        public const string HandleFailedMsg = "处理失败";
        public const string MoreText = "更多";
        public const string QueryResultMsg = "查询结果";
        public const string QueryFailedPrefixMsg = "查询失败：";
        public const string StartRecording = "开始录音";
        public const string RecordingEndedMsg = "录音结束";
        /// <summary>
        /// {0} is the only placeholder, so string.Format with this text needs at least one
        /// argument.
        /// </summary>
        public const string UnsupportedCommandMsg = "不支持的命令{0}";
        /// <summary>
        /// Two placeholders, {0} and {1}, so string.Format needs at least two arguments, filled in
        /// that order.
        /// </summary>
        public const string NotServiceCidCmdInfo = "无法处理的命令：{0}，设备：{1}；";
    }

    /// <summary>
    /// 提示文本
    /// </summary>
    public static class TipsMessage
    {
        public const string DataSaveFailureMsg = "数据保存失败";
    }

    /// <summary>
    /// 命令处理的日志，以及开门应答中文本与授权数据之间的分隔
    /// </summary>
    public class Common
    {
        public enum LogLevel
        {
            DEBUG,
            INFO,
            ERROR
        }

        /// <summary>
        /// Declared as a static field rather than a const, so it can be changed at run time and
        /// every later reader sees the new separator.
        /// </summary>
        public static string msgRecevicedBellDataSummaryAuth = ";";

        public void WriteLog(LogLevel level, string msg)
        {
            // level is turned into its enum name, so the line reads like "INFO 上钟成功".
            ZENRARENCommonFunction.Log.LogHelper.WriteLog(typeof(JXDBellBusinessManager), level + " " + msg);
        }
    }
}
