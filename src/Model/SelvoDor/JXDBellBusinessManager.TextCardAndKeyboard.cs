using AxBZQ_JXD_WIFILib;
using System;
using System.Text;
using System.Threading.Tasks;
using ZENRARENCommonFunction.Common;
using ZENRARENCommonFunction.Log;
using BribeRo.DelegateModel;
using BribeRo.StaticVariables;

namespace BribeRo.Model.SelvoDor
{
    public partial class JXDBellBusinessManager
    {
        /// <summary>
        /// 发送文本卡信息
        /// </summary>
        /// <param name="devicePort">端口</param>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="jxd_ax_ole_bzq">连接信息</param>
        /// <param name="reultMsg">文本卡内容</param>
        /// <param name="soundMsg">语音内容 文本卡开门后播报的内容</param>
        /// <param name="buzhangCard">楼层卡号</param>
        /// <param name="isMainScreen">如果有主屏幕是false 没有主屏幕是true</param>
        async void SentRoomInfo(string devicePort, string deviceNo, AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string reultMsg, string soundMsg, string buzhangCard, bool isMainScreen)
        {
            await Send_TextMsg(devicePort, deviceNo, jxd_ax_ole_bzq, reultMsg, soundMsg, buzhangCard, isMainScreen);
        }
        /// <summary>
        /// 发送文本卡信息
        /// </summary>
        /// <param name="devicePort">端口</param>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="jxd_ax_ole_bzq">连接信息</param>
        /// <param name="reultMsg">文本卡内容</param>
        /// <param name="soundMsg">语音内容 文本卡开门后播报的内容</param>
        /// <param name="buzhangCard">楼层卡号</param>
        /// <param name="isMainScreen">如果有主屏幕是false 没有主屏幕是true</param>
        public async Task Send_TextMsg(string devicePort, string deviceNo, AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string reultMsg, string soundMsg, string buzhangCard, bool isMainScreen)
        {
            try
            {
                // A logging failure must not stop the send.
                try{ 
                Logger.Write(LogLevel.Info,"发送文本卡到"+deviceNo);
                }catch{}
                //发送文本卡
              try{
                // When BellVsrsion is 0 nothing is sent for this unit, neither the display text
                // nor the light strip setting.
                if (StaticVariables.PublicVariables.BellVsrsion!= 0)
                {
                    string MainScreenMsg = "";
                    int roomUseState = 0;
                    var result = new BellDeviceOpenRoomResult();
                    result.bellDeviceInfo.strDeviceIPAddress = deviceNo;
                    result.bellDeviceInfo.strDeviceID = deviceNo;
                    result.strBzCardID = buzhangCard;
                    MainScreenMsg = "";
                    // A return of 0 means the host supplied screen text. On any other return the
                    // text is skipped, but the light strip below still gets whatever roomUseState the
                    // host set.
                    if (ZENRARENBellDeviceManager.bellMainScreenDelegate(result, out roomUseState, out MainScreenMsg) == 0)
                    {
                        // A null soundMsg counts as an empty one.
                        int a = soundMsg == null ? 0 : soundMsg.Length;
                        a = a > 1 ? a : 1;
                        // Waits one second before queueing. The await does not block the calling
                        // thread.
                        await Task.Delay(1000);
                        Console.WriteLine(MainScreenMsg);
                        // For port "1", unit "101" and text "Hi" this gives "START1Send(101,Hi".
                        var resultMsg = "START" + devicePort + "Send(" + deviceNo + "," + MainScreenMsg;
                        // The length is counted in bytes of the system default code page, not in
                        // characters.
                        var send_bytelength = (Encoding.Default).GetByteCount(resultMsg);
                        AddBellMsgTask(resultMsg, send_bytelength);
                        try
                        {
                            // Keeps only the last queued message per unit. An entry stored as null
                            // stays null and is never replaced.
                            if (SHBellMainScreenInfo.ContainsKey(deviceNo))
                            {
                                if (SHBellMainScreenInfo[deviceNo] != null)
                                { 
                                    SHBellMainScreenInfo[deviceNo].MainScreenInfo = resultMsg;
                                }
                            }
                            else
                            {
                                BellMainScreenInfoMsg bellMainScreenInfoMsg = new BellMainScreenInfoMsg();
                                bellMainScreenInfoMsg.DeviceNo = deviceNo;
                                bellMainScreenInfoMsg.MainScreenInfo = resultMsg;
                                SHBellMainScreenInfo.Add(deviceNo, bellMainScreenInfoMsg);
                            }
                        }
                        catch
                        { }
                    }
                    if (BribeRo.StaticVariables.PublicVariables.BellHasLightStrip)
                        SendBellLightStripDevice(devicePort, deviceNo, jxd_ax_ole_bzq, roomUseState);
                    MainScreenMsg = null;
                }
                }catch{}
            }
            catch
            {
            }
        }
        /// <summary>
        /// 发送按键信息
        /// </summary>
        /// <param name="devicePort">端口</param>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="jxd_ax_ole_bzq">连接信息</param>
        /// <param name="roomUseState">按键内容</param>
        public async void SendKeyboardMsg(string devicePort, string deviceNo, AxBZQ_JXD_WIFI jxd_ax_ole_bzq, int roomUseState)
        {
            // Runs without waiting for completion. WriteAsyncData swallows every exception.
            await WriteAsyncData(devicePort, deviceNo, jxd_ax_ole_bzq, roomUseState);
        }
        /// <summary>
        /// 发送灯带信息
        /// </summary>
        /// <param name="devicePort">端口</param>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="jxd_ax_ole_bzq">链接信息</param>
        /// <param name="roomUseState">辅助字符串</param>
        public async Task WriteAsyncData(string devicePort, string deviceNo, AxBZQ_JXD_WIFI jxd_ax_ole_bzq, int roomUseState)
        {
            try
            {
                // The key state goes in the same argument slot that Send_TextMsg fills with
                // roomUseState.
                await SendBellLightStripDevice2(devicePort, deviceNo, jxd_ax_ole_bzq, roomUseState);
            }
            catch (Exception e)
            {
            }
        }
    }
}
