/*
 * Turns text into a string of tab-prefixed single characters. GetPY first splits the input into
 * every contiguous substring, and GetSoundChar then looks each substring up in a shared
 * string-to-string table and appends a character for each mapping that parses as a positive
 * integer. The table is stored in PublicVariables.JXDBellDeviceSound_Dic. Whenever GetSoundChar
 * finds it null or empty, it fills it from the built-in pairs, so a non-empty table placed there
 * by other code is used instead. PublicVariables.BellVsrsion decides whether every emitted
 * character is shifted down by one.
 */
namespace BribeRo.Model.Common
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using BribeRo.StaticVariables;

    /// <summary>
    /// Stateless static helper; the only state it touches is the shared table and version flag in
    /// PublicVariables.
    /// </summary>
    public class SoundDictionaryHelper
    {
        /// <summary>
        /// Builds a fresh dictionary whose keys and values are each a one-character string made
        /// from a fixed code unit. The collection initializer calls Add for each pair, so adding a
        /// key that is already present would throw ArgumentException when the table is built.
        /// </summary>
        private static Dictionary<string, string> SetSoundDic()
        {
            // Lookups against this table are ordinal and exact, so a key only matches a substring
            // of exactly that one character.
            return new Dictionary<string, string>
            {
                {Convert.ToString((char) 0xF1CC), Convert.ToString((char) 0xF1D2)},
                {Convert.ToString((char) 0xF1D2), Convert.ToString((char) 0xF1F4)},
                {Convert.ToString((char) 0xF1F4), Convert.ToString((char) 0xF1FA)},
                {Convert.ToString((char) 0xF1FA), Convert.ToString((char) 0xF200)},
                {Convert.ToString((char) 0xF200), Convert.ToString((char) 0xF206)},
                {Convert.ToString((char) 0xF206), Convert.ToString((char) 0xF20C)},
                {Convert.ToString((char) 0xF20C), Convert.ToString((char) 0xF212)},
                {Convert.ToString((char) 0xF212), Convert.ToString((char) 0xF218)},
                {Convert.ToString((char) 0xF218), Convert.ToString((char) 0xF21E)},
                {Convert.ToString((char) 0xF21E), Convert.ToString((char) 0xF224)},
                {Convert.ToString((char) 0xF224), Convert.ToString((char) 0xF22A)},
                {Convert.ToString((char) 0x1C94), Convert.ToString((char) 0xF232)},
                {Convert.ToString((char) 0xF238), Convert.ToString((char) 0xF242)},
                {Convert.ToString((char) 0xF248), Convert.ToString((char) 0xF252)},
                {Convert.ToString((char) 0xF258), Convert.ToString((char) 0xF262)},
                {Convert.ToString((char) 0xF268), Convert.ToString((char) 0xF272)},
                {Convert.ToString((char) 0xF278), Convert.ToString((char) 0xF27C)},
                {Convert.ToString((char) 0x1C07), Convert.ToString((char) 0xF28A)},
                {Convert.ToString((char) 0xF282), Convert.ToString((char) 0xF28E)},
                {Convert.ToString((char) 0xF28E), Convert.ToString((char) 0xF296)},
                {Convert.ToString((char) 0xF296), Convert.ToString((char) 0xF29E)},
                {Convert.ToString((char) 0xF29E), Convert.ToString((char) 0xF2A4)},
                {Convert.ToString((char) 0xF2A4), Convert.ToString((char) 0xF2AC)},
                {Convert.ToString((char) 0xF2AC), Convert.ToString((char) 0xF2B4)},
                {Convert.ToString((char) 0xF2B4), Convert.ToString((char) 0xF3A6)},
                {Convert.ToString((char) 0x146A), Convert.ToString((char) 0xF2BC)},
                {Convert.ToString((char) 0xF2BC), Convert.ToString((char) 0xF2C4)},
                {Convert.ToString((char) 0xF2C4), Convert.ToString((char) 0xF2CC)},
                {Convert.ToString((char) 0xF2CC), Convert.ToString((char) 0xF2D4)},
                {Convert.ToString((char) 0xF2D4), Convert.ToString((char) 0xF2D8)},
                {Convert.ToString((char) 0xF2D8), Convert.ToString((char) 0xF2DC)},
                {Convert.ToString((char) 0xF2DC), Convert.ToString((char) 0xF2E0)},
                {Convert.ToString((char) 0xF2E0), Convert.ToString((char) 0xF2E4)},
                {Convert.ToString((char) 0xF2E4), Convert.ToString((char) 0xF2E8)},
                {Convert.ToString((char) 0xF2E8), Convert.ToString((char) 0xF2EC)},
                {Convert.ToString((char) 0xF2EC), Convert.ToString((char) 0xF2F0)},
                {Convert.ToString((char) 0xF2F0), Convert.ToString((char) 0xF2F8)},
                {Convert.ToString((char) 0xF2F8), Convert.ToString((char) 0xF2FE)},
                {Convert.ToString((char) 0x146E), Convert.ToString((char) 0xF30A)},
                {Convert.ToString((char) 0xF306), Convert.ToString((char) 0xF30E)},
                {Convert.ToString((char) 0xF30E), Convert.ToString((char) 0xF316)},
                {Convert.ToString((char) 0xF316), Convert.ToString((char) 0xF31E)},
                {Convert.ToString((char) 0xF31E), Convert.ToString((char) 0xF326)},
                {Convert.ToString((char) 0xF326), Convert.ToString((char) 0xF32E)},
                {Convert.ToString((char) 0xF32E), Convert.ToString((char) 0xF336)},
                {Convert.ToString((char) 0xF336), Convert.ToString((char) 0xF33E)},
                {Convert.ToString((char) 0xF33E), Convert.ToString((char) 0xF346)},
                {Convert.ToString((char) 0xF346), Convert.ToString((char) 0xF34E)},
                {Convert.ToString((char) 0xF34E), Convert.ToString((char) 0xF354)},
                {Convert.ToString((char) 0xF354), Convert.ToString((char) 0xF35A)},
                {Convert.ToString((char) 0xF35A), Convert.ToString((char) 0xF35E)},
                {Convert.ToString((char) 0xF35E), Convert.ToString((char) 0xF362)},
                {Convert.ToString((char) 0xF362), Convert.ToString((char) 0xF366)},
                {Convert.ToString((char) 0xF302), Convert.ToString((char) 0xF36A)},
                {Convert.ToString((char) 0xF36A), Convert.ToString((char) 0xF36E)},
                {Convert.ToString((char) 0xF36E), Convert.ToString((char) 0xF372)},
                {Convert.ToString((char) 0xF372), Convert.ToString((char) 0xF376)},
                {Convert.ToString((char) 0xF376), Convert.ToString((char) 0xF37A)},
                {Convert.ToString((char) 0xF37A), Convert.ToString((char) 0xF37E)},
                {Convert.ToString((char) 0x1626), Convert.ToString((char) 0xF382)},
                {Convert.ToString((char) 0xF382), Convert.ToString((char) 0xF386)},
                {Convert.ToString((char) 0xF386), Convert.ToString((char) 0xF38E)},
                {Convert.ToString((char) 0x2620), Convert.ToString((char) 0xF392)},
                {Convert.ToString((char) 0xF392), Convert.ToString((char) 0xF396)},
                {Convert.ToString((char) 0xF396), Convert.ToString((char) 0xF39A)},
                {Convert.ToString((char) 0xF39A), Convert.ToString((char) 0xF39E)},
                {Convert.ToString((char) 0xF39E), Convert.ToString((char) 0xF3A2)},
                {Convert.ToString((char) 0xF3A2), Convert.ToString((char) 0xF3AE)},
                {Convert.ToString((char) 0x1622), Convert.ToString((char) 0xF3B2)},
                {Convert.ToString((char) 0x159E), Convert.ToString((char) 0xF3BA)},
                {Convert.ToString((char) 0x2624), Convert.ToString((char) 0xF3BE)},
                {Convert.ToString((char) 0xF3BA), Convert.ToString((char) 0xF3C2)},
                {Convert.ToString((char) 0xF3C2), Convert.ToString((char) 0xF3C6)},
                {Convert.ToString((char) 0xF3C6), Convert.ToString((char) 0xF3CA)},
                {Convert.ToString((char) 0xF3CA), Convert.ToString((char) 0xF3CE)},
                {Convert.ToString((char) 0xF3CE), Convert.ToString((char) 0xF3D2)},
                {Convert.ToString((char) 0xF3D2), Convert.ToString((char) 0xF3D6)},
                {Convert.ToString((char) 0xF3D6), Convert.ToString((char) 0xF3DE)},
                {Convert.ToString((char) 0xF3DE), Convert.ToString((char) 0xF3E8)},
                {Convert.ToString((char) 0xF3C0), Convert.ToString((char) 0xF3F0)},
                {Convert.ToString((char) 0xF150), Convert.ToString((char) 0xF3FC)},
                {Convert.ToString((char) 0xF158), Convert.ToString((char) 0xF408)},
                {Convert.ToString((char) 0xF130), Convert.ToString((char) 0xF414)},
                {Convert.ToString((char) 0x2346), Convert.ToString((char) 0xF42A)},
                {Convert.ToString((char) 0xF418), Convert.ToString((char) 0xF438)},
                {Convert.ToString((char) 0x29E4), Convert.ToString((char) 0xF446)},
                {Convert.ToString((char) 0x288E), Convert.ToString((char) 0xF450)},
                {Convert.ToString((char) 0x234A), Convert.ToString((char) 0xF45E)},
                {Convert.ToString((char) 0x1780), Convert.ToString((char) 0xF46C)},
                {Convert.ToString((char) 0x15FA), Convert.ToString((char) 0xF47A)},
                {Convert.ToString((char) 0x153A), Convert.ToString((char) 0xF488)},
                {Convert.ToString((char) 0x1862), Convert.ToString((char) 0xF496)},
                {Convert.ToString((char) 0x234E), Convert.ToString((char) 0xF4A4)},
                {Convert.ToString((char) 0x209E), Convert.ToString((char) 0xF4B2)},
                {Convert.ToString((char) 0xF1AE), Convert.ToString((char) 0xF4C0)},
                {Convert.ToString((char) 0xF2FA), Convert.ToString((char) 0xF4CE)},
                {Convert.ToString((char) 0x28A6), Convert.ToString((char) 0xF4DC)},
                {Convert.ToString((char) 0x1476), Convert.ToString((char) 0xF4EA)},
                {Convert.ToString((char) 0x15FE), Convert.ToString((char) 0xF4FA)},
                {Convert.ToString((char) 0xF1B6), Convert.ToString((char) 0xF508)},
                {Convert.ToString((char) 0x177A), Convert.ToString((char) 0xF516)},
                {Convert.ToString((char) 0x26E6), Convert.ToString((char) 0xF524)},
                {Convert.ToString((char) 0x1766), Convert.ToString((char) 0xF532)},
                {Convert.ToString((char) 0x20C2), Convert.ToString((char) 0xF540)},
                {Convert.ToString((char) 0x29F0), Convert.ToString((char) 0xF54E)},
                {Convert.ToString((char) 0x18F2), Convert.ToString((char) 0xF55E)},
                {Convert.ToString((char) 0x147A), Convert.ToString((char) 0xF56C)},
                {Convert.ToString((char) 0x2146), Convert.ToString((char) 0xF57A)},
                {Convert.ToString((char) 0x2972), Convert.ToString((char) 0xF588)},
                {Convert.ToString((char) 0x1BEC), Convert.ToString((char) 0xF596)},
                {Convert.ToString((char) 0x28B2), Convert.ToString((char) 0xF5A4)},
                {Convert.ToString((char) 0x218E), Convert.ToString((char) 0xF5B2)},
                {Convert.ToString((char) 0x15DA), Convert.ToString((char) 0xF5BE)},
                {Convert.ToString((char) 0x17B6), Convert.ToString((char) 0xF5C4)},
                {Convert.ToString((char) 0x138A), Convert.ToString((char) 0xF5D2)},
                {Convert.ToString((char) 0x15DE), Convert.ToString((char) 0xF5E0)},
                {Convert.ToString((char) 0x2466), Convert.ToString((char) 0xF5EE)},
                {Convert.ToString((char) 0x1642), Convert.ToString((char) 0xF5FC)},
                {Convert.ToString((char) 0x2182), Convert.ToString((char) 0xF60A)},
                {Convert.ToString((char) 0x18E6), Convert.ToString((char) 0xF618)},
                {Convert.ToString((char) 0x27A6), Convert.ToString((char) 0xF626)},
                {Convert.ToString((char) 0x2096), Convert.ToString((char) 0xF638)},
                {Convert.ToString((char) 0x1DCE), Convert.ToString((char) 0xF646)},
                {Convert.ToString((char) 0x28DE), Convert.ToString((char) 0xF654)},
                {Convert.ToString((char) 0x17AA), Convert.ToString((char) 0xF662)},
                {Convert.ToString((char) 0x1CC2), Convert.ToString((char) 0xF670)},
                {Convert.ToString((char) 0x2192), Convert.ToString((char) 0xF67E)},
                {Convert.ToString((char) 0x176E), Convert.ToString((char) 0xF68C)}
            };
        }

        
        /// <summary>
        /// Returns an empty string for empty input or when no substring maps to a positive integer.
        /// Null content makes GetPY throw before anything is appended.
        /// </summary>
        public static string GetSoundChar(string content)
        {
            // Collects the output; each hit adds two characters, a tab followed by the mapped
            // character.
            var sb = new StringBuilder();

            // Amount subtracted from every mapped number before it is cast to a char.
            int offset = 0;
            // Only version 0 shifts by one; any other value of BellVsrsion leaves the mapped
            // numbers unchanged.
            if (PublicVariables.BellVsrsion == 0)
                offset = 1;

            // Lazily (re)fills the shared table, so the first call populates it for every later
            // call. Clearing it elsewhere makes the next call rebuild it from the built-in pairs.
            if (PublicVariables.JXDBellDeviceSound_Dic == null || PublicVariables.JXDBellDeviceSound_Dic.Count == 0)
            {
                // Replaces the shared reference with a new dictionary rather than adding to the
                // old one.
                PublicVariables.JXDBellDeviceSound_Dic = SetSoundDic();
            }

            // Substrings come back grouped by start position, shortest first, so matches are
            // emitted in that order and overlapping matches are all kept.
            var substrings = GetPY(content);
            // Every substring is checked independently; a match does not consume characters or
            // skip later starting positions.
            foreach (string substring in substrings)
            {
                // Stays 0 when the key is missing or its value is not an integer, which the check
                // below treats as no match.
                int value = 0;
                // ContainsKey before indexing avoids KeyNotFoundException for the many substrings
                // that are not keys.
                if (PublicVariables.JXDBellDeviceSound_Dic.ContainsKey(substring))
                {
                    // TryParse sets value to 0 on failure, so a mapped string that is not a plain
                    // integer contributes nothing.
                    int.TryParse(PublicVariables.JXDBellDeviceSound_Dic[substring], out value);
                }

                // Zero and negative numbers are skipped, which also keeps value - offset from
                // going below zero when offset is 1.
                if (value > 0)
                {
                    // The tab goes before each character, so output for n matches is 2n characters
                    // and starts with a tab.
                    sb.Append('\t');

                    // The result is the subtracted number cast to a UTF-16 code unit. Example: a
                    // mapped value of 65 with BellVsrsion 0 gives offset 1 and appends (char)64.
                    // With any other version it appends (char)65.
                    sb.Append((char)(value - offset));
                }
                else
                    continue;
            }

            // With no matches this is the empty string, not null.
            return sb.ToString();
        }

        /// <summary>
        /// Lists every contiguous substring of the input, including repeats. A string of length n
        /// yields n(n+1)/2 entries, so cost grows quadratically with input length.
        /// </summary>
        private static List<string> GetPY(object _str)
        {
            // Order is by start index, then by increasing length. For example, "abc" yields a, ab,
            // abc, b, bc, c.
            var arrRslt = new List<string>();
            // The cast assumes a string argument; any other type throws InvalidCastException, and
            // null throws when Length is read.
            int strlen = ((string)_str).Length;
            // j is the start index; an empty string skips the loop and returns an empty list.
            for (int j = 0; j < strlen; j++)
            {
                // Each start index begins with a one-character substring and grows by one per
                // inner pass.
                int length = 1;
                // The bound on i only caps the iterations; the break on length is what actually
                // ends the inner loop.
                for (int i = j; i <= strlen; i++)
                {
                    // Stops once the substring would run past the end. With strlen 3 and j 1,
                    // lengths 1 and 2 are taken and length 3 breaks.
                    if (length > (strlen - j)) break;
                    // Substring(j, length) is valid here because j + length never exceeds strlen
                    // after the check above.
                    string seg_hz = ((string)_str).Substring(j, length);
                    // length starts at 1 and the loop stops before Substring can run past the
                    // end, so this check never rejects a substring here.
                    if (!string.IsNullOrEmpty(seg_hz))
                        arrRslt.Add(seg_hz);
                    // Grows the window by one character for the next pass from the same start
                    // index.
                    length++;
                }
            }
            // Returns a new list each call; callers may change it without affecting anything
            // shared.
            return arrRslt;
        }

    }
}
