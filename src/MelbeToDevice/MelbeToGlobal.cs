using System;

namespace BribeRo.MelbeToDevice
{
    /// <summary>
    /// MelbeToDeviceAPI 应答共用的静态状态：结果文本、内容、日志参数、卡类型、
    /// 结果与声音的非托管指针及长度。每次应答都会覆盖上一次留下的值。
    /// </summary>
    public static class MelbeToGlobal
    {
        public static string strResult = "";//应答结果文本
        public static string strContent = "";//播报文本
        public static string strLogParams = "";//日志参数
        public static string strCardType = "";//卡类型文本
        public static bool bResult = false;//应答结果
        public static bool bSendResultSound = false;//是否同时播报结果
        /// <summary>
        /// Each reply overwrites these pointers. The ANSI text they point at belongs to the last
        /// reply only.
        /// </summary>
        public static IntPtr resultCode = IntPtr.Zero;//应答文本的ANSI指针
        public static IntPtr resultContent = IntPtr.Zero;//播报文本的ANSI指针
        /// <summary>
        /// This is the byte length of the text behind resultCode, not its character count.
        /// </summary>
        public static int CalcLength = 0;//应答文本的字节长度
    }
}
