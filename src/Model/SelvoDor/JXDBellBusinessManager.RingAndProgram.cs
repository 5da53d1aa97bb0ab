/*
 * Builds the pipe-delimited text records that tell a bell device its ring groups (command 5) and
 * main program groups (command 3), and the text for the ring task's group list. Each record is
 * laid out by PublicVariables.BellVsrsion. Version 0 pads every "ID|Name|" item with spaces to 30
 * bytes. Version 1 puts a timestamp and count header first and cuts names to 15 bytes. Both
 * senders put "IP|EquNo|" in front and then either queue the text through SendDataToJXDDevice or
 * send it at once through axBZQ_JXD_WIFI.EquSend, depending on PublicVariables.DownloadDataDBMode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZENRARENCommonFunction.Log;
using BribeRo.StaticVariables;

namespace BribeRo.Model.SelvoDor
{
    public partial class JXDBellBusinessManager
    {
        #region 通知响铃

        /// <summary>
        /// 通知网络设备响铃(最老流程) type=5
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool DownloadServiceType(Equ e)
        {
            bool bIsOk = false;
            int ret = 0;
            StringBuilder strGroup = new StringBuilder();
            // The group count decides whether anything is sent; with zero groups ret stays 0 and
            // the method returns false.
            int nGroupCount = config.Groups.Length;
            // 发送数据
            string strBellPrograms = "";

            if (PublicVariables.BellVsrsion == 0)
            {
                int nCount = config.Groups.Length;
                for (int i = 0; i < nCount; i++)
                {
                    // In version 0 each item is a fixed-width field: "1|Bell|" is 7 bytes, so it
                    // gets 23 spaces to reach 30 bytes.
                    string strItem = config.Groups[i].ID + "|" + config.Groups[i].Name + "|";
                    strItem = PadStringByByteLength(e, strItem, 30);
                    strGroup.Append(strItem);
                    // iSendIndex is incremented once for each group sent, and only in version 0.
                    iSendIndex++;
                }
            }
            else if (PublicVariables.BellVsrsion == 1)
            {
                // In version 1 names are not padded, so the device is told how many "ID|Name|"
                // pairs follow by the count in this header.
                string strHeader = DateTime.Now.ToString("yyyy-M-d HH:mm:ss") + "|";
                Group[] groups = config.Groups;
                for (int i = 0; i < groups.Length; i++)
                {
                    Group g = groups[i];
                    string strName = CutStringByByteLength(g.Name, 15);
                    strGroup.Append(g.ID + "|" + strName + "|");
                }
                // The count and ";" are added after the loop and the header is then inserted at
                // the front, giving "time|count;ID|Name|...".
                strHeader = strHeader + config.Groups.Count().ToString() + ";";
                strGroup.Insert(0, strHeader);
            }

            if (nGroupCount > 0)
            {
                string strDevice = string.Format("{0}|{1}|", e.DeviceIP, e.m_nEquNo);
                if (PublicVariables.BellVsrsion == 1)
                {
                    strBellPrograms = strDevice + strGroup.ToString() + "|";
                }
                else
                {
                    // Any version other than 1 gets an extra "|" after the device prefix, which
                    // gives "IP|No||items|".
                    strBellPrograms = strDevice + "|" + strGroup.ToString() + "|";
                }
                Console.WriteLine("发送响铃数据: " + strBellPrograms);

                if (PublicVariables.DownloadDataDBMode == true)
                {
                    // ret is set to 1 here rather than taken from the call, so in this mode the
                    // send always counts as success.
                    ret = 1;
                    SendDataToJXDDevice(e.m_nEquNo.ToString(), 5, strBellPrograms);
                }
                else
                {
                    // The length is measured in Encoding.Default bytes, the same measure used for
                    // padding and cutting, so multi-byte names are counted correctly.
                    int nLength = Encoding.Default.GetByteCount(strBellPrograms);
                    ret = axBZQ_JXD_WIFI.EquSend(5, strBellPrograms, nLength);
                }
            }

            if (ret == 1)
            {
                bIsOk = true;
            }
            else
            {
                bIsOk = false;
            }
            // This is logged on success and on failure alike; when there are no groups the logged
            // text is empty.
            LogHelper.WriteLog(typeof(JXDBellBusinessManager), "通知响铃数据: " + strBellPrograms);

            return bIsOk;
        }

        /// <summary>
        /// 发送主节目数据 type=3
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool SendMainProgramToDevice(Equ e)
        {
            bool bIsOk = false;
            int ret = 0;
            int nLength = 0;
            StringBuilder strGroup = new StringBuilder();
            string strHeader = "";

            // Unlike DownloadServiceType, this method does not advance iSendIndex, and it sends
            // even when there are no program groups, giving a header or prefix with no items.
            if (PublicVariables.BellVsrsion == 0)
            {
                for (int i = 0; i < config.ProgramGroups.Length; i++)
                {
                    string strItem = config.ProgramGroups[i].ID + "|" + config.ProgramGroups[i].Name + "|";
                    strItem = PadStringByByteLength(e, strItem, 30);
                    strGroup.Append(strItem);
                }
            }
            else if (PublicVariables.BellVsrsion == 1)
            {
                strHeader = DateTime.Now.ToString("yyyy-M-d HH:mm:ss") + "|";
                Group[] groups = config.ProgramGroups;
                for (int i = 0; i < groups.Length; i++)
                {
                    Group g = groups[i];
                    string strName = CutStringByByteLength(g.Name, 15);
                    strGroup.Append(g.ID + "|" + strName + "|");
                }
                strHeader = strHeader + groups.Count().ToString() + ";";
                strGroup.Insert(0, strHeader);
            }

            string strDevice = string.Format("{0}|{1}|", e.DeviceIP, e.m_nEquNo);
            // 发送数据
            string strBellPrograms = "";
            if (PublicVariables.BellVsrsion == 1)
            {
                strBellPrograms = strDevice + strGroup.ToString() + "|";
            }
            else
            {
                strBellPrograms = strDevice + "|" + strGroup.ToString() + "|";
            }

            ret = 0;
            Console.WriteLine("发送节目数据: " + strBellPrograms);

            // As with command 5, queuing through SendDataToJXDDevice counts as success without
            // checking its outcome.
            if (PublicVariables.DownloadDataDBMode == true)
            {
                ret = 1;
                SendDataToJXDDevice(e.m_nEquNo.ToString(), 3, strBellPrograms);
            }
            else
            {
                nLength = Encoding.Default.GetByteCount(strBellPrograms);
                ret = axBZQ_JXD_WIFI.EquSend(3, strBellPrograms, nLength);
            }

            if (ret == 1)
            {
                LogHelper.WriteLog(typeof(JXDBellBusinessManager), "发送节目成功: " + strBellPrograms);
                bIsOk = true;
            }
            else
            {
                LogHelper.WriteLog(typeof(JXDBellBusinessManager), "发送节目失败: " + strBellPrograms);
                bIsOk = false;
            }

            return bIsOk;
        }

        private void SendTmpProgramToDevice(Equ e)
        {
        }

        private void SendBindDataToJXDDevice(Equ e)
        {
        }

        /// <summary>
        /// 按字节长度在末尾补空格
        /// </summary>
        /// <param name="e"></param>
        /// <param name="strData"></param>
        /// <param name="nLength"></param>
        /// <returns></returns>
        private string PadStringByByteLength(Equ e, string strData, int nLength = 30)
        {
            // If an exception is thrown, the catch below hides it and the text is returned
            // unchanged.
            string strResult = strData;
            try
            {
                int nByteCount = Encoding.Default.GetByteCount(strResult);
                // If the text is already nLength bytes or longer, nPadCount is zero or less, the
                // loop does not run and the text comes back without being shortened.
                int nPadCount = nLength - nByteCount;
                string strPad = "";
                for (int i = 0; i < nPadCount; i++)
                {
                    strPad = strPad + " ";
                }
                strResult = strResult + strPad;
            }
            catch
            {
            }
            return strResult;
        }

        /// <summary>
        /// 处理名称中的特殊字符并按字节长度截取
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="nMaxLength"></param>
        /// <returns></returns>
        private string CutStringByByteLength(string strName, int nMaxLength = 20)
        {
            string strResult = "";
            // strName is trimmed before the try, so a null name throws here and the catch below
            // does not stop it.
            strName = strName.Trim();
            // Spaces, "|" and ";" become their full-width forms and line breaks are removed, so a
            // name cannot add field or record separators to the device text.
            strResult = strName.Replace(" ", "　");
            strResult = strResult.Replace("|", "｜");
            strResult = strResult.Replace(";", "；");
            strResult = strResult.Replace("\n", "");
            strResult = strResult.Replace("\r", "");

            try
            {
                // The length test and the loop below both measure the replaced text, since each
                // full-width character can take more bytes than the ASCII it replaces.
                if (Encoding.Default.GetByteCount(strResult) > nMaxLength)
                {
                    string strCut = "";
                    string strSource = strResult;
                    for (int i = 0; i < strSource.Length; i++)
                    {
                        char c = strSource[i];
                        // The cut stops before the first character that would pass the limit, so
                        // the result is never longer than nMaxLength.
                        if (Encoding.Default.GetByteCount(strCut + c.ToString()) > nMaxLength)
                        {
                            break;
                        }
                        strCut = strCut + c.ToString();
                    }
                    strResult = strCut;
                }
                else
                {
                    // Names already within the byte limit come back with only the character
                    // replacements applied.
                    return strResult;
                }
            }
            catch
            {
            }

            return strResult;
        }

        /// <summary>
        /// 添加或更新分组(门店分组,系统分组,群组分组)
        /// </summary>
        /// <param name="e"></param>
        /// <param name="groups"></param>
        /// <param name="updateMode"></param>
        /// <returns></returns>
        private string AddGroupOfRingTask(Equ e, List<MainGroup> groups, bool updateMode = false)
        {
            // o is returned as it stands when an exception is caught, so a failure partway through
            // version 1 can return just the timestamp header.
            string o = "";

            try
            {
                int barCode = e.m_nEquNo;
                string strTermid = barCode.ToString();
                StringBuilder strGroup = new StringBuilder();

                // Version 0 flattens all subgroups of all main groups into padded 30-byte items
                // and ends them with one "|". No header and no device prefix are added.
                if (PublicVariables.BellVsrsion == 0)
                {
                    foreach (var g in groups)
                    {
                        foreach (var subGroup in g.SubGroups)
                        {
                            string o1 = subGroup.ID + "|" + subGroup.Name + "|";
                            o1 = PadStringByByteLength(e, o1, 30);
                            strGroup.Append(o1);
                        }
                    }
                    strGroup.Append("|");

                    o += strGroup.ToString();
                }
                else if (PublicVariables.BellVsrsion == 1)
                {
                    // Version 1 output is "time|total;" followed by one range entry per main
                    // group, then "|", then every subgroup item, then "|".
                    o = DateTime.Now.ToString("yyyy-M-d HH:mm:ss") + "|";

                    // 分组个数
                    int j = 0;
                    int nIndex = 0;
                    foreach (var publicClass in groups)
                    {
                        // j is the 1-based position of this main group's last subgroup, and
                        // nIndex+1 is its first. For example, with A having 3 subgroups and B
                        // having 2, the output is "1|3|A|" and then "4|5|B|". A main group with no
                        // subgroups gets a start one past its end.
                        j = publicClass.SubGroups.Count + nIndex;
                        nIndex++;

                        string strha = CutStringByByteLength(publicClass.Name, 15);  // 分组名称最多15个字符
                        strGroup.Append(nIndex.ToString() + "|" + j.ToString() + "|" + strha + "|");

                        nIndex = j;
                    }
                    strGroup.Append("|");

                    // After the loop j holds the total number of subgroups (5 in the example
                    // above), or 0 when groups is empty, so the header reads "time|0;" followed by
                    // "||".
                    o = o + j.ToString() + ";";

                    // Subgroups are listed in the same order the ranges counted them, so the
                    // device can match positions to main groups.
                    foreach (var publicClass in groups)
                    {
                        foreach (var subGroup in publicClass.SubGroups)
                        {
                            string strha = CutStringByByteLength(subGroup.Name, 15);
                            strGroup.Append(subGroup.ID + "|" + strha + "|");
                        }
                    }

                    // 末尾两个||
                    strGroup.Append("|");

                    // Unlike the two senders, the returned text has no "IP|EquNo|" prefix.
                    o += strGroup.ToString();
                }
            }
            catch
            {

            }

            return o;
        }

        #endregion
    }
}
