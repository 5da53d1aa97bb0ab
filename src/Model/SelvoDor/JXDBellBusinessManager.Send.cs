/*
 * Drives a door-plate device through a shared ActiveX control. Each sender copies its arguments
 * into instance fields, then works on a thread-pool task: it picks a port (a devicePort that
 * parses as an int is a serial port number, any other text goes to SetIP), resets state to -1 and
 * calls getState. Most senders act only when state then reads 0, using text (SetContext), speech
 * (SetSpeech), light patterns (SetRoomLight), alarm times (SetRoomAlarm) or a card number
 * (SetBuzhang). The public async void methods catch their own exceptions, while the private ones
 * return a Task and let failures reach whoever awaits it. SendJXDMessage, SendDataToJXDDevice and
 * RestBellDeviceMsg take no control and select no port, so they rely on an earlier sender call or
 * SetMainScreenOCX having stored the control and set its port.
 */
using System;
using System.Threading.Tasks;
using ZENRARENCommonFunction.Log;
/// <summary>
/// 捷信达智能门牌设备业务管理员
/// </summary>
namespace BribeRo.Model.SelvoDor
{
    /// <summary>
    /// 捷信达智能门牌设备业务逻辑管理员
    /// </summary>
    public partial class JXDBellBusinessManager
    {
        /// <summary>
        /// 向捷信达门牌中发送信息的方法 
        /// </summary>
        /// <param name="soundMsg">夜间请勿打扰提示的设备显示信息</param>
        /// <param name="reultMsg">日间请勿打扰提示的设备显示信息</param>
        /// <param name="jxd_ax_ole_bzq">捷信达OCX控件</param>
        /// <param name="buzhangCard">步账介质卡号</param> 
        /// <param name="isMainScreen">是否是主屏(横屏)</param>      
        public async void SendMsgToBellDevice(string devicePort, string deviceNo, AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string reultMsg, string soundMsg, string buzhangCard, bool isMainScreen = false)
        {
            
           
            // All inputs are copied to instance fields; the task reads this call's own
            // arguments, so an overlapping call on the same instance does not change them.
            this.devicePort = devicePort;
            this.deviceNo = deviceNo;
            this.reultMsg = reultMsg;
            this.soundMsg = soundMsg;
            this.buzhangCard = buzhangCard;
            this.axBZQ_JXD_WIFI = jxd_ax_ole_bzq;
            try
            {
                // Everything below runs on a thread-pool thread. Because the method is async void,
                // the empty catch at the end is the only place a failure from the task lands, and
                // it is dropped without a log. Such failures include a non-numeric deviceNo or
                // reultMsg, or an error from the control.
                await Task.Run(() =>
                {
                    int port;
                    // devicePort carries two kinds of setting. Text that parses as an int, such as
                    // "3", is used as a serial port number. Text that fails the parse, such as a
                    // host name or dotted address, is handed to SetIP unchanged.
                    if (!int.TryParse(devicePort, out port))   //获取IP地址
                    {
                        this.axBZQ_JXD_WIFI.SetIP(devicePort);
                        Console.WriteLine("捷信达智能门牌设备Ip地址为:" + devicePort);
                    }
                    else //否则获取串口号
                    {
                        this.axBZQ_JXD_WIFI.SetComPort(int.Parse(devicePort));
                        Console.WriteLine("捷信达智能门牌设备端口为:" + int.Parse(devicePort));
                    }
                    // state is reset before getState so a value left by an earlier call is not
                    // read as this call's answer. Afterwards, 1 ends the task at once and 0 lets
                    // the commands run. Any other value, including the -1 set here if still
                    // unchanged, sends nothing.
                    this.state = -1;
                    this.axBZQ_JXD_WIFI.getState();
                    if (this.state == 1)
                    {
                        return;
                    }
                    if (this.state == 0)
                    {
                        // isMainScreen is stored on the instance only on this path, after the
                        // state check; the branches below read the parameter, not the field.
                        this.isMainScreen = isMainScreen;
                        // A card number takes priority over everything else: it is sent with
                        // SetBuzhang and the task returns without touching light, alarm or text.
                        if (!string.IsNullOrEmpty(buzhangCard))  //是否是查看步账信息
                        {
                            this.axBZQ_JXD_WIFI.SetBuzhang(buzhangCard);                            
                            return;
                        }
                        else if (StaticConfig.checkInNeedAlarm == 1)  //静态变量为1表示需要锁定门牌进行告警
                        {
                            // In alarm mode two light patterns are sent in turn, first (1,0,0,0,5)
                            // and then (0,1,0,0,3600).
                            this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 1, 0, 0, 0, 5);  //锁定门牌
                            // Refresh is called only when the control has a non-zero window
                            // handle; the same guard follows the alarm call below.
                            if (!IntPtr.Equals(IntPtr.Zero, this.axBZQ_JXD_WIFI.Handle))
                            {
                                this.axBZQ_JXD_WIFI.Refresh();
                            }
                            // hour is replaced from reultMsg before it is used; level 3 is only
                            // passed on to Retry.
                            var hour = 0;
                            var level = 3; 
                                Console.WriteLine("SetRoomLight 数据向设备类型为捷信达门牌编号为：" + deviceNo + "发送指令：" + "1"+ ",设置成功");

                                // Only the SetRoomAlarm result below decides between logging and
                                // retrying; a failure of this light call alone does not lead to
                                // Retry.
                                var isSuccess = this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 1, 0, 0, 3600);
                                var roomNo = int.Parse(deviceNo);
                                    // reultMsg must be an integer, optionally with dashes: "1-2"
                                    // becomes "12" and hour is 12. Null or other text throws here,
                                    // so no alarm is sent and the outer catch ends the call. The
                                    // stripped text replaces the captured parameter, so the log
                                    // lines and Retry see "12", not "1-2".
                                    reultMsg = reultMsg.Replace("-", "");
                                    hour = int.Parse(reultMsg); //根据回复获取时间
                                    isSuccess= this.axBZQ_JXD_WIFI.SetRoomAlarm(0, hour, 0);

                               
                                if (!IntPtr.Equals(IntPtr.Zero, this.axBZQ_JXD_WIFI.Handle))
                                {
                                    this.axBZQ_JXD_WIFI.Refresh();
                                }
                                // On success the dash-stripped text is written to the console and
                                // the send log. On failure Retry is called, and called a second
                                // time only if the first returns false, so at most two retries are
                                // made with the same arguments and level 3.
                                if (isSuccess)
                                {
                                    Console.WriteLine("数据向设备类型为捷信达门牌编号为：" + deviceNo + "发送指令：" + reultMsg.Replace("EC","").Replace("'",","));

                                    Log4NetHelper.WriteSendInfo("发送指令：" + reultMsg.Replace("EC", "").Replace("'", "--"));
                                }
                                else
                                {
                                    if (!Retry(devicePort, deviceNo, jxd_ax_ole_bzq, reultMsg, level))
                                    {
                                        Retry(devicePort, deviceNo, jxd_ax_ole_bzq, reultMsg, level);
                                    }
                                }                                
                            // Returning here skips the text and speech steps below, so in alarm
                            // mode reultMsg is used only as the alarm hour.
                            return;
                        }
                        else
                        {
                            // Outside alarm mode the plate first gets the all-zero light pattern,
                            // the same call RestBellDeviceMsg makes. If both messages are empty,
                            // this is the only command sent.
                            this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 0, 0, 0, 0);  //门牌解锁
                        }
                        // With a sound, the sound is spoken and reultMsg is shown; without one,
                        // reultMsg is shown. Each branch returns after setting the text.
                        if (!string.IsNullOrEmpty(soundMsg))  //夜间请勿打扰
                        {


                            //SetSpeech-捷信达语音设置方法       
                            if (isMainScreen)
                            {
                                // Speech is attempted only for the main screen, and any exception
                                // from SetSpeech is swallowed so the text on the following line is
                                // still set.
                                try
                                {
                                    this.axBZQ_JXD_WIFI.SetSpeech(soundMsg, 5, 1);
                                }
                                catch (Exception)
                                {
                                    //主屏无该设置                       
                                }
                            }
                            this.axBZQ_JXD_WIFI.SetContext(reultMsg);
                            return;
                        }
                        if (!string.IsNullOrEmpty(reultMsg))  //日间请勿打扰
                        {
                            // Here reultMsg is both spoken and shown, with the same guard around
                            // SetSpeech.
                            if (isMainScreen)
                            {
                                try
                                {
                                    this.axBZQ_JXD_WIFI.SetSpeech(reultMsg, 5, 1);
                                }
                                catch (Exception)
                                {
                                    //主屏无该设置                       
                                }
                            }
                            this.axBZQ_JXD_WIFI.SetContext(reultMsg);
                            return;
                        }
                    }
                });
            }
            catch (Exception)
            {

            }


        }
        /// <summary>
        /// 设置捷信达正屏的OCX控件
        /// </summary>
        /// <param name="jxd_ax_ole_bzq">正屏的OCX控件</param>
        public void SetMainScreenOCX(AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI jxd_ax_ole_bzq)
        {
            // The field set here is the control that SendJXDMessage, SendDataToJXDDevice and
            // RestBellDeviceMsg use, since they take no control argument. Any later sender call
            // replaces it with its own control. JoinControl runs only after the field is set.
            this.axBZQ_JXD_WIFI = jxd_ax_ole_bzq;
            this.JoinControl();
        }

        /// <summary>
        /// 向副屏发送信息的方法(用于备份捷信达门牌发送信息)
        /// </summary>
        /// <param name="soundMsg">夜间请勿打扰信息</param>
        /// <param name="reultMsg">日间请勿打扰信息</param>
        /// <param name="devicePort">门牌端口号</param>
        /// <param name="deviceNo">门牌编号</param>
        /// <param name="jxd_ax_ole_bzq">副屏OCX控件</param>
        /// <param name="buzhangCard">步账介质卡号</param>
        /// <param name="isMainScreen">是否是主屏(横屏)</param>
        private async Task SendMsgToBellDevice2(string devicePort, string deviceNo, AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string reultMsg, string soundMsg, string buzhangCard, bool isMainScreen)
        {
            this.devicePort = devicePort;
            this.deviceNo = deviceNo;
            this.reultMsg = reultMsg;
            this.soundMsg = soundMsg;
            this.axBZQ_JXD_WIFI = jxd_ax_ole_bzq;
            this.buzhangCard = buzhangCard;
            // There is no try here, so exceptions from the lambda, such as int.Parse on deviceNo,
            // propagate to the caller awaiting this Task.
            await Task.Run(() =>
            {
                // Port selection, the state reset and the 0/1 checks follow the same steps as
                // SendMsgToBellDevice, but without console output.
                int port;
                if (!int.TryParse(devicePort, out port))   //获取IP地址
                {
                    this.axBZQ_JXD_WIFI.SetIP(devicePort);
                }
                else //否则获取串口号
                {
                    this.axBZQ_JXD_WIFI.SetComPort(int.Parse(devicePort));
                }
                this.state = -1;
                this.axBZQ_JXD_WIFI.getState();
                if (this.state == 1)
                {
                    return;
                }
                if (this.state == 0)
                {
                    // Unlike SendMsgToBellDevice there is no alarm mode: after the card check the
                    // plate is always reset with the all-zero light pattern.
                    if (!string.IsNullOrEmpty(buzhangCard))  //是否是查看步账信息
                    {
                        this.axBZQ_JXD_WIFI.SetBuzhang(buzhangCard);
                        return;
                    }
                    else
                    {
                        this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 0, 0, 0, 0);  //门牌解锁
                    }
                    // Unlike SendMsgToBellDevice, the night branch shows soundMsg itself and sets
                    // text before speech. SetSpeech has no try, so its failure reaches the caller.
                    // The light ends on pattern (1,0,0,0,2).
                    if (!string.IsNullOrEmpty(soundMsg))  //夜间请勿打扰
                    {
                        this.axBZQ_JXD_WIFI.SetContext(soundMsg);
                        if (isMainScreen)
                        {
                            this.axBZQ_JXD_WIFI.SetSpeech(soundMsg, 5, 1);
                        }
                         this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 1, 0, 0, 0, 2); //门牌灯光控制方法、语音方法
                        return;
                    }
                    // If both messages are empty, execution falls through to the same (1,0,0,0,2)
                    // pattern. Every path past the reset therefore ends with it.
                    if (!string.IsNullOrEmpty(reultMsg))  //日间请勿打扰
                    {
                        this.axBZQ_JXD_WIFI.SetContext(reultMsg);
                        if (isMainScreen)
                        {
                            this.axBZQ_JXD_WIFI.SetSpeech(reultMsg, 5, 1);
                        }
                       this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 1, 0, 0, 0, 2);
                        return;
                    }
                    //红色并闪
                    this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 1, 0, 0, 0, 2);// 门牌灯光控制方法
                }
            });
        }

        /// <summary>
        /// 异步向门牌下发步账数据
        /// </summary>
        /// <param name="devicePort">门牌端口</param>
        /// <param name="deviceNo">门牌编号</param>
        /// <param name="jxd_ax_ole_bzq">正屏OCX控件</param>
        /// <param name="reultMsg">需要播报的语音内容</param>
        /// <param name="soundMsg">需要更改的静音内容</param>
        /// <param name="buzhangCard">步账用的卡号</param>      
        /// <param name="isMainScreen">是否是主屏(横屏)</param>
        public async void SendMainScreenMsgToBellDevice(string devicePort, string deviceNo, AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string reultMsg, string soundMsg, string buzhangCard, bool isMainScreen = false)
        {
            // The task reads neither this field nor the parameter, so speech is sent whatever the
            // screen type.
            this.isMainScreen = isMainScreen;
            this.buzhangCard = buzhangCard;
            this.axBZQ_JXD_WIFI = jxd_ax_ole_bzq;
            this.deviceNo = deviceNo;
            this.reultMsg = reultMsg;
            this.soundMsg = soundMsg;
            this.devicePort = devicePort;
            // As in SendMsgToBellDevice, a failure in the task, such as a room number that is
            // not a number, ends in the catch instead of escaping this async void method.
            try
            {
            await Task.Run(() =>
            {
                int port;
                if (!int.TryParse(devicePort, out port))   //获取IP地址
                {
                    this.axBZQ_JXD_WIFI.SetIP(devicePort);
                }
                else //否则获取串口号
                {
                    this.axBZQ_JXD_WIFI.SetComPort(int.Parse(devicePort));
                }
                this.state = -1;
                this.axBZQ_JXD_WIFI.getState();
                if (this.state == 1)
                {
                    return;
                }
                else if (this.state == 0)
                {
                    // A sound with text is shown after reultMsg; an empty one leaves reultMsg shown.
                    if (reultMsg != null)
                    {
                        // reultMsg is shown even when it is empty; the other senders skip empty
                        // text.
                        this.axBZQ_JXD_WIFI.SetContext(reultMsg);
                    }
                    if (!string.IsNullOrEmpty(soundMsg))
                    {
                        this.axBZQ_JXD_WIFI.SetContext(soundMsg);
                    }
                    // Text is set before this check, so a card number still updates the display.
                    // It then returns without the light pattern or speech.
                    if (!string.IsNullOrEmpty(buzhangCard))  //是否是查看步账信息
                    {
                        this.axBZQ_JXD_WIFI.SetBuzhang(buzhangCard);
                        return;
                    }
                    else
                    {
                        //红色并闪
                        this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 1, 0, 3, 0, 90);
                        // soundMsg is spoken even when null or empty. No all-zero reset precedes
                        // the (1,0,3,0,90) light pattern set just above, unlike
                        // SendMsgToBellDevice.
                        this.axBZQ_JXD_WIFI.SetSpeech(soundMsg, 5, 1);
                    }

                }

            });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 异步发送门牌信息（用于老年人房间请勿打扰信息)
        /// </summary>
        /// <param name="devicePort">设备端口</param>
        /// <param name="deviceNo">设备编号</param>
        /// <param name="jxd_ax_ole_bzq">正屏OCX控件</param>
        /// <param name="reultMsg">日间请勿打扰信息</param>
        /// <param name="soundMsg">夜间请勿打扰信息</param>
        /// <param name="buzhangCard">步账介质卡号</param>
        /// <param name="isMainScreen">是否是主屏(横屏)</param>
        private async Task PhysicalSendMsgToBellDevice(string devicePort, string deviceNo, AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string reultMsg, string soundMsg, string buzhangCard, bool isMainScreen)
        {
            // The task looks only at reultMsg and soundMsg and changes only the light; no text,
            // speech or card number is sent.
            this.isMainScreen = isMainScreen;
            this.buzhangCard = buzhangCard;
            this.axBZQ_JXD_WIFI = jxd_ax_ole_bzq;
            this.deviceNo = deviceNo;
            this.reultMsg = reultMsg;
            this.soundMsg = soundMsg;
            this.devicePort = devicePort;
            await Task.Run(() =>
            {
                int port;
                if (!int.TryParse(devicePort, out port))   //获取IP地址
                {
                    this.axBZQ_JXD_WIFI.SetIP(devicePort);
                }
                else //否则获取串口号
                {
                    this.axBZQ_JXD_WIFI.SetComPort(int.Parse(devicePort));
                }
                this.state = -1;
                this.axBZQ_JXD_WIFI.getState();
                if (this.state == 1)
                {
                    return;
                }
                if (this.state == 0)
                {
                    // reultMsg wins over soundMsg. With both set, only (0,2,0,0,2) is sent; with
                    // only soundMsg, (1,0,0,0,3); with neither, (0,0,3,0,0). There is no try, so a
                    // non-numeric deviceNo faults the returned Task.
                    if (!string.IsNullOrEmpty(reultMsg))
                    {
                        this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 2, 0, 0, 2);   //红色常亮
                    }
                    else if (!string.IsNullOrEmpty(soundMsg))
                    {
                        this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 1, 0, 0, 0, 3); //红色并闪
                    }
                    else
                    {
                        this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 0, 3, 0, 0);  //门牌不开启房间查抄灯光，
                    }
                }
            });
        }

        /// <summary>
        /// 异步控制捷信达门牌指示灯
        /// </summary>
        /// <param name="devicePort">捷信达门牌端口</param>
        /// <param name="deviceNo">捷信达门牌号</param>
        /// <param name="jxd_ax_ole_bzq">捷信达OCX控件</param>
        /// <param name="roomUseState">房间使用状态</param>
        public async void SendBellLightStripDevice(string devicePort, string deviceNo, AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI jxd_ax_ole_bzq, int roomUseState)
        {
            this.devicePort = devicePort;
            this.deviceNo = deviceNo;            
            this.axBZQ_JXD_WIFI= jxd_ax_ole_bzq;
            this.roomUseState = roomUseState;
            try
            {
                // The lambda is async but awaits nothing, so its body runs straight through on the
                // pool thread. Task.Run unwraps the inner task, and the outer await waits for the
                // body to finish.
                await Task.Run(async () =>
                {
                    int port;
                    if (!int.TryParse(devicePort, out port))   //获取IP地址
                    {
                        this.axBZQ_JXD_WIFI.SetIP(devicePort);
                        Console.WriteLine("捷信达智能门牌设备Ip地址为:" + devicePort);
                    }
                    else //否则获取串口号
                    {
                        this.axBZQ_JXD_WIFI.SetComPort(int.Parse(devicePort));
                        Console.WriteLine("捷信达智能门牌设备端口为:" + int.Parse(devicePort));
                    }
                    this.state = -1;
                    this.axBZQ_JXD_WIFI.getState();
                    if (this.state == 1)
                    {
                        return;
                    }
                    if (this.state == 0)
                    {
                        // roomUseState selects the commands. 0 clears the light and sets an alarm
                        // time; 1 and 2 send a light pattern, usually followed by an alarm. Any
                        // other value, including negatives, falls to the default pattern.
                        switch (roomUseState)
                        {
                            case 0:
                                this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 0, 0, 0, 0);
                                // alarmTime is the seconds from now until endWorkTime plus eight
                                // hours, truncated to int and clamped at 0. With endWorkTime 18:00
                                // (64800 s) at 20:00 (72000 s): 64800 - 72000 + 28800 = 21600.
                                // With endWorkTime 10:00 at 19:00: 36000 - 68400 + 28800 = -3600,
                                // so 0 is sent. Time of day restarts at midnight, so at 03:00 with
                                // 18:00 the value is 82800.
                                int alarmTime = (StaticConfig.endWorkTime.TotalSeconds - DateTime.Now.TimeOfDay.TotalSeconds + 8 * 3600) > 0 ? (int)(StaticConfig.endWorkTime.TotalSeconds - DateTime.Now.TimeOfDay.TotalSeconds + 8 * 3600) : 0;
                                this.axBZQ_JXD_WIFI.SetRoomAlarm(0, alarmTime, 0);

                                Console.WriteLine(DateTime.Now.ToString() + ":发送共享告警解除指令：" + "RoomNo:" + deviceNo + "-时间" + alarmTime);

                                Log4NetHelper.WriteSendInfo(DateTime.Now.ToString() + ":发送共享告警解除指令：" + "RoomNo:" + deviceNo + "-时间" + alarmTime);
                                break;
                            case 1:

                                // When is_carving_form is 1, only the (1,0,0,0,5) pattern is sent
                                // with no alarm. Otherwise (0,1,0,0,3600) is sent and
                                // SetRoomAlarm(0,0,100) follows only if it succeeded, so a failed
                                // light call is reported as failure.
                                if (StaticConfig.is_carving_form == 1)
                                {
                                    this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 1, 0, 0, 0, 5);
                                }
                                else
                                {
                                    Console.WriteLine("发送灯控指令：" + deviceNo + ",alarm:" + 60);
                                    bool isSuccess = this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 1, 0, 0, 3600);
                                    if (isSuccess)
                                    {
                                        isSuccess = this.axBZQ_JXD_WIFI.SetRoomAlarm(0, 0, 100);
                                    }
                                    Console.WriteLine("发送灯控指令" + (isSuccess ? "成功" : "失败"));
                                }

                                break;
                            case 2:
                                Console.WriteLine("发送灯控指令：" + deviceNo + ",alarm:" + 60);                              
                                // Case 2 differs from the non-carving case 1 only in the first
                                // light arguments (1,0 instead of 0,1). The alarm again depends on
                                // the light call succeeding.
                                bool isSuccess2 =this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 1, 0, 0, 0, 3600);
                                if (isSuccess2)
                                {
                                   isSuccess2 = this.axBZQ_JXD_WIFI.SetRoomAlarm(0, 0, 100);
                                }
                                Console.WriteLine("发送灯控指令"+ (isSuccess2 ? "成功":"失败"));
                                break;
                            default:
                                //绿色
                                this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 3, 0, 0, 0, 0);
                                break;
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                 // Exceptions from the task, such as FormatException from a non-numeric deviceNo,
                 // go only to the console, not to the log.
                 Console.WriteLine("跳转信息："+ex.Message);
            }
        }

        /// <summary>
        /// 异步发送捷信达单机控制器信息
        /// </summary>
        /// <param name="devicePort">设备端口</param>
        /// <param name="deviceNo">房间编号</param>
        /// <param name="jxd_ax_ole_bzq">捷信达单机控制器</param>
        /// <param name="roomUseState">房间使用状态</param>
        private async Task SendBellLightStripDevice2(string devicePort, string deviceNo, AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI jxd_ax_ole_bzq, int roomUseState)
        {
            // Unlike SendBellLightStripDevice, only states 0, 1 and 2 send anything, no alarm is
            // set, and any other roomUseState leaves the plate untouched. Exceptions reach the
            // awaiting caller.
            this.axBZQ_JXD_WIFI = jxd_ax_ole_bzq;
            this.devicePort = devicePort;
            this.deviceNo = deviceNo;
            this.roomUseState = roomUseState;
            await Task.Run(() =>
            {
                int port;
                if (!int.TryParse(devicePort, out port))   //获取IP地址
                {
                    this.axBZQ_JXD_WIFI.SetIP(devicePort);
                }
                else //否则获取串口号
                {
                    this.axBZQ_JXD_WIFI.SetComPort(int.Parse(devicePort));
                }
                this.state = -1;
                this.axBZQ_JXD_WIFI.getState();
                if (this.state == 1)
                {
                    return;
                }
                else if (this.state == 0)
                {
                    switch (roomUseState)
                    {
                        case 0:
                            this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 0, 0, 0, 0);
                            break;
                        case 1:
                            this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 3, 0, 0, 10);
                            break;
                        case 2:
                            this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 3, 0, 0, 0, 0);

                            break;
                    }
                }
            });

        }

        /// <summary>
        /// 异步下发Mac地址数据文件的方法
        /// </summary>
        /// <param name="deviceNo">客房门牌编号</param>
        /// <param name="msgContent">下发指令信息内容</param>
        public async void SendJXDMessage(string deviceNo, string msgContent)
        {
            // No control or port is passed in, so the packet goes through whatever control and
            // port the last sender or SetMainScreenOCX left in place.
            this.deviceNo = deviceNo;
            this.msgContent = msgContent;
            try
            {
                await Task.Run(() =>
              {
              this.state = -1;
                  this.axBZQ_JXD_WIFI.getState();
                  // Unlike the other senders, any state other than 1 sends the packet, including
                  // the -1 set above if it is still unchanged.
                  if (this.state == 1)
                  {
                      return;
                  }
                  else
                  {
                      // deviceNo goes to SetPacket as a string, so here it need not be numeric.
                      this.axBZQ_JXD_WIFI.SetPacket(deviceNo, msgContent);
                  }

              });
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 异步对捷信达门牌下发数据的方法
        /// </summary>
        /// <param name="deviceNo">客房业务门牌编号(这里也为业务次数)</param>
        /// <param name="msgContent">信息内容</param>
        private async Task SendDataToJXD(string deviceNo, string msgContent)
        {
            this.deviceNo = deviceNo;
            this.msgContent = msgContent;
            await Task.Run(() =>
            {
            });
        }

        /// <summary>
        /// 异步对捷信达门牌下发数据的方法
        /// </summary>
        /// <param name="deviceNo">客房业务门牌编号(这里也为业务次数)</param>
        /// <param name="type">数据类型</param>
        /// <param name="msgContent">信息内容</param>
        public async void SendDataToJXDDevice(string deviceNo, int type, string msgContent)
        {
            // Neither the port nor state is checked; the data goes straight to the stored control.
            // A non-numeric deviceNo or a control failure is written to the error log.
            this.deviceNo = deviceNo;
            this.msgContent = msgContent;
            try
            {
                await Task.Run(() =>
                {
                    this.axBZQ_JXD_WIFI.SetData(int.Parse(deviceNo), type, msgContent);
                });
            }
            catch (Exception ex)
            {
                Log4NetHelper.WriteErrorInfo("此处出现异常：" + ex.Message);
            }

        }

        /// <summary>
        /// 异步重置捷信达门牌状态
        /// </summary>
        /// <param name="deviceNo"></param>
        public async void RestBellDeviceMsg(string deviceNo)
        {
            this.deviceNo = deviceNo;
            try
            {
                // deviceNo must parse as an int. It gets the all-zero light pattern, the same
                // reset the senders use, on the stored control's current port, and failures are
                // dropped without a log.
                await Task.Run(() =>
                {
                //这里不需要进行轮训，只要门牌编号等于房间编号就可以了
                this.axBZQ_JXD_WIFI.SetRoomLight(int.Parse(deviceNo), 0, 0, 0, 0, 0);
                });
            }
            catch (Exception)
            {
            }


        }

        /// <summary>
        /// 异步下发老年人房间信息
        /// </summary>
        /// <param name="deviceNo"></param>
        /// <param name="type"></param>
        /// <param name="msgContent"></param>
        private async Task SendDataToElderlyJXD(string deviceNo, int type, string msgContent)
        {
            this.deviceNo = deviceNo;
            this.msgContent = msgContent;
            await Task.Run(() =>
            {               
         
                // This is the same call as SendDataToJXDDevice but without a catch, so a parse or
                // control exception faults the returned Task for the caller to handle.
                this.axBZQ_JXD_WIFI.SetData(int.Parse(deviceNo), type, msgContent);
              
            });
        }
    }
}
