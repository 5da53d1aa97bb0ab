/*
 * Process-wide bell settings kept as mutable statics, plus a shared ManualResetEvent for data
 * downloads that starts unsignalled, so WaitOne blocks until Set is called.
 */
namespace BribeRo.Model.SelvoDor
{
    /// <summary>
    /// 门铃的运行配置
    /// </summary>
    public static class StaticConfig
    {
        public static int checkInNeedAlarm = 0;//为1时锁定门牌进行告警
        public static System.TimeSpan endWorkTime = new System.TimeSpan(18, 0, 0);//下班时间
        public static int is_carving_form = 0;//为1时入住只控制灯光，不告警
    }

    /// <summary>
    /// 数据下发的事件
    /// </summary>
    public static class JXDBellEvents
    {
        public static System.Threading.ManualResetEvent myDataEvent = new System.Threading.ManualResetEvent(false);
    }
}
