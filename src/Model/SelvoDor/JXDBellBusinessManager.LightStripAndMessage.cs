/*
 * Builds light strip commands for door units and forwards text messages to them. SetLightStripInfo
 * picks a configured color string for the room state and halves each channel into the range 1 to
 * 128. It packs the channels as characters into a "COMMAND" text and hands that text, with its
 * byte count, to AddBellMsgTask. It then stores the text in the SHBellMainScreenInfo cache under
 * the device number. Message sending passes the device number and text to a static delegate on
 * ZENRARENBellDeviceManager.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Media;
using ZENRARENCommonFunction.Common;
using ZENRARENCommonFunction.Log;
using BribeRo.Model.SelvoDor;
using BribeRo.StaticVariables;

namespace BribeRo.Model.SelvoDor
{
    /// <summary>
    /// 捷新达门口机
    /// 操作主类
    /// </summary>
    public partial class JXDBellBusinessManager
    {
        /* -------------------- API操作 -------------------- */
        #region 门口机

        #region 灯带

        #region 设置灯带状态
        /// <summary>
        /// 设置灯带状态
        /// </summary>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="devicePort">设备端口号</param>
        /// <param name="roomUseState">房间使用状态  -1：表示无用户状态  0：表示未入住      1：表示已入住  200：自定义</param>
        public async Task SetLightStripInfo(string deviceNo, string devicePort, int roomUseState)
        {
            try
            {
                // Logging sits in its own empty catch, so a logging failure does not stop the
                // command from being built.
                Logger.Write(LogLevel.INFO, "指定设备的灯带状态：" + deviceNo);
            }
            catch
            {

            }

            // Fixed prefix of the strip payload; the steps below extend it with ">" and "$" color
            // segments.
            string lightStripContent = "$0<>";//指定灯带
            // Example: devicePort "1" and deviceNo "A" give "COMMAND1#A@", and the strip payload
            // is appended after the "@".
            string cmdText = "COMMAND" + devicePort + "#" + deviceNo + "@";//命令

            // These defaults of 1 survive when no branch sets the channels or when a color
            // conversion throws before they are set, because the catch below leaves them as they
            // are.
            int lightStripintall_R = 1;
            int lightStripintall_G = 1;
            int lightStripintall_B = 1;

            try
            {
                // State 1 uses the on color and 0 the off color; every other value, including -1
                // and 200, uses the clear color.
                switch (roomUseState)
                {
                    case 1:
                        if (!string.IsNullOrEmpty(PublicVariables.BellLightStripOnColor))
                        {
                            // ConvertFromString throws on a string it cannot parse; control then
                            // jumps to the empty catch, keeping any channels already set.
                            Color color = (Color)ColorConverter.ConvertFromString(PublicVariables.BellLightStripOnColor);
                            // (value + 1) / 2 maps 0..255 onto 0..128, for example 255 becomes
                            // 128, 2 becomes 1 and 0 becomes 0; the check below raises 0 to 1, so
                            // no channel character is ever code 0.
                            lightStripintall_R = (color.R + 1) / 2;
                            if (lightStripintall_R <= 1)
                            {
                                lightStripintall_R = 1;
                            }

                            lightStripintall_G = (color.G + 1) / 2;
                            if (lightStripintall_G <= 1)
                            {
                                lightStripintall_G = 1;
                            }

                            lightStripintall_B = (color.B + 1) / 2;
                            if (lightStripintall_B <= 1)
                            {
                                lightStripintall_B = 1;
                            }
                        }
                        else
                        {
                            // With no on color configured, every channel gets 128, the same value
                            // a full 255 channel maps to.
                            lightStripintall_R = 128;
                            lightStripintall_G = 128;
                            lightStripintall_B = 128;
                        }
                        break;
                    case 0:
                        if (!string.IsNullOrEmpty(PublicVariables.BellLightStripOffColor))
                        {
                            Color color = (Color)ColorConverter.ConvertFromString(PublicVariables.BellLightStripOffColor);
                            lightStripintall_R = (color.R + 1) / 2;
                            if (lightStripintall_R <= 1)
                            {
                                lightStripintall_R = 1;
                            }

                            lightStripintall_G = (color.G + 1) / 2;
                            if (lightStripintall_G <= 1)
                            {
                                lightStripintall_G = 1;
                            }

                            lightStripintall_B = (color.B + 1) / 2;
                            if (lightStripintall_B <= 1)
                            {
                                lightStripintall_B = 1;
                            }
                        }
                        else
                        {
                            // With no off color configured, every channel gets 1, the lowest value
                            // the mapping allows.
                            lightStripintall_R = 1;
                            lightStripintall_G = 1;
                            lightStripintall_B = 1;
                        }
                        break;
                    default:
                        if (!string.IsNullOrEmpty(PublicVariables.BellLightStripClearColor))
                        {
                            Color color = (Color)ColorConverter.ConvertFromString(PublicVariables.BellLightStripClearColor);
                            lightStripintall_R = (color.R + 1) / 2;
                            if (lightStripintall_R <= 1)
                            {
                                lightStripintall_R = 1;
                            }

                            lightStripintall_G = (color.G + 1) / 2;
                            if (lightStripintall_G <= 1)
                            {
                                lightStripintall_G = 1;
                            }

                            lightStripintall_B = (color.B + 1) / 2;
                            if (lightStripintall_B <= 1)
                            {
                                lightStripintall_B = 1;
                            }
                        }
                        else
                        {
                            lightStripintall_R = 1;
                            lightStripintall_G = 1;
                            lightStripintall_B = 1;
                        }
                        break;
                }
            }
            catch
            {

            }

            // State 200 appends a bare ">" in place of the first color segment; every other state
            // appends a color segment here.
            if (roomUseState == 200)
            {
                //自主开关
                lightStripContent += ">";
            }
            else
            {
                // Channels are written in R, B, G order, each as one character whose code equals
                // the channel value.
                lightStripContent += ">$" + ((char)lightStripintall_R).ToString() + ((char)lightStripintall_B).ToString() + ((char)lightStripintall_G).ToString();
            }

            // A second color segment is appended for every state. Example: state 1 with "#FFFFFF"
            // ends with ">$" plus three characters of code 128, repeated twice.
            lightStripContent += ">$" + ((char)lightStripintall_R).ToString() + ((char)lightStripintall_B).ToString() + ((char)lightStripintall_G).ToString();

            cmdText += lightStripContent;

            // The byte count uses Encoding.Default, so channel characters above 127 may count as
            // more than one byte, depending on the system encoding.
            int byteLength = System.Text.Encoding.Default.GetByteCount(cmdText);

            // The command is queued before logging and caching run.
            this.AddBellMsgTask(cmdText, byteLength);

            try
            {
                //写入指令日志
                LogHelper.WriteInfoLog(typeof(JXDBellBusinessManager), "灯效色值： R" + lightStripintall_R + "_G" + lightStripintall_G + "_B" + lightStripintall_B + " :" + cmdText);
                Logger.Write(LogLevel.INFO, "发送指令：" + cmdText + "  指令字节：" + byteLength.ToString());
            }
            catch
            {

            }

            //缓存灯带状态
            if (!this.SHBellMainScreenInfo.ContainsKey(deviceNo))
            {
                // The cache stores the full command text, not the individual channel values.
                BellMainScreenInfoMsg bellMainScreenInfoMsg =
                        new BellMainScreenInfoMsg()
                        {
                            DeviceNo = deviceNo,
                            LightStripInfo = cmdText
                        };
                this.SHBellMainScreenInfo.Add(deviceNo, bellMainScreenInfoMsg);
            }
            else
            {
                // If the key exists but holds null, the entry stays null and the new command is
                // not recorded.
                if (this.SHBellMainScreenInfo[deviceNo] != null)
                {
                    this.SHBellMainScreenInfo[deviceNo].LightStripInfo = cmdText;
                }
            }

            // The one-second wait means an awaiting caller cannot send the next strip command
            // sooner than this.
            await Task.Delay(1000);
        }
        #endregion

        #endregion

        #region 消息语音
        /// <summary>
        /// 发送消息语音
        /// </summary>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="msgContent">文字消息内容(UTF-8编码)</param>
        /// <returns></returns>
        public async void SendMessage(string deviceNo, string msgContent)
        {
            // Because this is async void, the caller cannot await completion or catch exceptions
            // from the send.
            await SendBellMessageAsync(deviceNo, msgContent);
        }

        /// <summary>
        /// 发送消息语音
        /// </summary>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="msgContent">文字消息内容(UTF-8编码)</param>
        /// <returns></returns>
        private static async Task SendBellMessageAsync(string deviceNo, string msgContent)
        {
            // The delegate runs synchronously, and the short delay follows only after it returns.
            ZENRARENBellDeviceManager.bellMessageDelegate(deviceNo, msgContent);
            await Task.Delay(10);
        }
        #endregion

        #endregion
    }
}
