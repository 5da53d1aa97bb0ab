/*
 * Returns the value of the first "key:value" entry whose key equals the given key exactly, or ""
 * when no entry matches.
 */
using System;

namespace BribeRo.Model.Common
{
    public static class ArrayHelper
    {
        public static string GetValue(this string[] datas, string key)
        {
            string result = "";
            for (int i = 0; i < datas.Length; i++)
            {
                var items = datas[i].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                // Entries that split into anything but two non-empty parts, like "a:b:c" or "a:",
                // are skipped; "a::b" still counts.
                if (items.Length == 2)
                {
                    if (items[0] == key)
                    {
                        result = items[1];
                        break;
                    }
                }
            }
            return result;
        }
    }
}
