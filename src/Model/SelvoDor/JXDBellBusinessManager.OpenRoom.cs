/*
 * Builds a framed text message for a bell device, addressed by port and device number, with the
 * message body and an optional sound code, and writes it through the control's senddata call. When
 * BellVsrsion is nonzero and the caller asks for the main screen, it also gets screen text from
 * bellMainScreenDelegate. It queues that text through AddBellMsgTask about one second later,
 * caches it per device, and may drive a light strip. SendRoomMsgToBellDevice does the work and
 * swallows every exception.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using AxBZQ_JXD_WIFILib;
using BribeRo.StaticVariables;
using BribeRo.DelegateModel;
using BribeRo.Model.Common;
using ZENRARENCommonFunction.Log;

namespace BribeRo.Model.SelvoDor
{
    /// <summary>
    /// 杰新达门铃业务操作类
    /// </summary>
    public partial class JXDBellBusinessManager
    {
        /// <summary>
        /// 异步发送指令
        /// </summary>
        /// <param name="devicePort"></param>
        /// <param name="deviceNo"></param>
        /// <param name="jxd_ax_ole_bzq"></param>
        /// <param name="reultMsg"></param>
        /// <param name="soundMsg"></param>
        /// <param name="isMainScreen"></param>
        /// <returns></returns>
        private async void OpenRoomByDeviceAsync(string devicePort, string deviceNo, AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string reultMsg, string soundMsg, string buzhangCard,bool isMainScreen)
        {
            // The method returns void, so callers cannot await it. The first frame is written
            // before the first await, so the caller resumes after senddata while the delays and
            // main screen work carry on without it.
            await SendRoomMsgToBellDevice(devicePort, deviceNo, jxd_ax_ole_bzq, reultMsg, soundMsg, buzhangCard, isMainScreen);
        }

        /// <summary>
        /// 发送呼叫信息给智能门铃
        /// </summary>
        private async Task SendRoomMsgToBellDevice(string devicePort, string deviceNo, AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string reultMsg, string soundMsg, string buzhangCard, bool isMainScreen)
        {
            try
            {
                // With devicePort "A" and deviceNo "3" the prefix is "[0#[A-3)]26#". It holds no
                // ")#" pair, so the later replacement leaves it intact.
                string buzhangMsg = "[0#[" + devicePort + "-" + deviceNo + ")]26#";//[0#[位置-地址]26#
                string showMessage = string.Empty;
                if (string.IsNullOrEmpty(soundMsg))
                {
                    showMessage = buzhangMsg + reultMsg;
                }
                else
                {
                    string soundChar = SoundDictionaryHelper.GetSoundChar(soundMsg);
                    if (!string.IsNullOrEmpty(soundChar))
                    {
                        // On BellVsrsion 0, a body without the ")#" separator goes through
                        // GetSubStringByByte with 28 before the sound code is appended. Bodies
                        // that contain ")#" go in whole.
                        if (PublicVariables.BellVsrsion == 0 && !reultMsg.Contains(")#"))
                        {
                            string buzhangMsgJB = GetSubStringByByte(reultMsg, 28);
                            showMessage = buzhangMsg + buzhangMsgJB + soundChar;
                        }
                        else
                        {
                            showMessage = buzhangMsg + reultMsg + soundChar;
                        }
                    }
                    else
                    {
                        // A sound with no code in the dictionary is left out.
                        showMessage = buzhangMsg + reultMsg;
                    }
                }
                //替换字段分隔符
                if (PublicVariables.BellVsrsion != 0)
                {
                    // Only nonzero bell versions turn ")#" into carriage returns; version 0 frames
                    // keep the separator as written.
                    showMessage = showMessage.Replace(")#", "\r");
                }
                // senddata takes a length in bytes, counted under Encoding.Default, so for
                // non-ASCII text it can differ from showMessage.Length.
                int byteLength = Encoding.Default.GetByteCount(showMessage);

                jxd_ax_ole_bzq.senddata(showMessage, byteLength);

                // A logging failure is swallowed here so it cannot jump to the outer catch and
                // skip the main screen and light strip steps.
                try
                {
                    LogHelper.WriteInfoLog(this.GetType(), "手动向杰新达门铃发送信息：信息内容：(" + showMessage + "),信息长度(" + byteLength);
                }
                catch
                { }

                //发送至主屏
                //如果是走的主屏的展示门铃
                if (PublicVariables.BellVsrsion != 0 && isMainScreen)
                {
                    BellDeviceOpenRoomResult result = new BellDeviceOpenRoomResult();
                    // deviceNo fills both the address and the ID fields of the device info passed
                    // to the delegate.
                    result.bellDeviceInfo.strDeviceIPAddress = deviceNo;
                    result.bellDeviceInfo.strDeviceID = deviceNo;
                    result.strBzCardID = buzhangCard;
                    string mainScreenInfo = "";
                    int roomUseState = 0;
                    //通过回调向主屏展示信息信息
                    var ret = ZENRARENBellDeviceManager.bellMainScreenDelegate(result, out roomUseState, out mainScreenInfo);
                    // Only a return of 0 leads to the queued screen frame and the cache update.
                    if (ret == 0)
                    {
                        int soundLength = SoundHelper.SoundTimesReckon(soundMsg);
                        soundLength = soundLength > 1 ? soundLength : 1;
                        // The screen frame is queued a second after the first frame. It reuses the
                        // prefix but carries no sound code and gets no ")#" replacement.
                        await Task.Delay(1000); //延时1秒发送
                        TimingClearRom(mainScreenInfo);
                        showMessage = "[0#[" + devicePort + "-" + deviceNo + ")]26#" + mainScreenInfo;
                        byteLength = Encoding.Default.GetByteCount(showMessage);
                        AddBellMsgTask(showMessage, byteLength);
                        try
                        {
                            // A new deviceNo gets a cache entry, and an existing non-null entry
                            // has its text overwritten.
                            if (!this.SHBellMainScreenInfo.ContainsKey(deviceNo))
                            {
                                this.SHBellMainScreenInfo.Add(deviceNo, new BellMainScreenInfoMsg()
                                {
                                    MainScreenInfo = showMessage,
                                    DeviceNo = deviceNo,
                                });
                            }
                            else
                            {
                                if (this.SHBellMainScreenInfo[deviceNo] != null)
                                {
                                    this.SHBellMainScreenInfo[deviceNo].MainScreenInfo = showMessage;
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                    // This runs whether or not the main screen returned 0. roomUseState comes
                    // from the delegate's out value.
                    if (PublicVariables.BellHasLightStrip)
                    {
                        // Passes the axBZQ_JXD_WIFI field, not the jxd_ax_ole_bzq argument, along
                        // with the room state the delegate wrote.
                        SendBellLightStripDevice(devicePort, deviceNo, this.axBZQ_JXD_WIFI, roomUseState);
                    }
                }
                // Every path that gets here without an exception waits one more second before the
                // task completes.
                await Task.Delay(1000);
            }
            catch
            {
            }
        }
    }
}
