/*
 * Estimates how long a spoken text runs as its char count: "请稍候" gives 3, and null or empty gives
 * 0.
 */
namespace BribeRo.Model.Common
{
    /// <summary>
    /// 语音播报的估算
    /// </summary>
    public static class SoundHelper
    {
        /// <summary>
        /// 播报文本的时长估算：每个字一个单位，没有文本为 0
        /// </summary>
        public static int SoundTimesReckon(string soundMsg)
        {
            return string.IsNullOrEmpty(soundMsg) ? 0 : soundMsg.Length;
        }
    }
}
