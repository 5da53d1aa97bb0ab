/*
 * Holds a device number with its main screen and light strip texts.
 */
namespace BribeRo.Model.SelvoDor
{
    public class BellMainScreenInfoMsg
    {
        public string DeviceNo;
        //随机提示信息 随机提示温馨信息(优先级最低)
        public string MainScreenInfo;
        //光条信息 欢迎光临，概略车位/窗口牌信息/温馨提示信息(区分大小中)
        public string LightStripInfo;
    }
}
