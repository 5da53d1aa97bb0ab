using System.Text;

namespace BribeRo.Helper
{
    /// <summary>
    /// 文本交给 SDK 时的字节长度
    /// </summary>
    public static class StringLengthHelper
    {
        /// <summary>
        /// 文本按系统 ANSI 代码页（与 Marshal.StringToCoTaskMemAnsi 相同）编码后的字节数
        /// </summary>
        public static int Get_CalcStringLength(string strText)
        {
            return Encoding.Default.GetByteCount(strText);
        }
    }
}
