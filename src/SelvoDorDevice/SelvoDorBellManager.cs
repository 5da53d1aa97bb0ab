/*
 * Runs a WIFI door-bell ActiveX control inside a WPF panel, listens for messages from the panels
 * and sends screen text to them. InitJXDBellDevice must run first. It creates the control, opens
 * the local port, applies the workset string and passes the control to JXDBellBusinessManager. The
 * two event handlers then hand incoming data to that manager, record panel heartbeats in
 * OnlineDevicesDic and reply to call events. The send methods build a "CallPhone_ScreenShow" line
 * for senddata, or in DB mode hand the text to SendJXDMessage. SendSoundMsg uses HasSendMsgPanelID
 * to suppress repeated titled messages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using BribeRo.Model.Common;
using BribeRo.Model.SelvoDor;
using BribeRo.StaticVariables;
using ZENRARENCommonFunction.Log;

namespace BribeRo.SelvoDorDevice
{
    /// <summary>
    /// Instance returns one object created by the static initializer. The constructor is public, so
    /// any other instance gets its own control and dictionaries.
    /// </summary>
    public class SelvoDorBellManager
    {
        /// <summary>
        /// Stays null until InitJXDBellDevice is called with a WrapPanel. SendTextMsg and
        /// SendSoundMsg return false while it is null.
        /// </summary>
        private AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI axOCX = null;
        /// <summary>
        /// Receives the control once through SetMainScreenOCX, and again as an argument on most
        /// calls.
        /// </summary>
        private JXDBellBusinessManager jxdBellBusinessMng = null;
        /// <summary>
        /// Maps a panel number to the local time of its last heartbeat. It is also passed by ref to
        /// JXDBellCommand, which can change it.
        /// </summary>
        public Dictionary<string, DateTime> OnlineDevicesDic = null;
        /// <summary>
        /// Maps each title key seen by SendSoundMsg to the time it was added. Entries older than
        /// six hours are dropped only when a new title is added.
        /// </summary>
        private  Dictionary<string, DateTime> HasSendMsgPanelID = null;
        #region 单实例相关
        /// <summary>
        /// 单例实例
        /// </summary>
        private static SelvoDorBellManager _instance = new SelvoDorBellManager();

        /// <summary>
        /// 单实例
        /// </summary>
        public static SelvoDorBellManager Instance
        {
            get
            {
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public SelvoDorBellManager()
        {

            // The control is not created here, so sending fails until InitJXDBellDevice has run.
            jxdBellBusinessMng = new JXDBellBusinessManager();
            OnlineDevicesDic = new Dictionary<string, DateTime>();
            HasSendMsgPanelID = new Dictionary<string, DateTime>();
        }

        public void InitJXDBellDevice(object pContent, int nPort = 6000)
        {
            try
            {
                WrapPanel panelContent = pContent as WrapPanel;

                string strAttribute = "";

                //注册信令引擎
                if (PublicVariables.SelectBellType == false)
                {
                    strAttribute = strAttribute + "ActiveX={A3B68E9B-A201-4D6E-9D5E-7C904AD10A5A};";
                }

                if (PublicVariables.SelectServerItem == false)
                {
                    strAttribute = strAttribute + "ActiveX={5551951D-4EB8-4254-A8EA-F0D21913ACEF};";
                }

                // The control is created only when a WrapPanel is passed in. With any other value,
                // axOCX stays null, the next line throws, and the catch reports the failed start
                // through the start status handler.
                if (panelContent != null)
                {
                    WindowsFormsHost host = new WindowsFormsHost();
                    // WindowsFormsHost lets the WPF panel show this Windows Forms control.
                    // BeginInit and EndInit bracket the host attach and the event wiring.
                    axOCX = new AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI();

                    ((System.ComponentModel.ISupportInitialize)(this.axOCX)).BeginInit();

                    host.Child = axOCX;

                    panelContent.Children.Add(host);

                    //注册事件
                    axOCX.dataarrival += new AxBZQ_JXD_WIFILib._DBZQ_JXD_WIFIEvents_dataarrivalEventHandler(OnDataArrivalLs);
                    axOCX.errormessage += new AxBZQ_JXD_WIFILib._DBZQ_JXD_WIFIEvents_errormessageEventHandler(OnErrorMsgEvent);
                    ((System.ComponentModel.ISupportInitialize)(this.axOCX)).EndInit();
                }

                // The local port is set before the port is opened, and the same value goes into
                // the workset string below.
                axOCX.localport = nPort;

                //开启监听
                axOCX.portopen = true;

                //设置属性
                if (PublicVariables.HasGuestHandCard)
                    strAttribute = strAttribute + "host=0.0.0.0;port=" + nPort + ";" + "type=2";
                else
                    strAttribute = strAttribute + "host=0.0.0.0;port=" + nPort + ";" + "type=1";

                // The attributes are applied only after the port is open.
                axOCX.workset = strAttribute;

                // Only from here on does the business manager hold the control.
                jxdBellBusinessMng.SetMainScreenOCX(axOCX);
            }
            catch
            {
                // Any exception in the setup reports false to the start status handler. This
                // method never reports true.
                if (ZENRARENBellDeviceManager.deviceStartStatusDelegate != null)
                    ZENRARENBellDeviceManager.deviceStartStatusDelegate(false);
            }
           
        }

        #region 接收梯口机消息
        /// <summary>
        /// Handles errormessage notices, which carry connection notices, data, heartbeats and call
        /// events. Every exception is swallowed, so one bad message cannot stop later events.
        /// </summary>
        void OnErrorMsgEvent(object sender, AxBZQ_JXD_WIFILib._DBZQ_JXD_WIFIEvents_errormessageEvent e)
        {
            try
            {
                string tcpEvent = "";
                if (e != null)
                {
                    // NUL characters are removed only for the connection check and the log. The
                    // checks further down test the raw e.strMsg.
                    tcpEvent = e.strMsg.Replace("\0", "");
                }

                //远程连接
                if (tcpEvent.Contains("has connect to me"))
                {
                    // A "has connect to me" notice reports false and ends handling of that
                    // message.
                    if (ZENRARENBellDeviceManager.deviceStartStatusDelegate != null)
                        ZENRARENBellDeviceManager.deviceStartStatusDelegate(false);
                    return;
                }
                else
                {
                    //推送事件消息
                    LogHelper.WriteInfoLog(this.GetType(), "远程函数：" + tcpEvent + "收到的数据：" + e.nLen.ToString() + "\0");

                }

                string panelNumber = "";

                //订阅模式获取
                if (e.strMsg.Contains("[=Data="))
                {
                    try
                    {
                        string newDataStr = "";
                        LogHelper.WriteInfoLog(this.GetType(), "远程函数：" + tcpEvent + "收到的数据：" + e.nLen.ToString() + "\0");
                        // Wrapped in its own try, so a failure here still lets the heartbeat and
                        // event checks below run on the same message.
                        jxdBellBusinessMng.JXDBellCommand(e.strMsg, axOCX, ref OnlineDevicesDic, out newDataStr);
                    }
                    catch { }
                }

                //心跳数据
                if (e.strMsg.Contains("CallPhone_TCP_Send("))
                {
                    // Empty parts are dropped by the split. For example, parts "X", "0101", "Y",
                    // "Z" stamp panel "0101" with the current time, whether or not it was seen
                    // before.
                    string[] lsData = e.strMsg.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    // Only a heartbeat of four fields is stamped.
                    if (lsData != null && lsData.Length == 4)
                    {
                        panelNumber = lsData[1];
                        if (!OnlineDevicesDic.ContainsKey(panelNumber))
                        {
                            OnlineDevicesDic.Add(panelNumber, DateTime.Now);
                        }
                        else
                            OnlineDevicesDic[panelNumber] = DateTime.Now;
                    }
                }
                else if (e.strMsg.Contains("EventClassNumber:") && e.strMsg.Contains("EventType:"))
                {
                    // Only reached when the heartbeat marker is absent, because the two branches
                    // are exclusive.
                    string panelIP = "";
                    string[] lsData = e.strMsg.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    // A message with fewer than three ';' parts is ignored. If a key appears more
                    // than once, the last part with that key wins.
                    if (lsData != null && lsData.Length >= 3)
                    {
                        foreach (string strData in lsData)
                        {
                            if (strData.Contains("CallPhone_SelfCode:"))
                            {
                                panelNumber = strData.Replace("CallPhone_SelfCode:", "");
                            }
                            else if (strData.Contains("CallPhone_IP:"))
                            {
                                panelIP = strData.Replace("CallPhone_IP:", "");
                            }
                        }

                        if (!string.IsNullOrEmpty(panelNumber))
                        {
                            if (!string.IsNullOrEmpty(panelIP))
                            {
                                // A reply is sent only when both the self code and the IP were
                                // found.
                                jxdBellBusinessMng.SendMainScreenMsgToBellDevice(panelIP, panelNumber, axOCX, "", "", "", true);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Passes every dataarrival message to JXDBellCommand, but logs only those that contain
        /// "[=Data=". The out string is discarded, and exceptions are swallowed.
        /// </summary>
        void OnDataArrivalLs(object sender, AxBZQ_JXD_WIFILib._DBZQ_JXD_WIFIEvents_dataarrivalEvent e)
        {
            try
            {
                string newDataStr = "";
                //订阅模式获取
                if (e.strMsg.Contains("[=Data="))
                {
                    LogHelper.WriteInfoLog(this.GetType(), "远程函数：" + e.strMsg + "收到的数据：" + e.nLen.ToString() + "\0");
                }
                jxdBellBusinessMng.JXDBellCommand(e.strMsg, axOCX, ref OnlineDevicesDic, out newDataStr);
            }
            catch { }
        }
        #endregion

        #region 向梯口机发送消息
        /// <summary>
        /// 下发通行人员
        /// </summary>
        /// <param name="equs"></param>
        /// <returns></returns>
        public int UpdateInfoToJXDBellDevice(Equs equs)
        {
            // Always returns 0, whatever Start does. An exception from Start reaches the caller.
            int nRes = 0;
            jxdBellBusinessMng.Start(equs, axOCX);
            return nRes;
        }

        /// <summary>
        /// 发送文字
        /// </summary>
        /// <param name="strTextContent"></param>
        /// <param name="dstIPAddress"></param>
        /// <param name="nDeviceID"></param>
        /// <param name="nPort"></param>
        /// <param name="hasTitleContent"></param>
        /// <returns></returns>
        public bool SendTextMsg(string dstIPAddress, int nDeviceID, int nPort, string strTextContent, bool hasTitleContent = true)
        {
            // Checks run in a fixed order: a null control, the "<No_Audio_Text>" marker, "close"
            // (any substring match), an exact "<TITLE>", and then screen text. A null text ends in
            // the catch and returns false.
            int len;
            bool res = false;
            try
            {
                string tempStr = "";
                string textLableStr = "";

                // With hasTitleContent true, text other than "<NO_AUDIO>" gets the
                // "<No_Audio_Text>" prefix. For example, "Hello" becomes "<No_Audio_Text>Hello".
                if (!hasTitleContent || strTextContent.Equals("<NO_AUDIO>"))
                {
                    textLableStr = strTextContent;
                }
                else
                {
                    textLableStr = "<No_Audio_Text>" + strTextContent;
                }

                if (axOCX == null)
                    return false;

                // Only the bare marker is forwarded, not the rest of the text. The result of the
                // send is ignored, and true is returned.
                if (strTextContent.Contains("<No_Audio_Text>"))
                {
                    if (PublicVariables.SendMsgDBMode)
                    {
                        jxdBellBusinessMng.SendJXDMessage(dstIPAddress, "<No_Audio_Text>");
                    }
                    else
                    {
                        SendSoundMsg(dstIPAddress, nDeviceID, nPort, "<No_Audio_Text>");
                    }
                    return true;
                }

                if (strTextContent.Contains("close"))
                {
                    if (PublicVariables.SendMsgDBMode)
                    {
                        jxdBellBusinessMng.SendJXDMessage(dstIPAddress, "close");
                    }
                    else
                    {
                        SendSoundMsg(dstIPAddress, nDeviceID, nPort, "close");
                    }
                    return true;
                }

                // An exact match sends the main-screen message and returns true.
                if (strTextContent == "<TITLE>")
                {
                    jxdBellBusinessMng.SendMainScreenMsgToBellDevice(nPort.ToString(), dstIPAddress, axOCX, "", "", "", true);
                    return true;
                }

                // "<NO_AUDIO>", and in direct mode every other text, is sent as screen text.
                if (strTextContent.Equals("<NO_AUDIO>") || !PublicVariables.SendMsgDBMode)
                {
                    tempStr = "CallPhone_ScreenShow=-" + nPort + "-Device_PhoneCode=" + nDeviceID + ";ISWINDOWTEXT:" + textLableStr;
                    // The length is counted in Encoding.Default bytes, not characters, so
                    // multibyte text counts for more. For example, device 3 on port 6000 with
                    // "Hello" sends
                    // "CallPhone_ScreenShow=-6000-Device_PhoneCode=3;ISWINDOWTEXT:<No_Audio_Text>Hello".
                    len = Encoding.Default.GetByteCount(tempStr);
                    if (axOCX.senddata(tempStr, len) == 1)
                    {
                        res = true;
                    }
                    // Returns true only when senddata returns 1.
                    return res;
                }

                // In DB mode the remaining text is handed on, and the method reports true.
                if (PublicVariables.SendMsgDBMode)
                {
                    jxdBellBusinessMng.SendJXDMessage(dstIPAddress, textLableStr);
                    res = true;
                }
            }
            catch
            {
            }

            // False when an exception was caught or nothing matched.
            return res;
        }

        /// <summary>
        /// 发送语音
        /// </summary>
        /// <param name="strSoundTextContent"></param>
        /// <returns></returns>
        public bool SendSoundMsg(string dstIPAddress, int nDeviceID, int nPort, string strSoundTextContent)
        {
            // Branches are tried in order, and only the first match runs: the exact
            // "<No_Audio_Text>", then "<TITLE>", "<TITLENEW>", "close", and finally conversion
            // through SoundDictionaryHelper.
            if (axOCX == null)
                return false;

            int len;
            bool res = false;

            try
            {
                if (strSoundTextContent == "<No_Audio_Text>")
                {
                    try
                    {
                        string tempStr = "<No_Audio_Text>";

                        if (PublicVariables.SendMsgDBMode)
                        {
                            jxdBellBusinessMng.SendJXDMessage(dstIPAddress, "<No_Audio_Text>");
                        }
                        else
                        {
                            tempStr = "CallPhone_ScreenShow=-" + nPort + "-Device_PhoneCode=" + nDeviceID + ";ISWINDOWTEXT:" + tempStr;

                            len = Encoding.Default.GetByteCount(tempStr);

                            if (axOCX.senddata(tempStr, len) == 1)
                            {
                                res = true;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else if (strSoundTextContent.Contains("<TITLE>"))
                {
                    try
                    {
                        // The key is everything from "<TITLE>" onward plus "</TITLE>". For
                        // example, "Welcome<NO_AUDIO><TITLE>5" gives "<TITLE>5</TITLE>", and the
                        // message is cut to "Welcome<NO_AUDIO>".
                        string title = strSoundTextContent.Substring(strSoundTextContent.IndexOf("<TITLE>")) + "</TITLE>";

                        //屏幕显示方式

                        if (this.HasSendMsgPanelID.ContainsKey(title))
                        {
                            // A key already recorded returns false and sends nothing, even after
                            // six hours, until pruning removes it.
                            return false;
                        }
                        else
                        {
                            HasSendMsgPanelID.Add(title, DateTime.Now);
                            // Pruning runs right after the insert, so the new key is never older
                            // than six hours and always survives.
                            RemoveExpireSendMsgPanel();
                            strSoundTextContent = strSoundTextContent.Substring(0, strSoundTextContent.IndexOf("<TITLE>"));
                        }
                    }
                    catch { }


                    try
                    {

                        // Needs "<NO_AUDIO>" before the title. If it is missing, Substring(0, -1)
                        // throws and false is returned, though the title stays recorded. Here
                        // "Welcome" becomes "<NO_AUDIO>Welcome".
                        string textStr = strSoundTextContent.Substring(0, strSoundTextContent.IndexOf("<NO_AUDIO>"));
                        textStr = textStr.Replace("<TITLE>", "");
                        textStr = "<NO_AUDIO>" + textStr;

                        if (PublicVariables.SendMsgDBMode)
                        {
                            jxdBellBusinessMng.SendJXDMessage(dstIPAddress, textStr);
                            res = true;
                            return res;
                        }
                        else
                        {
                            string tempStr = "CallPhone_ScreenShow=-" + nPort + "-Device_PhoneCode=" + nDeviceID + ";ISWINDOWTEXT:" + textStr;
                            len = Encoding.Default.GetByteCount(tempStr);

                            if (axOCX.senddata(tempStr, len) == 1)
                            {
                                res = true;
                            }
                        }
                    }
                    catch { }
                }
                else if (strSoundTextContent.Contains("<TITLENEW>"))
                {
                    try
                    {
                        // Same duplicate rule as the "<TITLE>" branch, with the key ending in
                        // "</TITLENEW>".
                        string title = strSoundTextContent.Substring(strSoundTextContent.IndexOf("<TITLENEW>")) + "</TITLENEW>";

                        //屏幕显示方式
                        if (this.HasSendMsgPanelID.ContainsKey(title))
                        {
                            return false;
                        }
                        else
                        {
                            HasSendMsgPanelID.Add(title, DateTime.Now);
                            RemoveExpireSendMsgPanel();
                            strSoundTextContent = strSoundTextContent.Substring(0, strSoundTextContent.IndexOf("<TITLENEW>"));
                        }
                    }
                    catch { }

                    try
                    {
                        string textStr = strSoundTextContent.Substring(0, strSoundTextContent.IndexOf("<NO_AUDIO>"));
                        textStr = textStr.Replace("<TITLE>", "");

                        string titleStr = "<No_Audio_Text>";
                        // For example, "Hi<NO_AUDIO><TITLENEW>7" sends
                        // "<TITLE><No_Audio_Text></TITLE>Hi". In DB mode the branch falls through
                        // to return true.
                        string tempStr0 = "<TITLE>" + titleStr + "</TITLE>" + textStr;

                        if (PublicVariables.SendMsgDBMode)
                        {
                            jxdBellBusinessMng.SendJXDMessage(dstIPAddress, tempStr0);
                            res = true;
                        }
                        else
                        {
                            string tempStr = "CallPhone_ScreenShow=-" + nPort + "-Device_PhoneCode=" + nDeviceID + ";ISWINDOWTEXT:" + tempStr0;

                            len = Encoding.Default.GetByteCount(tempStr);
                            if (axOCX.senddata(tempStr, len) == 1)
                            {
                                res = true;
                            }
                        }
                    }
                    catch { }
                }
                else if (strSoundTextContent.Contains("close"))
                {
                    // Built in both modes, but used only when sending directly.
                    string textContent = "CallPhone_ScreenShow=-" + nPort + "-Device_PhoneCode=" + nDeviceID + ";ISWINDOWTEXT:" + "close";
                    if (PublicVariables.SendMsgDBMode)
                    {
                        jxdBellBusinessMng.SendJXDMessage(dstIPAddress, "close");
                        res = true;
                    }
                    else
                    {
                        int len1 = Encoding.Default.GetByteCount(textContent);
                        if (axOCX.senddata(textContent, len1) == 1)
                        {
                            res = true;
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Any other text is converted by GetSoundChar and prefixed with
                        // "<No_Audio_Text>" before sending.
                        string tempStr0 = "<No_Audio_Text>" + SoundDictionaryHelper.GetSoundChar(strSoundTextContent);


                        //推送方式
                        if (PublicVariables.SendMsgDBMode)
                        {
                            jxdBellBusinessMng.SendJXDMessage(dstIPAddress, tempStr0);
                            res = true;
                            return res;
                        }

                        string tempStr = "CallPhone_ScreenShow=-" + nPort + "-Device_PhoneCode=" + nDeviceID + ";ISWINDOWTEXT:" + tempStr0;


                        len = Encoding.Default.GetByteCount(tempStr);
                        if (axOCX.senddata(tempStr, len) == 1)
                        {
                            res = true;
                        }
                    }
                    catch { }
                }
            }
            catch { }
            // False when the control reported failure, a step threw, or a duplicate title was
            // skipped.
            return res;
        }

        /// <summary>
        /// 清除过期的推送消息，以免一直受限条件的制约
        /// </summary>
        private void RemoveExpireSendMsgPanel()
        {
            try
            {
                // Keys are gathered first and removed afterwards, because removing entries while
                // enumerating a Dictionary throws.
                List<string> lsDeleteKey = new List<string>();
                foreach (KeyValuePair<string, DateTime> kvp in HasSendMsgPanelID)
                {
                    // An entry expires once it is more than six hours old.
                    if (kvp.Value.AddHours(6) < DateTime.Now)
                    {
                        lsDeleteKey.Add(kvp.Key);
                    }
                }

                foreach (string key in lsDeleteKey)
                {
                    if (HasSendMsgPanelID.ContainsKey(key))
                        HasSendMsgPanelID.Remove(key);
                }
            }
            catch { }
        }

        /// <summary>
        /// 字符转换
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private string ReturnChar(int i)
        {
            // Casts to a UTF-16 code unit. For example, 65 gives "A".
            return ((char)i).ToString();
        }

        /// <summary>
        /// 同步基站信息到设备
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public int UpdateInfoBaseStation(string data)
        {
            // Prefixes "ISREMIND:" and counts the length in Encoding.Default bytes. Returns
            // whatever updatedata returns for command 7.
            string tempStr = "ISREMIND:" + data;
            int len = Encoding.Default.GetByteCount(tempStr);
            return axOCX.updatedata(7, tempStr, len);
        }
        #endregion
    }

}
