/*
 * Builds text frames for a bell device and delivers them either through SendDataToJXDDevice or
 * through the control's updatedata method, with PublicVariables.DownloadDataDBMode choosing the
 * path where a method checks it. Every frame starts with the port and device number as two-digit
 * fields, so port 3 and device 7 give "03:07". The integer passed as the first argument to both
 * delivery calls picks the kind of data: 0 for the plan, 10 for the room-controller string, 2 for
 * room names, 1 and 4 for group data. Each method returns true only when its delivery result
 * equals 1, and logs success or failure with the frame text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using AxBZQ_JXD_WIFILib;
using ZENRARENCommonFunction.Log;
using BribeRo.Model.SelvoDor;
using BribeRo.StaticVariables;

namespace BribeRo.Model.SelvoDor
{
    public partial class JXDBellBusinessManager
    {
        /// <summary>
        /// Builds one plan frame from the device flags, the bell name, the IP, the ring and the
        /// content, then sends it and, for BellVsrsion 1, a second room-controller frame; any
        /// exception is swallowed and yields false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DownloadDeviceParam(string deviceIP, IF8Config deviceParam, Equ opt)
        {
            string equHead = "";
            StringBuilder sb = null;
            string content = "";
            int plan_count = 0;
            string roomContent = "";
            int strLen = 0;
            bool result = false;
            try
            {
                // The header is kept in equHead so the room-controller frame can reuse it.
                string planContent = string.Format("{0:00}:{1:00}", opt.m_nEquPort, opt.m_nEquNo);
                equHead = planContent;

                sb = new StringBuilder();

                // Three flag characters follow the header: holiday, workday, then broadcast. For
                // example, not holiday, workday and broadcasting with SelectServerItem set give
                // "012", and no broadcast gives "01*".
                if (!deviceParam.isHoliday()) sb.Append("0");
                else sb.Append("1");

                if (!deviceParam.isWorkday()) sb.Append("0");
                else sb.Append("1");

                if (deviceParam.isBroadcast())
                {
                    if (StaticVariables.PublicVariables.SelectServerItem) sb.Append("2");
                    else sb.Append("3");
                }
                else
                {
                    sb.Append("*");
                }

                // No separator is added between header and flags, so the frame reads like
                // "03:07012" followed by the name and IP.
                planContent = planContent + sb.ToString();
                planContent = planContent + string.Format("{0}:{1}:", config.BellName, deviceIP);
                planContent = planContent + config.BellRing + "%";

                content = deviceParam.content;
                planContent = planContent + string.Format("{0}:", content);
                // The constant fields "01:", "00:", "00:", "100:" and "0:" are appended after the
                // content, each ending in a colon.
                planContent = planContent + string.Format("{0}:", "01");
                planContent = planContent + string.Format("{0}:", "00");
                planContent = planContent + string.Format("{0}:", "00");
                planContent = planContent + string.Format("{0}:", "100");
                planContent = planContent + string.Format("{0}:", "0");

                LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "計畫下發內容:" + planContent);

                if (StaticVariables.PublicVariables.DownloadDataDBMode)
                {
                    // In this mode success is set to 1 directly; the return of SendDataToJXDDevice
                    // is not consulted.
                    plan_count = 1;
                    SendDataToJXDDevice(opt.m_nEquNo.ToString(), 0, planContent);

                    if (StaticVariables.PublicVariables.BellVsrsion == 1)
                    {
                        roomContent = equHead + StaticVariables.PublicVariables.BellRoomController;
                        SendDataToJXDDevice(opt.m_nEquNo.ToString(), 10, roomContent);
                    }
                }
                else
                {
                    // The length passed to updatedata is the byte count in the system default code
                    // page, not the character count, so non-ASCII bell names and content yield a
                    // larger length than planContent.Length.
                    strLen = Encoding.Default.GetByteCount(planContent);
                    // Here the outcome depends on the return value of updatedata.
                    plan_count = axBZQ_JXD_WIFI.updatedata(0, planContent, strLen);
                    Console.WriteLine("send_to_xihu202:" + planContent);

                    if (StaticVariables.PublicVariables.BellVsrsion == 1)
                    {
                        roomContent = equHead + StaticVariables.PublicVariables.BellRoomController;
                        strLen = Encoding.Default.GetByteCount(roomContent);
                        plan_count = axBZQ_JXD_WIFI.updatedata(10, roomContent, strLen);
                        Console.WriteLine("send_to_xihu202 room:" + roomContent);
                        // For BellVsrsion 1, plan_count is set to 1 after the room frame, so the
                        // method reports success whatever either updatedata call returned.
                        plan_count = 1;
                    }
                }

                if (plan_count == 1)
                {
                    result = true;
                    LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "數據寫入成功:" + planContent);
                }
                else
                {
                    result = false;
                    LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "數據寫入失敗:" + planContent);
                }
            }
            catch
            {

            }

            // Stays false if an exception was thrown before result was assigned.
            return result;
        }

        /// <summary>
        /// Concatenates an "ID*Name%" entry for each group with a non-empty ID, each passed through
        /// PadStringByByteLength with width 30, and sends the result with type 2 through updatedata
        /// in every mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DownloadRoomName(Equ opt, List<MainGroup> values)
        {
            bool result = false;
            // Only element 0 is used, as a marker that at least one entry was built.
            byte[] Grouparry = new byte[1024];

            //計畫運行時間
            int Cnt = 0;
            StringBuilder sbContent = new StringBuilder();
            string roomEntry = "";
            int plan_count = 0;
            string strContent;
            foreach (var v in values)
            {
                Cnt++;

                roomEntry = v.ID;

                if (roomEntry != "")
                {
                    roomEntry = string.Concat(v.ID, "*", v.Name, "%");
                    // Trim returns a new string and its result is discarded here, so this call
                    // leaves roomEntry unchanged.
                    roomEntry.Trim();
                    roomEntry = PadStringByByteLength(opt, roomEntry, 30);
                    sbContent.Append(roomEntry);
                }

                // The marker holds the position of the last non-empty entry cast to byte; that
                // cast wraps modulo 256, so if the last such entry sits at position 256 the marker
                // reads 0 and nothing is sent.
                if (roomEntry.Length > 0)
                {
                    Grouparry[0] = (byte)Cnt;
                }
            }

            strContent = "";
            // With no usable entries nothing is sent, plan_count stays 0 and the method logs a
            // failure with an empty frame.
            if (Grouparry[0] > 0)
            {
                JXDBellEvents.myDataEvent.Reset();
                // For port 3, device 7 and one entry the frame is "03:07:00:" plus the padded
                // entry plus "#".
                strContent = string.Concat(string.Format("{0:00}:{1:00}", opt.m_nEquPort, opt.m_nEquNo), ":00:", sbContent.ToString(), "#");

                int strLen = Encoding.Default.GetByteCount(strContent);
                Console.WriteLine("send_to_mongoDB:" + strContent);
                plan_count = axBZQ_JXD_WIFI.updatedata(2, strContent, strLen);
            }

            if (plan_count == 1)
            {
                result = true;
                LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "數據寫入成功:" + strContent);
            }
            else
            {
                result = false;
                LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "數據寫入失敗:" + strContent);
            }

            return result;
        }

        /// <summary>
        /// Prefixes groupData with the device header and sends it with type 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DownloadModelSub(Equ opt, string groupData)
        {
            bool result = false;
            int ndata = 0;
            int count = 0;
            StringBuilder str = new StringBuilder();
            str.Append(groupData);
            string send_to = string.Format("{0:00}:{1:00}", opt.m_nEquPort, opt.m_nEquNo);
            string str_content = "";

            // Version 1 appends the data directly after the header; other versions insert ":00:",
            // so "AB" becomes "03:07AB" or "03:07:00:AB".
            if (StaticVariables.PublicVariables.BellVsrsion == 1)
            {
                str_content = send_to + str.ToString();
            }
            else
            {
                str_content = send_to + ":00:" + str.ToString();
            }

            if (StaticVariables.PublicVariables.DownloadDataDBMode)
            {
                // As in the plan download, this mode counts as success without checking the send.
                ndata = 1;
                SendDataToJXDDevice(opt.m_nEquNo.ToString(), 1, str_content);
            }
            else
            {
                // The length is the byte count in the system default code page, as updatedata
                // expects elsewhere in this class.
                count = Encoding.Default.GetByteCount(str_content);
                ndata = axBZQ_JXD_WIFI.updatedata(1, str_content, count);
            }

            if (ndata != 1)
            {
                result = false;
                LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "下發數據寫入失敗:" + str_content);
            }
            else
            {
                result = true;
                LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "下發數據寫入成功:" + str_content);
            }

            return result;
        }

        /// <summary>
        /// Always returns true; opt is not used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool send_to_202_equ(Equ opt)
        {
            bool result = true;
            return result;
        }

        /// <summary>
        /// Same framing and version rule as DownloadModelSub, but the data goes out with type 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool DownloadShangPinSub(Equ opt, string groupData)
        {
            bool result = false;
            int ndata = 0;
            int count = 0;
            StringBuilder sb = new StringBuilder();
            string send_to = string.Format("{0:00}:{1:00}", opt.m_nEquPort, opt.m_nEquNo);
            sb.Append(groupData);
            string str = "";

            if (StaticVariables.PublicVariables.BellVsrsion == 1)
            {
                str = send_to + sb.ToString();
            }
            else
            {
                str = send_to + ":00:" + sb.ToString();
            }

            if (StaticVariables.PublicVariables.DownloadDataDBMode)
            {
                ndata = 1;
                // Success is assumed in this mode, as in the other download methods.
                SendDataToJXDDevice(opt.m_nEquNo.ToString(), 4, str);
            }
            else
            {
                count = Encoding.Default.GetByteCount(str);
                ndata = axBZQ_JXD_WIFI.updatedata(4, str, count);
            }

            if (ndata != 1)
            {
                result = false;
                LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "下發配置寫入失敗:" + str);
            }
            else
            {
                result = true;
                LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "下發配置寫入成功:" + str);
            }

            return result;
        }
    }
}
