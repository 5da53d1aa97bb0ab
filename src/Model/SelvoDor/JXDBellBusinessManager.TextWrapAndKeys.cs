/*
 * Wraps text to a byte-width limit and reads named key values out of "name:value" lines. Both wrap
 * methods measure text with GetByteCount under the encoding from GetTextEncoding and leave text
 * within the limit unchanged. Longer text is rebuilt character by character, and each full line
 * ends with the string LoadString(4460) returns. ParseKeys fills five key values in one pass, and
 * GetKeyValue returns the one selected by a KeyType; both compare against the same groups of
 * resource-loaded names through IsKeyName and MatchesKeyName. Every method swallows exceptions and
 * returns whatever it had set before the failure.
 */
using AxBZQ_JXD_WIFILib;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace BribeRo.Model.SelvoDor
{
    public partial class JXDBellBusinessManager
    {
        /// <summary>
        /// Uses a fixed 30-byte limit and otherwise follows the same steps as WrapTextToWidth.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string WrapText(string text)
        {
            // result starts as the input and is replaced only after the whole loop finishes, so
            // any exception returns the text unwrapped.
            string result = text;
            try
            {
                int byteCount = this.GetByteCount(this.GetTextEncoding(), result);
                // Input of 30 bytes or fewer is returned as it is, with no separator added.
                if (byteCount <= 30)
                {
                    result = text;
                    return result;
                }
                StringBuilder stringBuilder = new StringBuilder();
                string line = "";
                string source = text;
                for (int i = 0; i < source.Length; i++)
                {
                    char c = source[i];
                    // Each character is measured on its own, so the line length is the sum of
                    // per-character byte counts under the current encoding.
                    byteCount = this.GetByteCount(this.GetTextEncoding(), c.ToString());
                    // The check uses the current line without its separator, since line is reset
                    // after each flush. With one byte per character, 35 characters give a
                    // 30-character line plus separator, then a 5-character line.
                    if (this.GetByteCount(this.GetTextEncoding(), line) + byteCount > 30)
                    {
                        line = line + this.LoadString(4460);
                        stringBuilder.Append(line);
                        // The character that did not fit opens the next line instead of being
                        // dropped.
                        line = c.ToString();
                    }
                    else
                    {
                        line = line + c.ToString();
                    }
                }
                // Adds the last partial line, which never gets a trailing separator.
                if (!this.IsEmptyText(line))
                {
                    stringBuilder.Append(line);
                }
                result = stringBuilder.ToString();
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Same wrapping as WrapText, but the caller picks the byte limit, 28 by default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string WrapTextToWidth(string text, int maxBytes = 28)
        {
            string result = text;
            try
            {
                int byteCount = this.GetByteCount(this.GetTextEncoding(), result);
                // Text at or under maxBytes comes back unchanged, so a short string gains no
                // separator.
                if (byteCount <= maxBytes)
                {
                    result = text;
                    return result;
                }
                StringBuilder stringBuilder = new StringBuilder();
                string line = "";
                string source = text;
                for (int i = 0; i < source.Length; i++)
                {
                    char c = source[i];
                    byteCount = this.GetByteCount(this.GetTextEncoding(), c.ToString());
                    // With two bytes per character and the default 28, 20 characters (40 bytes)
                    // become 14 characters plus separator, then 6 characters.
                    if (this.GetByteCount(this.GetTextEncoding(), line) + byteCount > maxBytes)
                    {
                        line = line + this.LoadString(4460);
                        stringBuilder.Append(line);
                        line = c.ToString();
                    }
                    else
                    {
                        line = line + c.ToString();
                    }
                }
                if (!this.IsEmptyText(line))
                {
                    stringBuilder.Append(line);
                }
                result = stringBuilder.ToString();
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Reads all five keys in one pass over the lines; a key whose name never appears stays an
        /// empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseKeys(string[] lines, out string guestKey, out string serverKey, out string ministerKey, out string technicianKey, out string deviceKey)
        {
            // All outputs are set before the try, so callers get empty strings for any key not
            // found, and for all keys if lines is null.
            guestKey = "";
            serverKey = "";
            ministerKey = "";
            technicianKey = "";
            deviceKey = "";
            try
            {
                // A null element throws on Split; the catch then keeps the keys already found and
                // skips the remaining lines.
                string[] items = lines;
                for (int i = 0; i < items.Length; i++)
                {
                    // Because empty entries are removed, "name::value" still yields two parts.
                    // ":value" yields one part, and a value with another colon yields three; the
                    // next check skips both.
                    string[] parts = items[i].Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts == null || parts.Count() != 2)
                    {
                        continue;
                    }
                    // Groups are tested in order with else-if, so each line fills at most one key.
                    // A later matching line overwrites an earlier one, so the last match wins.
                    if (this.IsKeyName(parts[0], this.LoadString(12044)) || this.IsKeyName(parts[0], this.LoadString(12056)) || this.IsKeyName(parts[0], this.LoadString(12068)) || this.MatchesKeyName(parts[0], this.LoadString(12080)))
                    {
                        guestKey = parts[1];
                    }
                    else if (this.IsKeyName(parts[0], this.LoadString(12088)) || this.IsKeyName(parts[0], this.LoadString(12100)) || this.IsKeyName(parts[0], this.LoadString(12112)) || this.IsKeyName(parts[0], this.LoadString(12124)) || this.IsKeyName(parts[0], this.LoadString(12136)) || this.IsKeyName(parts[0], this.LoadString(12148)))
                    {
                        serverKey = parts[1];
                    }
                    else if (this.IsKeyName(parts[0], this.LoadString(12160)) || this.MatchesKeyName(parts[0], this.LoadString(12172)) || this.IsKeyName(parts[0], this.LoadString(12180)))
                    {
                        ministerKey = parts[1];
                    }
                    else if (this.IsKeyName(parts[0], this.LoadString(12190)) || this.IsKeyName(parts[0], this.LoadString(12202)) || this.IsKeyName(parts[0], this.LoadString(4942)) || this.IsKeyName(parts[0], this.LoadString(12214)))
                    {
                        technicianKey = parts[1];
                    }
                    else if (this.IsKeyName(parts[0], this.LoadString(12226)))
                    {
                        deviceKey = parts[1];
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads a single key using the same name group ParseKeys uses for that KeyType. It returns
        /// the last matching value, or "" when nothing matches, when the first line already fails,
        /// or for a KeyType with no case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetKeyValue(string[] lines, KeyType keyType)
        {
            string result = "";
            string[] items;
            string[] parts;
            switch (keyType)
            {
                case KeyType.GuestKey:
                    // Each case has its own loop and try. If an exception stops the loop, the
                    // value matched before it is still returned.
                    try
                    {
                        items = lines;
                        for (int i = 0; i < items.Length; i++)
                        {
                            parts = items[i].Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts == null || parts.Count() != 2)
                            {
                                continue;
                            }
                            // Only this group is tested here. In ParseKeys, by contrast, a line
                            // caught by an earlier else-if group never reaches later groups.
                            if (this.IsKeyName(parts[0], this.LoadString(12044)) || this.IsKeyName(parts[0], this.LoadString(12056)) || this.IsKeyName(parts[0], this.LoadString(12068)) || this.MatchesKeyName(parts[0], this.LoadString(12080)))
                            {
                                result = parts[1];
                            }
                        }
                    }
                    catch
                    {
                    }
                    break;
                case KeyType.ServerKey:
                    try
                    {
                        items = lines;
                        for (int i = 0; i < items.Length; i++)
                        {
                            parts = items[i].Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts == null || parts.Count() != 2)
                            {
                                continue;
                            }
                            if (this.IsKeyName(parts[0], this.LoadString(12088)) || this.IsKeyName(parts[0], this.LoadString(12100)) || this.IsKeyName(parts[0], this.LoadString(12112)) || this.IsKeyName(parts[0], this.LoadString(12124)) || this.IsKeyName(parts[0], this.LoadString(12136)) || this.IsKeyName(parts[0], this.LoadString(12148)))
                            {
                                result = parts[1];
                            }
                        }
                    }
                    catch
                    {
                    }
                    break;
                case KeyType.MinisterKey:
                    try
                    {
                        items = lines;
                        for (int i = 0; i < items.Length; i++)
                        {
                            parts = items[i].Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts == null || parts.Count() != 2)
                            {
                                continue;
                            }
                            if (this.IsKeyName(parts[0], this.LoadString(12160)) || this.MatchesKeyName(parts[0], this.LoadString(12172)) || this.IsKeyName(parts[0], this.LoadString(12180)))
                            {
                                result = parts[1];
                            }
                        }
                    }
                    catch
                    {
                    }
                    break;
                case KeyType.TechnicianKey:
                    try
                    {
                        items = lines;
                        for (int i = 0; i < items.Length; i++)
                        {
                            parts = items[i].Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts == null || parts.Count() != 2)
                            {
                                continue;
                            }
                            if (this.IsKeyName(parts[0], this.LoadString(12190)) || this.IsKeyName(parts[0], this.LoadString(12202)) || this.IsKeyName(parts[0], this.LoadString(4942)) || this.IsKeyName(parts[0], this.LoadString(12214)))
                            {
                                result = parts[1];
                            }
                        }
                    }
                    catch
                    {
                    }
                    break;
                case KeyType.DeviceKey:
                    try
                    {
                        items = lines;
                        for (int i = 0; i < items.Length; i++)
                        {
                            parts = items[i].Split(new char[1] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                            if (parts == null || parts.Count() != 2)
                            {
                                continue;
                            }
                            // DeviceKey accepts just one name and has no MatchesKeyName
                            // alternative.
                            if (this.IsKeyName(parts[0], this.LoadString(12226)))
                            {
                                result = parts[1];
                            }
                        }
                    }
                    catch
                    {
                    }
                    break;
                default:
                    break;
            }
            // The default case leaves result empty, so an unlisted KeyType yields "".
            return result;
        }
    }
}
