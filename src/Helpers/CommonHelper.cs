/*
 * String helpers that cut text around marker strings, and a formatter that chains an exception's
 * type and message with those of every inner exception. Both cutting helpers return defaultValue
 * for a null or empty source instead of throwing.
 */
using System;

namespace BribeRo.Helpers
{
    /// <summary>
    /// 字符串与异常的通用处理
    /// </summary>
    public static class CommonHelper
    {
        public static bool IsNullOrEmpty(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// 取 specify 之前的部分；没有 specify 时返回原文，原文为空时返回 defaultValue
        /// </summary>
        public static string GetBefStringBySpecifyString(string source, string specify, string defaultValue)
        {
            if (IsNullOrEmpty(source))
            {
                return defaultValue;
            }
            int index = source.IndexOf(specify);
            // Example: source "ab;cd" with specify ";" gives "ab", and "abcd" gives "abcd"
            // unchanged; IndexOf(string) here compares using the current culture.
            return index < 0 ? source : source.Substring(0, index);
        }

        /// <summary>
        /// 取 start 与 end 之间的部分（没有 end 时取到末尾）；没有 start 时返回 defaultValue
        /// </summary>
        public static string GetStringBySpecifyString(string source, string start, string end, string defaultValue)
        {
            int index = IsNullOrEmpty(source) ? -1 : source.IndexOf(start);
            if (index < 0)
            {
                return defaultValue;
            }
            // The search for end starts after the start marker: "[a]b" with start "[" and end "]"
            // gives "a", and "[ab" gives "ab".
            string rest = source.Substring(index + start.Length);
            int endIndex = rest.IndexOf(end);
            return endIndex < 0 ? rest : rest.Substring(0, endIndex);
        }

        /// <summary>
        /// 异常及其内部异常的类型与消息
        /// </summary>
        public static string GetExceptionMsg(Exception e)
        {
            string msg = e.GetType().Name + ":" + e.Message;
            if (e.InnerException != null)
            {
                // Recursion walks the whole InnerException chain, giving text such as
                // "IOException:x <- ArgumentException:y".
                msg = msg + " <- " + GetExceptionMsg(e.InnerException);
            }
            return msg;
        }
    }
}
