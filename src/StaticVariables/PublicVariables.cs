/*
 * Process-wide settings held in public static fields that any code can read or reassign while
 * running. They cover the remote bell server, download progress, light strip colours, a bell sound
 * map and two polling-mode flags. Every reader sees whatever value was assigned last.
 */
using System.Collections.Generic;

namespace BribeRo.StaticVariables
{
    public class PublicVariables
    {
        //远程服务器配置
        public static uint BellPort = 6000;//网络端口号
        /// <summary>
        /// Starts at -1 until a version is assigned.
        /// </summary>
        public static int BellVsrsion = -1;//网络版本
        public static ZENRARENBellDeviceManufacturerEnum ZENRARENBellDeviceManufacturer = ZENRARENBellDeviceManufacturerEnum.ZENRARENBellDevice_MelbeTo;//网络厂家  

        //下载相关
        public static bool IsDownloadIngData = false;//是不是在下载数据
        /// <summary>
        /// The two flags start idle, meaning not downloading and already completed, and each must
        /// be set separately.
        /// </summary>
        public static bool HasDownloadCompleted = true;//是否已经下载完毕了

        /// <summary>
        /// 是否有客人手卡
        /// </summary>
        public static bool HasGuestHandCard = false;

        public static bool SelectBellType = false;//true下载的是默认的铃，false下载的是套系铃

        /// <summary>
        /// 是否启用界面上的web服务器菜单
        /// </summary>
        public static bool SelectServerItem = false;

        //铃灯带配置
        public static bool BellHasLightStrip = false;//有没有铃控制灯带
        /// <summary>
        /// Colours are stored as hex digit strings, so code using them has to parse them itself.
        /// </summary>
        public static string BellLightStripOnColor = "4";//铃点亮时灯带的颜色16进制
        public static string BellLightStripOffColor = "0";//铃灭的颜色16进制
        public static string BellLightStripClearColor = "0";//铃复位时显示的颜色16进制
        public static string BellRoomController = "";//房间铃所在的哪个接口板


        //客鸣系统的铃控制器音乐数组，AABBB格式
        public static Dictionary<string, string> JXDBellDeviceSound_Dic = new Dictionary<string, string>();

        /// <summary>
        /// 启动消息处理轮询，如果此项开启，使用本地SQL数据库进行控制，提升资源消费是正常的情况
        /// </summary>
        public static bool SendMsgDBMode = true;

        /// <summary>
        /// 启动铃界面的下载数据轮询，如果此项开启，使用本地SQL数据库进行控制
        /// </summary>
        public static bool DownloadDataDBMode = false;
    }
}
