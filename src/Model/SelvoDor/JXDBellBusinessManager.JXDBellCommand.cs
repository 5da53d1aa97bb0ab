/*
 * Handles one text command from a bell device. It splits the command on '-' into a reply head, the
 * device ID and a payload, stamps the device's last-seen time in device_dic, and cuts the payload
 * into rows on "<LF>" and fields on ';'. Each row's first field picks a switch case, which fills a
 * request object, calls a handler delegate on ZENRARENBellDeviceManager or a wrapper in
 * EnumHelper, and turns the integer result (0 is success) into a text reply and a sound reply. For
 * each device, dicBellMsg keeps the last command and its reply, so a repeated command whose row
 * starts with "S" gets the stored reply without calling a handler again. The reply is sent once,
 * through SendMsgToBellDevice after the last row, while an exception sends an error reply through
 * acceptData and JXDSendRestMSG instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BribeRo.DelegateModel;
using BribeRo.Helpers;
using BribeRo.StaticVariables;

namespace BribeRo.Model.SelvoDor
{
    public partial class JXDBellBusinessManager
    {
        /// <summary>
        /// 处理响铃器发来的命令
        /// </summary>
        /// <param name="command">接收到的命令</param>
        /// <param name="jxd_ax_ole_bzq">JXDComponentsStaticModel中的控件实例</param>
        /// <param name="device_dic">接收响铃器命信息的字典</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void JXDBellCommand(string command,AxBZQ_JXD_WIFILib.AxBZQ_JXD_WIFI jxd_ax_ole_bzq, ref Dictionary<string, DateTime> device_dic, out string msgStr)
        {
            // Both are declared before the try so that the catch block can put them into the error
            // reply. If the exception comes before they are read from the command, the error reply
            // carries them as empty strings.
            string replyCode = string.Empty, deviceID = string.Empty;//回复格式：“命令头-命令标识(4位)-响铃器ID(8位HEX,即DWORD,小端)”
            // As an out parameter, msgStr must be set before any return. It is not sent to the
            // device; it collects notes for the caller. A malformed command writes one note, and
            // each unsupported request id appends another, so a multi-row command can add several.
            msgStr = string.Empty;

            // It receives the device ID just below, so every request object's strDeviceIPAddress
            // and the unsupported-command note carry the device ID rather than a network address.
            string deviceIPAddress = string.Empty;
            // The debug log has its own try with an empty catch, so a failing log write never
            // stops the command from being handled.
            try
            {
                // 接收响铃器发来的命令
                _common.WriteLog(Common.LogLevel.DEBUG, "响铃器发来的命令：" + command);
            }
            catch
            {
            }

            replyCode = string.Empty;
            msgStr = "";

            // Anything thrown from here on ends in the catch at the end, which sends the error
            // reply instead of the normal one. That includes index errors in the goods parsing and
            // exceptions from handler delegates.
            try
            {
                //将命令行根据"-"分部
                string[] param = command.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                // At least four pieces are needed: reply head, device ID, command head and value.
                // Empty pieces are dropped, so "A--B-C" yields only three and is rejected. In that
                // case the method returns with only msgStr set, and nothing is sent back to the
                // device.
                if (param == null || param.Length < 4)
                {
                    msgStr += "接收到错误的响铃器命令:" + command + "    无法处理";
                    return;
                }

                //第一个参数为头文件
                replyCode = param[0];

                //第二个参数为响铃器ID
                deviceID = param[1];
                deviceIPAddress = deviceID;
                // device_dic is shared with the caller through ref and maps each key to the time
                // data was last received. A device's first command adds its entry, and every later
                // command overwrites the time with now. Case "63" writes into the same dictionary
                // under another key.
                if (!device_dic.ContainsKey(deviceID))
                {
                    device_dic.Add(deviceID, DateTime.Now);
                }
                else
                {
                    device_dic[deviceID] = DateTime.Now;//对已经安装的设备，记录接收到该设备发送的数据时间
                }

                //第三个参数为命令的头
                string commandHead = param[2];

                //第四个参数为命令具体属性
                string commondValue = "";
                // The length check above already guarantees four or more pieces, so this loop
                // always runs.
                if (param.Length >= 4)
                {
                    for (int i = 3; i < param.Length; i++)
                    {
                        // Pieces from index 3 on are joined without the dash, because the split on
                        // '-' also cut any dash inside the payload. For example, "H-01-M-18;S=1-2"
                        // gives the pieces H, 01, M, "18;S=1" and "2", and commondValue becomes
                        // "18;S=12".
                        commondValue += param[i];
                    }
                }

                // The dispatch cases "15", "21", "27" and "35" fill this through their out
                // parameter, and "16", "40", "53", "11", "67", "76" and "77" set it directly. Its
                // final value goes to the device as the last argument of SendMsgToBellDevice.
                bool messageConfirm = false;//响铃器是否需要确认
                string textMessage = string.Empty;//文本消息
                string soundMessage = string.Empty;//声音消息
                // In this method the flag is set true by a cache hit, to skip the switch, and by
                // most handled cases after they run. It is declared outside the row loop and is
                // only ever set to true. Once any row sets it, every later row of the same command
                // skips the switch and keeps the text and sound already built.
                bool rootBool = false;//是否是根请求，不用传回响铃
                String bellMsg = string.Empty;
                // number counts processed rows, so the reply is sent only when it reaches the row
                // count, that is, after the last row.
                int number = 0;//第几次请求

                // Rows are split on the literal text "<LF>", not on a line-feed character. Empty
                // rows, such as the one after a trailing "<LF>", are dropped.
                string[] commandHostArray = commondValue.Split(new string[] { "<LF>" }, StringSplitOptions.RemoveEmptyEntries);//获取主机行（分号分割的连续字符串，指令不限制是否连续），每一行的按照分号分割
                string kerenCardId = string.Empty;//客人卡ID
                string jishiCardID = string.Empty;//技师卡ID
                string bzCardID = string.Empty;//楼层长卡ID
                string modelNo = string.Empty;//钟种

                // This split ignores row boundaries, so the last field of one row and the first
                // field of the next stay joined around "<LF>". For example, "18;K=1<LF>S;X" gives
                // "18", "K=1<LF>S" and "X". ParseKeys reads the card IDs, modelNo and bellMsg once
                // from this whole-command list, and every row then shares those values.
                string[] commandArray = commondValue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                ParseKeys(commandArray, out kerenCardId,out jishiCardID,out bzCardID,out modelNo, out bellMsg);
                // The split never returns null. The array is empty when the payload holds only
                // semicolons; the device then gets an empty text and sound reply, and no handler
                // runs.
                if (commandArray == null || commandArray.Length == 0)
                {
                    //回复
                    SendMsgToBellDevice(replyCode, deviceID, jxd_ax_ole_bzq, textMessage, soundMessage, "");
                    return;
                }
                else
                {
                    #region 回复
                    //如果是温泉小房版本的响铃软件
                    bool isSpring = false;
                    // The fold runs only when the version setting is V2, the raw command contains
                    // "M-09" anywhere in its text, and there are at least two rows. It merges all
                    // rows into one leading row, so the switch below handles the command as one
                    // request.
                    if (PublicVariables.BellVsrsion == (int)EnumVersion.V2 && command.Contains("M-09") && commandHostArray.Length > 1)
                    {
                        // Collects the fields after index 3 of the first row only, each followed
                        // by "<LF>". Those fields from later rows are dropped.
                        StringBuilder chapterStr = new StringBuilder();
                        // Collects the merged fields: the first row's request id, then fields 1 to
                        // 3 of every row, with at most one "SIDs=" entry for the whole command.
                        List<string> commandCharacterArray = new List<string>();
                        int hostindex = 0;
                        // Each row is split on ';' again here, and the fold works on positions
                        // inside each row, so index 0 is always that row's own first field.
                        foreach (var item in commandHostArray)
                        {
                            var subitem = item.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                            for (int index = 0; index < subitem.Length; index++)
                            {
                                //获取需要浏览的文本
                                if (index > 3)
                                {
                                    // Only the first row (hostindex 0) contributes display text.
                                    // The continue skips the request-id and field checks below for
                                    // every field past index 3, in any row.
                                    if (hostindex == 0)
                                    {
                                        chapterStr.Append(subitem[index] + "<LF>");
                                    }
                                    continue;
                                }

                                //添加所有命令文本的请求标识
                                if (index == 0 && hostindex == 0)
                                {
                                    // Later rows' first fields are request ids too but are not
                                    // copied, so only the first row's id leads the merged row.
                                    commandCharacterArray.Add(subitem[index]);
                                }
                                else if (index > 0)//添加其他有效数据
                                {
                                    // The test is Contains, not StartsWith, so any field holding
                                    // "SIDs=" anywhere takes this path, and that field itself is
                                    // never copied.
                                    if (subitem[index].Contains("SIDs="))//该行为会员编号，需要统计出有多少会员编号并求和
                                    {
                                        //若字典中没有会员编号的添加
                                        if (commandCharacterArray.Where(p => p.StartsWith("SIDs=")).FirstOrDefault() == null)
                                        {
                                            // The number written is the row count plus one, not a
                                            // sum of field values: with three rows the merged
                                            // field is "SIDs=4". The FirstOrDefault check means
                                            // only the first matching field adds an entry.
                                            commandCharacterArray.Add("SIDs=" + (commandHostArray.Count() + 1).ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Fields 1 to 3 of every row are kept in row order, so a
                                        // key present in several rows appears several times in the
                                        // merged row.
                                        commandCharacterArray.Add(subitem[index]);
                                    }
                                }
                            }
                            // hostindex tells the loop which row it is in, because only the first
                            // row contributes its request id and its display text.
                            hostindex++;
                        }
                        StringBuilder commandStr = new StringBuilder();
                        foreach (var item in commandCharacterArray)
                        {
                            commandStr.Append(item + ";");
                        }
                        // The "<LF>" is appended even when chapterStr is empty; the split that
                        // follows then drops the resulting empty row.
                        commandStr.Append("<LF>" + chapterStr.ToString());
                        // The collected fields are joined with ';' into one row, which starts with
                        // the first line's request identifier, and split again, so the display-text
                        // rows come after it.
                        commandHostArray = commandStr.ToString().Split(new string[] { "<LF>" }, StringSplitOptions.RemoveEmptyEntries);
                        // isSpring makes case "08" read goods with the fixed-position layout, even
                        // when the version setting is not 0.
                        isSpring = true;
                    }
                    // The array can still be empty when the payload holds only "<LF>" markers. A
                    // payload of "<LF>" gives a one-element commandArray but no rows, so this
                    // branch replies with empty text and sound.
                    if (commandHostArray == null || commandHostArray.Count() == 0)
                    {
                        //回复
                        SendMsgToBellDevice(replyCode, deviceID, jxd_ax_ole_bzq, textMessage, soundMessage, "");
                        return;
                    }
                    else
                    {
                        // number restarts at zero so it can be compared with the row count after
                        // each row.
                        number = 0;
                        foreach (var item in commandHostArray)
                        {
                            number++;
                            // Empty fields are dropped, so positions shift: in "18;;K=1" the field
                            // "K=1" sits at index 1. This matters for case "08", which reads goods
                            // by position.
                            var subitem = item.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                            // modelNo is replaced for each row by the value GetKeyValue finds in
                            // that row. Cases "50", "51", "15", "21", "27", "35", "53" and "63"
                            // therefore use the current row's value, not the one ParseKeys found.
                            modelNo = GetKeyValue(subitem, KeyType.TechnicianKey);//获取钟种

                            #region 响铃命令判断
                            #region 获取命令
                            // A row made only of semicolons yields no fields and skips all
                            // handling. It still counts in number, so if it is the last row it
                            // triggers the reply with whatever text the earlier rows left.
                            if (subitem.Length > 0)
                            {
                                //数组第一个值位命令
                                int rowReplayResult = 0;//主机回复结果
                                // The request id is compared as an exact, case-sensitive string,
                                // so "8" does not match case "08".
                                string requestId = subitem[0];
                                // Only a cache replay changes this from false. The value is stored
                                // back into dicBellMsg with each row's reply.
                                bool UpdateMainScreenStatus = false;
                                #region   是否存在上一个相同命令
                                // The cache answers repeated sends. If this device's stored entry
                                // has the same raw command and the row's first field is "S", the
                                // stored text, sound and screen flag are reused and the switch is
                                // skipped. Any other row for the device drops the stored entry,
                                // which is written again after the switch.
                                if (dicBellMsg.ContainsKey(deviceID))
                                {
                                    // Errors while reading or removing the entry are swallowed.
                                    // The row then continues with whatever state was set before
                                    // the error, normally still reaching the switch.
                                    try
                                    {
                                        #region 获取上一次响铃器命令
                                        // Only "S" rows can replay; rows with any other id always
                                        // run their handler again.
                                        if (requestId.Equals("S"))//每一次命令都需要保留本次的命令
                                        {
                                            BellResultMsg model = dicBellMsg[deviceID];
                                            // Equals compares the complete raw command, reply head
                                            // and device ID included, so any changed character
                                            // misses the cache.
                                            if (model != null && command.Equals(model.BellMessage))
                                            {
                                                textMessage = model.ReslutTextMessage;
                                                soundMessage = model.ReslutSoundMessage;
                                                UpdateMainScreenStatus = model.UpdateMainScreen;
                                                rootBool = true;
                                            }
                                            else
                                            {
                                                // A different command from the same device discards
                                                // the old reply, so it cannot be replayed later.
                                                dicBellMsg.Remove(deviceID);
                                            }
                                        }
                                        else
                                        {
                                            dicBellMsg.Remove(deviceID);
                                        }


                                        #endregion
                                    }
                                    catch
                                    {

                                    }
                                }
                                #endregion
                                // When rootBool is already true, whether from the cache or from an
                                // earlier row of this command, no handler runs and the existing
                                // text and sound are kept.
                                if (!rootBool)
                                {
                                    // Every case that calls a handler reports through
                                    // rowReplayResult, where 0 means success and any other value
                                    // means failure. Cases that set no text leave the previous
                                    // text, which becomes the default received message if it is
                                    // still empty.
                                    switch (requestId)
                                    {
                                        case "18":
                                            #region 开门命令18[代表请求的命令];S(SerialNumber)[流水号];K(BzCardID)[卡号]

                                            // The request carries the device ID in both device
                                            // fields, plus the bzCardID from ParseKeys; no guest
                                            // or technician card is set.
                                            BellDeviceOpenRoomResult openRoomResult = new BellDeviceOpenRoomResult();                                            
                                            openRoomResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            openRoomResult.bellDeviceInfo.strDeviceID = deviceID;
                                            openRoomResult.strBzCardID = bzCardID;

                                            string openRoomRes = "";
                                            bool isBzCard = false;
                                            // A result of 0 is success. isBzCard only chooses which
                                            // auth string follows the result text. Failure appends
                                            // the save-failure tip and is logged at error level.
                                            rowReplayResult = ZENRARENBellDeviceManager.bellFunctionDelegate.Invoke(openRoomResult, out isBzCard, out openRoomRes);

                                            // Case "18" sets neither soundMessage nor rootBool.
                                            // The sound stays as it was (empty for a single-row
                                            // command), and later rows of the command still reach
                                            // the switch.
                                            if (rowReplayResult == 0)
                                            {
                                                if (isBzCard)
                                                {
                                                    textMessage = openRoomRes + Common.msgRecevicedBellDataSummaryAuth + m_sBellAuthDataStr;
                                                }
                                                else
                                                {
                                                    textMessage = openRoomRes + Common.msgRecevicedBellDataSummaryAuth + m_sJsBellAuthDataStr;
                                                }
                                            }
                                            else
                                            {
                                                textMessage = openRoomRes + Common.msgRecevicedBellDataSummaryAuth + TipsMessage.DataSaveFailureMsg;
                                                _common.WriteLog(Common.LogLevel.ERROR, "开门失败，返回信息：" + openRoomRes);
                                            }
                                            break;
                                        #endregion
                                        case "06":
                                            #region  开房
                                            // Opening a room calls delegateBellDeviceOpenRoom
                                            // directly with bzCardID and kerenCardId; case "67"
                                            // calls the same delegate through EnumHelper.OpenDoor.
                                            BellDeviceOpenRoomResult room = new BellDeviceOpenRoomResult();
                                            room.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            room.bellDeviceInfo.strDeviceID = deviceID;
                                            room.strBedNumber = "";
                                            room.strBzCardID = bzCardID;
                                            room.strKeRenCardID = kerenCardId;
                                            string openBedResultDescription = "";

                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceOpenRoom.Invoke(room, out openBedResultDescription);
                                            // On success both replies are the literal "0". On
                                            // failure the text carries the handler's description
                                            // and the sound is the literal "3".
                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = "0";
                                                soundMessage = "0";
                                            }
                                            else
                                            {
                                                textMessage = "开房失败:" + openBedResultDescription;
                                                soundMessage = "3";
                                            }
                                            rootBool = true;
                                            break;
                                        #endregion
                                        case "02":
                                            #region   退房 
                                            // Both strBuZhangNumber and strJiShiNumber receive
                                            // bzCardID; the room and bed numbers are left empty.
                                            ReturnRoomResult returnRoomResult = new ReturnRoomResult();
                                            returnRoomResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            returnRoomResult.bellDeviceInfo.strDeviceID = deviceID;
                                            returnRoomResult.strBedNumber = "";
                                            returnRoomResult.strBuZhangNumber = bzCardID;
                                            returnRoomResult.strKeRenCardID = kerenCardId;
                                            returnRoomResult.strRoomNumber = "";
                                            returnRoomResult.strJiShiNumber = bzCardID;
 
                                            string returnRoomResultDescription = "";

                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellBackRoom.Invoke(returnRoomResult, out returnRoomResultDescription);

                                            // Only the success text passes through
                                            // GetReplaceMessage; the sound keeps the raw
                                            // CommandCids message.
                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.HasRecivedBuZhangSummaryMsg;
                                                soundMessage = CommandCids.HasRecivedBuZhangSummaryMsg;
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.OperationFailedMsg;
                                                soundMessage = CommandCids.OperationFailedMsg;
                                            }

                                            rootBool = true;
                                            break;
                                        #endregion

                                        case "04":
                                            #region 叫钟 
                                            // Cases "04", "05" and "07" build the same
                                            // CleanInfoResult, with bzCardID as the waiter card,
                                            // and call the same delegate through
                                            // EnumHelper.CallTheBell. Only the request id differs,
                                            // and all three reply with HasRecivedCommandMsg or
                                            // CallFailedMsg.
                                            CleanInfoResult clockResult = new CleanInfoResult();
                                            clockResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            clockResult.bellDeviceInfo.strDeviceID = deviceID;
                                            clockResult.strBedNumber = "";
                                            clockResult.strWaiterCardID = bzCardID;
                                            rowReplayResult = EnumHelper.CallTheBell(ZENRARENBellDeviceManager.delegateBellDeviceClean, clockResult);
                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.HasRecivedCommandMsg;
                                                soundMessage = CommandCids.HasRecivedCommandMsg;
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.CallFailedMsg;
                                                soundMessage = CommandCids.CallFailedMsg;
                                            }
                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 换房
                                        // "41" calls no handler and sets no text, so unless an
                                        // earlier row set one, the reply falls back to
                                        // HasRecivedCommandMsg. Setting rootBool also makes later
                                        // rows of the command skip the switch.
                                        case "41":
                                            rootBool = true;//不发给客户端，用以判断是不是重复命令
                                            break;

                                        case "09":
                                            // The value found under KeyType.ChangeRoom goes to
                                            // EnumHelper.ChangeRoom as a separate argument, after
                                            // the request object and before an empty string and
                                            // kerenCardId.
                                            string jishiNumberChange = SearchInstruction(subitem, KeyType.ChangeRoom);
                                            TechnicianStatusResult changeRoomResult = new TechnicianStatusResult();
                                            changeRoomResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            changeRoomResult.bellDeviceInfo.strDeviceID = deviceID;
                                            changeRoomResult.strBuZhangNumber = bzCardID;
                                            changeRoomResult.strRoomNumber = "";
                                            changeRoomResult.strKeRenCardID = kerenCardId;
                                            changeRoomResult.strJiShiNumber = jishiCardID;
                                            // "09" and "13" share this call and its replies. "09"
                                            // puts jishiCardID in the request's technician number,
                                            // while "13" leaves that field empty.
                                            rowReplayResult = EnumHelper.ChangeRoom(ZENRARENBellDeviceManager.bellDeviceChangeRoomDelegate, changeRoomResult, jishiNumberChange, "", kerenCardId);

                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.HasRecivedBuZhangSummaryMsg;
                                                soundMessage = CommandCids.HasRecivedBuZhangSummaryMsg;
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.OperationFailedMsg;
                                                soundMessage = CommandCids.OperationFailedMsg;
                                            }
                                            rootBool = true;
                                            break;
                                        #endregion

                                        // "10", "19", "38", "17" and "31" only set reply text (and
                                        // for some of them the sound). They call no handler and
                                        // leave rootBool as it is, so a later row of the same
                                        // command still runs its own case.
                                        case "10":
                                            #region 服务请求转房
                                            textMessage = CommandCids.HasRecivedCommandMsg;
                                            soundMessage = CommandCids.HasRecivedCommandMsg;

                                            break;
                                        #endregion

                                        case "05":
                                            #region 请求 退钟14
                                            CleanInfoResult offclockResult = new CleanInfoResult();
                                            offclockResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            offclockResult.bellDeviceInfo.strDeviceID = deviceID;
                                            offclockResult.strBedNumber = "";
                                            offclockResult.strWaiterCardID = bzCardID;
                                            rowReplayResult = EnumHelper.CallTheBell(ZENRARENBellDeviceManager.delegateBellDeviceClean, offclockResult);

                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.HasRecivedCommandMsg;
                                                soundMessage = CommandCids.HasRecivedCommandMsg;
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.CallFailedMsg;
                                                soundMessage = CommandCids.CallFailedMsg;
                                            }

                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 使能技师服务 -47
                                        case "13":
                                            string jishiNumberStatusJS = SearchInstruction(subitem, KeyType.ChangeRoom);

                                            TechnicianStatusResult technicianJSResult = new TechnicianStatusResult();
                                            technicianJSResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            technicianJSResult.bellDeviceInfo.strDeviceID = deviceID;
                                            technicianJSResult.strBuZhangNumber = bzCardID;
                                            technicianJSResult.strRoomNumber = "";
                                            technicianJSResult.strKeRenCardID = kerenCardId;
                                            technicianJSResult.strJiShiNumber = "";
                                            rowReplayResult = EnumHelper.ChangeRoom(ZENRARENBellDeviceManager.bellDeviceChangeRoomDelegate, technicianJSResult, jishiNumberStatusJS, "", kerenCardId);
                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.HasRecivedBuZhangSummaryMsg;
                                                soundMessage = CommandCids.HasRecivedBuZhangSummaryMsg;
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.OperationFailedMsg;
                                                soundMessage = CommandCids.OperationFailedMsg;
                                            }
                                            rootBool = true;
                                            break;
                                        #endregion

                                        case "19":
                                            #region 请求服务类开房
                                            textMessage = "已收到命令";
                                            soundMessage = "";
                                            break;
                                        #endregion

                                        case "07":
                                            #region 请求服务类退房
                                            CleanInfoResult offclockOneResult = new CleanInfoResult();
                                            offclockOneResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            offclockOneResult.bellDeviceInfo.strDeviceID = deviceID;
                                            offclockOneResult.strBedNumber = "";
                                            offclockOneResult.strWaiterCardID = bzCardID;
                                            rowReplayResult = EnumHelper.CallTheBell(ZENRARENBellDeviceManager.delegateBellDeviceClean, offclockOneResult);

                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.HasRecivedCommandMsg;
                                                soundMessage = CommandCids.HasRecivedCommandMsg;
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.CallFailedMsg;
                                                soundMessage = CommandCids.CallFailedMsg;
                                            }

                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 上钟
                                        case "50":
                                            string clockType = "";

                                            // The request names the operation twice, in
                                            // zenraRenClockTypeEnum and as the first delegate
                                            // argument, with the same value. strOperationClockType
                                            // comes from the row's KeyType.OperationClockType
                                            // field.
                                            BellOperationClockResult operationClockResult = new BellOperationClockResult();
                                            operationClockResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            operationClockResult.bellDeviceInfo.strDeviceID = deviceID;
                                            operationClockResult.zenraRenClockTypeEnum = ZENRARENClockTypeEnum.CLOCK_TYPE_SHANG_ZHONG;
                                            operationClockResult.strTechnicianStaffCardID = jishiCardID;
                                            operationClockResult.strGuestCardID = kerenCardId;
                                            operationClockResult.strBedNumber = "";
                                            operationClockResult.strModelNo = modelNo;
                                            operationClockResult.strOperationClockType = SearchInstruction(subitem, KeyType.OperationClockType);
                                            string resultErrorMessage_50 = "";
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceOperationClock.Invoke(ZENRARENClockTypeEnum.CLOCK_TYPE_SHANG_ZHONG, operationClockResult, out resultErrorMessage_50,out  clockType);

                                            // On failure the text adds the handler's error after
                                            // OperationFailedPrefixMsg, while the sound uses the
                                            // generic CallFailedMsg without that detail.
                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.ClockOnSuccessMsg;//"上钟成功"
                                                soundMessage = CommandCids.ClockOnSuccessMsg;
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.OperationFailedPrefixMsg + resultErrorMessage_50;
                                                soundMessage = CommandCids.CallFailedMsg;
                                            }

                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 加钟
                                        case "51":
                                            string clockType_51 = "";

                                            // The count for the added clock comes from the row's
                                            // KeyType.CPAEstimateNum field. It is passed on as
                                            // text in strAddClockTimes and is not parsed here.
                                            string jiaZhongTimes = SearchInstruction(subitem, KeyType.CPAEstimateNum);

                                            // operationClockResult is declared in case "50". C#
                                            // gives all switch sections one scope, so "51", "52"
                                            // and "11" assign that same variable; moving or
                                            // renaming the declaration would break them.
                                            operationClockResult = new BellOperationClockResult();
                                            operationClockResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            operationClockResult.bellDeviceInfo.strDeviceID = deviceID;
                                            operationClockResult.zenraRenClockTypeEnum = ZENRARENClockTypeEnum.CLOCK_TYPE_JIA_ZHONG;
                                            operationClockResult.strTechnicianStaffCardID = jishiCardID;
                                            operationClockResult.strGuestCardID = kerenCardId;
                                            operationClockResult.strBedNumber = "";
                                            operationClockResult.strModelNo = modelNo;
                                            operationClockResult.strOperationClockType = "";
                                            operationClockResult.strAddClockTimes = jiaZhongTimes;

                                            string resultErrorMessage_51 = "";

                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceOperationClock.Invoke(ZENRARENClockTypeEnum.CLOCK_TYPE_JIA_ZHONG, operationClockResult, out resultErrorMessage_51,out clockType_51);

                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.AddClockSuccessMsg;
                                                soundMessage = CommandCids.AddClockSuccessMsg;
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                // On failure the sound is the fixed
                                                // AddClockFailedMsg, and the text is
                                                // AddClockFailedPrefixMsg plus the handler's
                                                // message.
                                                soundMessage = CommandCids.AddClockFailedMsg;
                                                textMessage = CommandCids.AddClockFailedPrefixMsg + resultErrorMessage_51;
                                            }

                                            rootBool = true;
                                            break;

                                        #endregion

                                        case "52":
                                            #region 下钟
                                            string clockType_52 = "";                                          
                                            operationClockResult = new BellOperationClockResult();
                                            operationClockResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            operationClockResult.bellDeviceInfo.strDeviceID = deviceID;
                                            operationClockResult.zenraRenClockTypeEnum = ZENRARENClockTypeEnum.CLOCK_TYPE_XIA_ZHONG;
                                            operationClockResult.strTechnicianStaffCardID = jishiCardID;
                                            operationClockResult.strGuestCardID = kerenCardId;

                                            string errorMessage = "";
                                            string soundMsg = "";

                                            // Ending a clock uses its own delegate,
                                            // delegateDownBellClock, which returns an error text,
                                            // a clock type text and a separate sound text. Case
                                            // "11" instead uses delegateBellDeviceOperationClock
                                            // with the same clock type.
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateDownBellClock.Invoke(ZENRARENClockTypeEnum.CLOCK_TYPE_XIA_ZHONG, operationClockResult, out errorMessage, out clockType_52, out soundMsg);
                                            
                                            if (rowReplayResult == 0)
                                            {
                                                        // An empty clockType_52 gives the plain success
                                                        // reply; otherwise its content is appended to both
                                                        // replies.
                                                        if (CommonHelper.IsNullOrEmpty(clockType_52))
                                                        {
                                                            textMessage = CommandCids.ClockOffSuccessMsg;//"下钟成功"
                                                            soundMessage = CommandCids.ClockOffSuccessMsg;
                                                        }
                                                        else
                                                        {
                                                         
                                                        // The value is cut with GetBefStringBySpecifyString
                                                        // on the "<01>" marker before anything else reads
                                                        // it, so the sound extraction below works on the
                                                        // already-cut string.
                                                        clockType_52 = CommonHelper.GetBefStringBySpecifyString(clockType_52, "<01>", "");

                                           
                                                        // The sound appends the part
                                                        // GetStringBySpecifyString extracts using the "技师："
                                                        // and "<01>" markers, while the text appends the
                                                        // whole cut value. The sound is then passed through
                                                        // GetTTSHasString.
                                                        soundMessage = CommandCids.ClockOffSuccessMsg + CommonHelper.GetStringBySpecifyString(clockType_52, "技师：", "<01>", "");
                                                       
                                                        textMessage = CommandCids.ClockOffSuccessMsg + clockType_52;

                                                        soundMessage = GetTTSHasString(soundMessage);
                                                        // Except in the SmallHouse version, a second message
                                                        // goes out through SendMainScreenMsgToBellDevice. It
                                                        // uses the delegate's sound output and the bellMsg
                                                        // that ParseKeys read from the whole command.
                                                        if(PublicVariables.BellVsrsion != (int)EnumVersion.SmallHouse)
                                                            SendMainScreenMsgToBellDevice(replyCode, soundMsg, jxd_ax_ole_bzq, bellMsg, "", "");
                                                   }
                                                                                          
                                                // GetReplaceMessage runs on the text in both success
                                                // branches, after any clock type has been appended.
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                // A non-empty handler error is shown and spoken
                                                // after OperationFailedPrefixMsg; without one, the
                                                // fixed ClockOffFailedMsg is used for both replies.
                                                if (!CommonHelper.IsNullOrEmpty(errorMessage))
                                                {
                                                    textMessage = CommandCids.OperationFailedPrefixMsg + errorMessage;
                                                    soundMessage = CommandCids.OperationFailedPrefixMsg + errorMessage;
                                                }
                                                else
                                                {
                                                    textMessage = CommandCids.ClockOffFailedMsg;
                                                    soundMessage = CommandCids.ClockOffFailedMsg;
                                                }

                                            }

                                            rootBool = true;
                                            break;
                                        #endregion

                                        case "38":
                                            #region 协助下钟
                                            textMessage = CommandCids.TipPrefixMsg;
                                            soundMessage = CommandCids.TipPrefixMsg;
                                            break;
                                        #endregion

                                        #region 请求上钟

                                        case "15":
                                            //0表示观察状态，1表示上钟，2表示下钟
                                            var jiShiType = (commandArray.ToList().Where(p => p.StartsWith("XF=")).FirstOrDefault() ?? string.Empty).Replace("XF=", "");
                                            DispatchingTechnicianResult pzTechnicianResult = new DispatchingTechnicianResult();
                                            pzTechnicianResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            pzTechnicianResult.bellDeviceInfo.strDeviceID = deviceID;
                                            pzTechnicianResult.zenraRenDispatchingTechnicianTypeEnum = ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_PAI_ZHONG;
                                            pzTechnicianResult.strBzCardID = bzCardID;
                                            pzTechnicianResult.strKeRenCardID = kerenCardId;
                                            pzTechnicianResult.strBedNumber = "";
                                            pzTechnicianResult.strModelNo = modelNo;
                                            // The three counts are read from the row under
                                            // KeyType.MalePAIChengZhong,
                                            // KeyType.FemalePAIChengZhong and
                                            // KeyType.AnyJiShiCount and passed on as text without
                                            // parsing.
                                            pzTechnicianResult.strMaleJiShiCount = SearchInstruction(subitem, KeyType.MalePAIChengZhong);
                                            pzTechnicianResult.strFeMaleJiShiCount = SearchInstruction(subitem, KeyType.FemalePAIChengZhong);
                                            pzTechnicianResult.strAnyJiShiCount = SearchInstruction(subitem, KeyType.AnyJiShiCount);
                                            pzTechnicianResult.strJiShiType = jiShiType;
                                            string reslutPZ = "";
                                            // messageConfirm comes back from the handler and is
                                            // later forwarded to the bell with the reply. false
                                            // selects DispatchedMsg and true selects
                                            // SortClockUpMsg.
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceDispatchingTechnician.Invoke(ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_PAI_ZHONG, pzTechnicianResult, out messageConfirm, out reslutPZ);
                                            if (rowReplayResult == 0)
                                            {
                                                if (!messageConfirm)
                                                {
                                                    textMessage = CommandCids.DispatchedMsg;
                                                }
                                                else
                                                {
                                                    textMessage = CommandCids.SortClockUpMsg;
                                                }
                                                // GetTTSHasString makes the sound from the chosen
                                                // message before the text goes through
                                                // GetReplaceMessage, so both start from the same
                                                // string.
                                                soundMessage = GetTTSHasString(textMessage);
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                // On failure only the text carries the handler's
                                                // detail; the sound is the bare
                                                // DispatchFailedPrefixMsg.
                                                textMessage = CommandCids.DispatchFailedPrefixMsg + reslutPZ;
                                                soundMessage = CommandCids.DispatchFailedPrefixMsg;
                                            }
                                            rootBool = true;
                                            break;

                                        case "21":
                                            // "21", "27" and "35" repeat the dispatch of "15" with
                                            // the types DISP_TYPE_XUAN_ZHONG, DISP_TYPE_DIAN_ZHONG
                                            // and DISP_TYPE_CALL_ZHONG. They add jishiCardID and
                                            // leave out the counts and jiShiType.
                                            DispatchingTechnicianResult xzTechnicianResult = new DispatchingTechnicianResult();
                                            xzTechnicianResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            xzTechnicianResult.bellDeviceInfo.strDeviceID = deviceID;
                                            xzTechnicianResult.zenraRenDispatchingTechnicianTypeEnum = ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_XUAN_ZHONG;
                                            xzTechnicianResult.strBzCardID = bzCardID;
                                            xzTechnicianResult.strKeRenCardID = kerenCardId;
                                            xzTechnicianResult.strBedNumber = "";
                                            xzTechnicianResult.strTechnicianStaffCardID = jishiCardID;
                                            xzTechnicianResult.strModelNo = modelNo;
                                            string resultErrorMessage_21 = "";

                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceDispatchingTechnician.Invoke(ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_XUAN_ZHONG, xzTechnicianResult, out messageConfirm, out resultErrorMessage_21);
                                            if (rowReplayResult == 0)
                                            {
                                                // Unlike "15", when no confirmation is needed the
                                                // sound is the raw DispatchedMsg, without
                                                // GetTTSHasString.
                                                if (!messageConfirm)
                                                {
                                                    textMessage = CommandCids.DispatchedMsg; ;
                                                    soundMessage = CommandCids.DispatchedMsg; ;
                                                }
                                                else
                                                {
                                                    textMessage = CommandCids.SortClockUpMsg;
                                                    soundMessage = GetTTSHasString(textMessage);
                                                    // When confirmation is needed, the handler's second
                                                    // output is appended to the text after a carriage
                                                    // return even though the call succeeded. The sound
                                                    // stays without it.
                                                    if (!CommonHelper.IsNullOrEmpty(resultErrorMessage_21))
                                                    {
                                                        textMessage += "\r" + resultErrorMessage_21;
                                                    }
                                                }
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.DispatchFailedPrefixMsg + resultErrorMessage_21;
                                                soundMessage = CommandCids.DispatchFailedPrefixMsg;
                                            }
                                            rootBool = true;
                                            break;


                                        case "17":
                                            textMessage = CommandCids.JiShiServiceNotFound;
                                            break;

                                        case "27":
                                            DispatchingTechnicianResult dianTechnicianResult = new DispatchingTechnicianResult();
                                            dianTechnicianResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            dianTechnicianResult.bellDeviceInfo.strDeviceID = deviceID;
                                            // "27" follows the flow of "21" exactly, using
                                            // DISP_TYPE_DIAN_ZHONG as the dispatch type.
                                            dianTechnicianResult.zenraRenDispatchingTechnicianTypeEnum = ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_DIAN_ZHONG;
                                            dianTechnicianResult.strBzCardID = bzCardID;
                                            dianTechnicianResult.strKeRenCardID = kerenCardId;
                                            dianTechnicianResult.strBedNumber = "";
                                            dianTechnicianResult.strTechnicianStaffCardID = jishiCardID;
                                            dianTechnicianResult.strModelNo = modelNo;
                                            string resultErrorMessage = "";
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceDispatchingTechnician.Invoke(ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_DIAN_ZHONG, dianTechnicianResult, out messageConfirm, out resultErrorMessage);
                                            if (rowReplayResult == 0)
                                            {
                                                if (!messageConfirm)
                                                {
                                                    textMessage = CommandCids.DispatchedMsg;
                                                    soundMessage = CommandCids.DispatchedMsg;
                                                }
                                                else
                                                {
                                                    textMessage = CommandCids.SortClockUpMsg;
                                                    soundMessage = GetTTSHasString(textMessage);
                                                    if (!CommonHelper.IsNullOrEmpty(resultErrorMessage))
                                                    {
                                                        textMessage += "\r" + resultErrorMessage;
                                                    }
                                                }
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.DispatchFailedPrefixMsg + resultErrorMessage;
                                                soundMessage = CommandCids.DispatchFailedPrefixMsg;
                                            }
                                            rootBool = true;
                                            break;

                                        case "35":
                                            DispatchingTechnicianResult callTechnicianResult = new DispatchingTechnicianResult();
                                            callTechnicianResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            callTechnicianResult.bellDeviceInfo.strDeviceID = deviceID;
                                            // "35" follows the same flow again, using
                                            // DISP_TYPE_CALL_ZHONG as the dispatch type.
                                            callTechnicianResult.zenraRenDispatchingTechnicianTypeEnum = ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_CALL_ZHONG;
                                            callTechnicianResult.strBzCardID = bzCardID;
                                            callTechnicianResult.strKeRenCardID = kerenCardId;
                                            callTechnicianResult.strBedNumber = "";
                                            callTechnicianResult.strTechnicianStaffCardID = jishiCardID;
                                            callTechnicianResult.strModelNo = modelNo;
                                            string resultErrorMessage_35 = "";
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceDispatchingTechnician.Invoke(ZENRARENDispatchingTechnicianTypeEnum.DISP_TYPE_CALL_ZHONG, callTechnicianResult, out messageConfirm, out resultErrorMessage_35);
                                            if (rowReplayResult == 0)
                                            {
                                                if (!messageConfirm)
                                                {
                                                    textMessage = CommandCids.DispatchedMsg;
                                                    soundMessage = CommandCids.DispatchedMsg;
                                                }
                                                else
                                                {
                                                    textMessage = CommandCids.SortClockUpMsg;
                                                    soundMessage = GetTTSHasString(textMessage);
                                                    if (!CommonHelper.IsNullOrEmpty(resultErrorMessage_35))
                                                    {
                                                        textMessage += "\r" + resultErrorMessage_35;
                                                    }
                                                }
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.DispatchFailedPrefixMsg + resultErrorMessage_35;
                                                soundMessage = CommandCids.DispatchFailedPrefixMsg;
                                            }



                                            rootBool = true;
                                            break;

                                        case "31":
                                            textMessage = CommandCids.WorkOnTheSchedule;
                                            break;
                                        #endregion

                                        case "08":
                                            #region 酒水单
                                            // The goods request carries the bz and guest card IDs;
                                            // the technician card is always empty.
                                            GoodsOrderRes request = new GoodsOrderRes();
                                            request.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            request.bellDeviceInfo.strDeviceID = deviceID;
                                            request.strBzCardID = bzCardID;
                                            request.strKeRenCardID = kerenCardId;
                                            request.strTechnicianStaffCardID = "";

                                            // There are two layouts. With version setting 0 or a
                                            // folded spring command, the code reads a count and
                                            // then fixed GID=/CNTs= pairs; with any other setting
                                            // it reads blocks of six fields.
                                            if (PublicVariables.BellVsrsion == 0 || isSpring)
                                            {
                                                string goodsCount = SearchInstruction(subitem, KeyType.GoodsCount);

                                                // A count that does not parse leaves goodsTotal at
                                                // 0, as does a literal 0. Either way the row gets
                                                // the error text and leaves the case before the
                                                // handler is called, without setting rootBool or a
                                                // sound.
                                                int goodsTotal = 0;
                                                int.TryParse(goodsCount, out goodsTotal);

                                                if (goodsTotal == 0)
                                                {
                                                    // The text is set twice; the second value, passed
                                                    // through GetReplaceMessage, is the one kept.
                                                    textMessage = "商品数量错误";
                                                    textMessage = GetReplaceMessage("商品数量错误");
                                                    break;
                                                }

                                                // Pairs start at field index 2, and each goods line
                                                // takes two fields: with a count of 2 the loop reads
                                                // fields 2 and 3, then 4 and 5. A row with fewer
                                                // fields than 2 plus twice the count runs past the
                                                // array and ends in the outer catch, which sends the
                                                // error reply.
                                                int goodRow = 2;
                                                for (int row = 0; row < goodsTotal; row++)
                                                {
                                                    GoodsInfo info = new GoodsInfo();

                                                    uint goodsIDAction = 0;
                                                    // Replace removes the prefix anywhere in the field.
                                                    // A field that is not a number after that, or is
                                                    // negative, parses to 0.
                                                    uint.TryParse(subitem[goodRow].Replace("GID=", ""), out goodsIDAction);
                                                    info.nGoodsID = goodsIDAction;

                                                    goodRow++;
                                                    uint goodsCountAction = 0;
                                                    uint.TryParse(subitem[goodRow].Replace("CNTs=", ""), out goodsCountAction);
                                                    info.nGoodsCount = goodsCountAction;

                                                    // A pair is dropped only when both ID and count are
                                                    // 0. An ID with count 0, or a count with ID 0, is
                                                    // still sent.
                                                    if (info.nGoodsID != 0 || info.nGoodsCount != 0)
                                                    {
                                                        request.GoodsInfos.Add(info);
                                                    }
                                                    goodRow++;
                                                }
                                            }
                                            else
                                            {
                                                // Integer division drops a trailing partial block:
                                                // 14 fields give two blocks, and the last two fields
                                                // are ignored. The first block starts with the
                                                // request id itself, and each block is searched with
                                                // SearchInstruction rather than read by position.
                                                int goodsTotal = subitem.Length / 6;
                                                for (int row = 0; row < goodsTotal; row++)
                                                {
                                                    var goodSubItem = subitem.Skip(row * 6).Take(6).ToArray();
                                                    GoodsInfo info = new GoodsInfo();

                                                    uint goodsIDAction = 0;
                                                    uint.TryParse(SearchInstruction(goodSubItem, KeyType.GoodsID), out goodsIDAction);
                                                    info.nGoodsID = goodsIDAction;

                                                    uint goodsCountAction = 0;
                                                    uint.TryParse(SearchInstruction(goodSubItem, KeyType.GoodsCount), out goodsCountAction);
                                                    info.nGoodsCount = goodsCountAction;

                                                    if (info.nGoodsID != 0 || info.nGoodsCount != 0)
                                                    {
                                                        request.GoodsInfos.Add(info);
                                                    }
                                                }
                                            }

                                            string resultErrorMessage_08 = "";
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceGoodsBill.Invoke(request, out resultErrorMessage_08);
                                            // On failure both the sound and the start of the text
                                            // are OperationFailedMsg, and the handler's detail is
                                            // appended to the text only.
                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.OrderSuccessMsg;
                                                soundMessage = CommandCids.OrderSuccessMsg;
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                soundMessage = CommandCids.OperationFailedMsg;
                                                textMessage = CommandCids.OperationFailedMsg + resultErrorMessage_08;
                                            }

                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 修改技师
                                        case "16":
                                            // The KeyType.ChangeRoom field is read first. Whether
                                            // ParseKeys found a jishiCardID decides which branch
                                            // runs and how that value is used.
                                            string outTechnicianStaffCardID = SearchInstruction(subitem, KeyType.ChangeRoom);
                                            if (String.IsNullOrEmpty(jishiCardID))
                                            {
                                                // Without a jishiCardID, bzCardID takes its place,
                                                // and because jishiCardID lives outside the row loop
                                                // the substitution holds for later rows too. The
                                                // ChangeRoom value, or this card when that value is
                                                // empty, becomes the only technician field.
                                                jishiCardID = bzCardID;
                                                ChangeTechnicianResult addTechnicianResult = new ChangeTechnicianResult();
                                                addTechnicianResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                                addTechnicianResult.bellDeviceInfo.strDeviceID = deviceID;
                                                if (String.IsNullOrEmpty(outTechnicianStaffCardID))
                                                {
                                                    outTechnicianStaffCardID = jishiCardID;
                                                }
                                                addTechnicianResult.strTechnicianStaffCardID = outTechnicianStaffCardID;

                                                rowReplayResult = EnumHelper.ChangeTechnician(ZENRARENBellDeviceManager.delegateBellDeviceChangeTechnician, addTechnicianResult);
                                            }
                                            else
                                            {
                                                // With a jishiCardID, the request carries bzCardID
                                                // as the main card, the ChangeRoom value as the
                                                // outgoing card, and the KeyType.ReplaceService
                                                // value as the incoming card.
                                                outTechnicianStaffCardID = bzCardID;
                                                string xiugaiJishi = SearchInstruction(subitem, KeyType.ChangeRoom);
                                                string huanJishi = SearchInstruction(subitem, KeyType.ReplaceService);
                                                ChangeTechnicianResult RG100ChangeMsgResult = new ChangeTechnicianResult();
                                                RG100ChangeMsgResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                                RG100ChangeMsgResult.bellDeviceInfo.strDeviceID = deviceID;
                                                RG100ChangeMsgResult.strTechnicianStaffCardID = outTechnicianStaffCardID;
                                                RG100ChangeMsgResult.strOutTechnicianStaffCardID = xiugaiJishi;
                                                RG100ChangeMsgResult.strInTechnicianStaffCardID = huanJishi;
                                                // When the outgoing and incoming values are equal
                                                // and non-empty, the handler is skipped and the case
                                                // reports success.
                                                if (!CommonHelper.IsNullOrEmpty(xiugaiJishi) && xiugaiJishi.Equals(huanJishi))//当换技师跟当前技师一样时，直接返回
                                                {
                                                    rowReplayResult = 0;
                                                }
                                                else
                                                {
                                                    rowReplayResult = EnumHelper.ChangeTechnician(ZENRARENBellDeviceManager.delegateBellDeviceChangeTechnician, RG100ChangeMsgResult);
                                                }
                                            }

                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.ChangeTechnicianSuccessMsg;
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.OperationFailedMsg;
                                            }
                                            // "16", "40", "53" and "11" all force messageConfirm
                                            // to true and reuse the final text as the sound.
                                            messageConfirm = true;
                                            soundMessage = textMessage;

                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 技师归钟
                                        case "40":
                                            // The technician number comes from the row's
                                            // KeyType.ChangeRoom field, the same key that "09",
                                            // "13" and "16" read.
                                            string jishiNumber = SearchInstruction(subitem, KeyType.ChangeRoom);

                                            ReturnTechnicianResult returnTechnicianResult = new ReturnTechnicianResult();

                                            returnTechnicianResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            returnTechnicianResult.bellDeviceInfo.strDeviceID = deviceID;
                                            returnTechnicianResult.strBedNumber = "";
                                            returnTechnicianResult.strBuZhangNumber = bzCardID;
                                            returnTechnicianResult.strKeRenCardID = kerenCardId;
                                            returnTechnicianResult.strRoomNumber = "";
                                            returnTechnicianResult.strJiShiNumber = jishiNumber;
                                            rowReplayResult = EnumHelper.ReturnTechnician(ZENRARENBellDeviceManager.delegateBellBackTechnician, returnTechnicianResult);

                                            if (rowReplayResult == 0)
                                            {
                                                // Only the success text passes through
                                                // GetReplaceMessage; failure uses the fixed
                                                // ReturnTheHomeFailedMsg.
                                                textMessage = CommandCids.ReturnTheHomeMsg;
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.ReturnTheHomeFailedMsg;
                                            }
                                            messageConfirm = true;
                                            soundMessage = textMessage;
                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 换钟钟种
                                        case "53":
                                            ChangeModeResult result = new ChangeModeResult();
                                            result.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            result.bellDeviceInfo.strDeviceID = deviceID;
                                            result.strBedNumber = "";
                                            result.strKeRenCardID = kerenCardId;                                           
                                            // The new clock type is the modelNo read from this row
                                            // under KeyType.TechnicianKey.
                                            result.strNewModelNo = modelNo;
                                            result.strJishiCardID = jishiCardID;
                                            rowReplayResult = EnumHelper.ChangeMode(ZENRARENBellDeviceManager.delegateBellDeviceChangeMode, result);

                                            if (rowReplayResult == 0)
                                            {
                                                // Neither reply of "53" goes through
                                                // GetReplaceMessage.
                                                textMessage = CommandCids.ChangeClockTypeSuccessMsg;//"换钟种成功"
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.HandleFailedMsg;
                                            }
                                            messageConfirm = true;
                                            soundMessage = textMessage;
                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 临钟单
                                        case "11":
                                            string outClockType = "";

                                            operationClockResult = new BellOperationClockResult();
                                            operationClockResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            operationClockResult.bellDeviceInfo.strDeviceID = deviceID;
                                            // "11" uses delegateBellDeviceOperationClock with
                                            // CLOCK_TYPE_XIA_ZHONG, not the delegateDownBellClock
                                            // of "52". On success it appends the returned clock
                                            // type to ChangeClockTypeSuccessMsg.
                                            operationClockResult.zenraRenClockTypeEnum = ZENRARENClockTypeEnum.CLOCK_TYPE_XIA_ZHONG;
                                            operationClockResult.strTechnicianStaffCardID = jishiCardID;
                                            operationClockResult.strGuestCardID = kerenCardId;
                                            string errorMsg = "";

                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceOperationClock.Invoke(ZENRARENClockTypeEnum.CLOCK_TYPE_XIA_ZHONG, operationClockResult, out errorMsg, out outClockType);

                                            if (rowReplayResult == 0)
                                            {
                                                if (CommonHelper.IsNullOrEmpty(outClockType))
                                                {
                                                    textMessage = CommandCids.ChangeClockTypeSuccessMsg;
                                                }
                                                else
                                                {
                                                    textMessage = CommandCids.ChangeClockTypeSuccessMsg + outClockType;
                                                }
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                if (!CommonHelper.IsNullOrEmpty(errorMsg))
                                                {
                                                    // A handler error is shown after TipPrefixMsg, and
                                                    // with none HandleFailedMsg is used. Because the
                                                    // sound copies the text, the spoken reply includes
                                                    // the detail.
                                                    textMessage = CommandCids.TipPrefixMsg + errorMsg;
                                                }
                                                else
                                                {
                                                    textMessage = CommandCids.HandleFailedMsg;
                                                }
                                            }
                                        
                                            messageConfirm = true;
                                            soundMessage = textMessage;
                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 查询技师-25
                                        case "25":
                                            string jishiInfoDetail = "";
                                            int jishiStatus = 0;

                                            // The query carries the bz, guest and technician card
                                            // IDs; room and bed numbers stay empty.
                                            TechnicianStatusResult queryJiShiInfo = new TechnicianStatusResult();
                                            queryJiShiInfo.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            queryJiShiInfo.bellDeviceInfo.strDeviceID = deviceID;
                                            queryJiShiInfo.strBedNumber = "";
                                            queryJiShiInfo.strBuZhangNumber = bzCardID;
                                            queryJiShiInfo.strKeRenCardID = kerenCardId;
                                            queryJiShiInfo.strJiShiNumber = jishiCardID;
                                            queryJiShiInfo.strRoomNumber = "";
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateTechnicianStatusDelegate.Invoke(queryJiShiInfo, out jishiStatus, out jishiInfoDetail);
                                            if (rowReplayResult == 0)
                                            {
                                                if (PublicVariables.BellVsrsion != (int)EnumVersion.SmallHouse)
                                                {
                                                    // Off SmallHouse, the handler's text is reshaped for
                                                    // the bell. The "[" + MoreText marker is
                                                    // removed, and every "result" becomes a carriage
                                                    // return. The removal of "返回" happens only for "25".
                                                    jishiInfoDetail = jishiInfoDetail.Replace("[" + CommandCids.MoreText, "").Replace("result", "\r");
                                                    jishiInfoDetail = jishiInfoDetail.Replace("返回", "");
                                                }
                                                // On success the reshaped detail is the whole reply
                                                // text and does not go through GetReplaceMessage;
                                                // only the failure text does.
                                                textMessage = jishiInfoDetail;
                                                soundMessage = CommandCids.QueryResultMsg;
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.QueryFailedPrefixMsg + jishiInfoDetail;
                                                textMessage = GetReplaceMessage(textMessage);
                                                soundMessage = CommandCids.HandleFailedMsg;
                                            }
                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 未来房态
                                        case "26":
                                            string queryRes_26 = "";
                                            TechnicianStatusResult queryComingSoonInfo = new TechnicianStatusResult();
                                            queryComingSoonInfo.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            queryComingSoonInfo.bellDeviceInfo.strDeviceID = deviceID;
                                            queryComingSoonInfo.strKeRenCardID = kerenCardId;
                                            queryComingSoonInfo.strBuZhangNumber = bzCardID;
                                            queryComingSoonInfo.strRoomNumber = "";
                                            // "26", "88" and "85" each call their own query
                                            // delegate and reshape a successful result as "25"
                                            // does, without removing "返回". For these three,
                                            // rootBool is set only on success.
                                            rowReplayResult = ZENRARENBellDeviceManager.bellDeviceQueryComingSoonDownBellDelegate.Invoke(queryComingSoonInfo, out queryRes_26);
                                            if (rowReplayResult == 0)
                                            {
                                                if (PublicVariables.BellVsrsion != (int)EnumVersion.SmallHouse)
                                                {
                                                    queryRes_26 = queryRes_26.Replace("[" + CommandCids.MoreText, "").Replace("result", "\r");
                                                }
                                                textMessage = queryRes_26;
                                                soundMessage = CommandCids.QueryResultMsg;
                                                rootBool = true;
                                            }
                                            else
                                            {
                                                // A failed "26" shows the handler's text after
                                                // QueryFailedPrefixMsg and speaks HandleFailedMsg.
                                                textMessage = CommandCids.QueryFailedPrefixMsg + queryRes_26;
                                                textMessage = GetReplaceMessage(textMessage);
                                                soundMessage = CommandCids.HandleFailedMsg;
                                            }


                                            break;
                                        #endregion

                                        #region 酒水叫钟88
                                        case "88":
                                            string jiuShuiJZ_88 = "";
                                            TechnicianStatusResult queryUpperBellInfo = new TechnicianStatusResult();
                                            queryUpperBellInfo.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            queryUpperBellInfo.bellDeviceInfo.strDeviceID = deviceID;
                                            queryUpperBellInfo.strBuZhangNumber = bzCardID;
                                            queryUpperBellInfo.strKeRenCardID = kerenCardId;
                                            queryUpperBellInfo.strRoomNumber = "";
                                            queryUpperBellInfo.strJiShiNumber = jishiCardID;
                                            rowReplayResult = ZENRARENBellDeviceManager.bellDeviceQueryUpperBellDelegate.Invoke(queryUpperBellInfo, out jiuShuiJZ_88);
                                            if (rowReplayResult == 0)
                                            {
                                                if (PublicVariables.BellVsrsion != (int)EnumVersion.SmallHouse)
                                                {
                                                    jiuShuiJZ_88 = jiuShuiJZ_88.Replace("[" + CommandCids.MoreText, "").Replace("result", "\r");
                                                }
                                                textMessage = jiuShuiJZ_88;
                                                soundMessage = CommandCids.QueryResultMsg;
                                                rootBool = true;
                                            }
                                            else
                                            {
                                                // A failed "88" or "85" only sets the sound. The
                                                // text stays as before; for a single-row command
                                                // that is empty, and it later becomes
                                                // HasRecivedCommandMsg.
                                                soundMessage = CommandCids.HandleFailedMsg;
                                            }

                                            break;
                                        #endregion

                                        #region 技师排序
                                        case "85":
                                            string jishiSort_85 = "";
                                            TechnicianStatusResult querySortInfo = new TechnicianStatusResult();
                                            querySortInfo.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            querySortInfo.bellDeviceInfo.strDeviceID = deviceID;
                                            querySortInfo.strBedNumber = "";
                                            querySortInfo.strBuZhangNumber = bzCardID;
                                            querySortInfo.strKeRenCardID = kerenCardId;
                                            querySortInfo.strJiShiNumber = jishiCardID;
                                            querySortInfo.strRoomNumber = "";
                                            rowReplayResult = ZENRARENBellDeviceManager.bellSortTechDelegate.Invoke(querySortInfo, out jishiSort_85);
                                            if (rowReplayResult == 0)
                                            {
                                                if (PublicVariables.BellVsrsion != (int)EnumVersion.SmallHouse)
                                                {
                                                    jishiSort_85 = jishiSort_85.Replace("[" + CommandCids.MoreText, "").Replace("result", "\r");
                                                }
                                                textMessage = jishiSort_85;
                                                soundMessage = CommandCids.QueryResultMsg;
                                                rootBool = true;
                                            }
                                            else
                                            {
                                                soundMessage = CommandCids.HandleFailedMsg;
                                            }
                                            break;
                                        #endregion
                                        case "59"://预约房态

                                            #region  预约房态
                                            List<TechnicianInfoResult> technicianDetail = new List<TechnicianInfoResult>();

                                            TechnicianStatusResult queryYuYueInfo = new TechnicianStatusResult();
                                            queryYuYueInfo.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            queryYuYueInfo.bellDeviceInfo.strDeviceID = deviceID;
                                            queryYuYueInfo.strBuZhangNumber = bzCardID;
                                            queryYuYueInfo.strRoomNumber = "";
                                            queryYuYueInfo.strKeRenCardID = kerenCardId;
                                            queryYuYueInfo.strJiShiNumber = "";
                                            // The handler fills technicianDetail through an out
                                            // parameter. A non-zero result, a null list or an
                                            // empty list all give the failure reply.
                                            rowReplayResult = ZENRARENBellDeviceManager.bellDeviceQueryReservationTechDelegate.Invoke(queryYuYueInfo, out technicianDetail);
                                            
                                            T_COMMAND_PARAM_JI_SHI yuyueResult = new T_COMMAND_PARAM_JI_SHI();
                                            if (rowReplayResult == 0 && technicianDetail != null && technicianDetail.Count() > 0)
                                            {
                                                // Ten slots: the first ten technicians are kept.
                                                yuyueResult.JiShi_Number = new uint[10];
                                                yuyueResult.JiShi_Sex = new uint[10];
                                                //将一个字符串的执行编号转成UINT
                                                int row_59 = 0;
                                                foreach (var technician in technicianDetail.Take(10))
                                                { 
                                                    yuyueResult.JiShi_Number[row_59] = technician.uintJiShiNumber;
                                                    // ISex 1 stays 1, and every other value, 0 included,
                                                    // becomes 2: ISex 1, 0 and 2 give 1, 2 and 2. Slots
                                                    // past the number of technicians keep the default 0.
                                                    if (technician.ISex == 1)
                                                    {
                                                        yuyueResult.JiShi_Sex[row_59] = 1;
                                                    }
                                                    else
                                                    {
                                                        yuyueResult.JiShi_Sex[row_59] = 2;
                                                    }
                                                    row_59++;
                                                }
                                                
                                                // The empty text is replaced by HasRecivedCommandMsg
                                                // after the switch, so a successful "59" replies
                                                // with that message and a spoken QueryResultMsg.
                                                textMessage = "";
                                                soundMessage = CommandCids.QueryResultMsg;
                                                rootBool = true;


                                            }
                                            else
                                            {
                                                textMessage = CommandCids.HandleFailedMsg;
                                                soundMessage = CommandCids.HandleFailedMsg;
                                            }
                                            #endregion

                                            break;

                                        #region 随行卡查询
                                        case "55":
                                            // The card code from KeyType.CardQueryCCN fills both
                                            // strVIPCardID and strVIPNumber; the password comes
                                            // from KeyType.CardQueryPCN.
                                            string cardCode = SearchInstruction(subitem, KeyType.CardQueryCCN);
                                            string cardPassword = SearchInstruction(subitem, KeyType.CardQueryPCN);

                                            QueryVIPInfo queryVIPResult = new QueryVIPInfo();
                                            queryVIPResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            queryVIPResult.bellDeviceInfo.strDeviceID = deviceID;
                                            queryVIPResult.strRoomNumber = "";
                                            queryVIPResult.strBedNumber = "";
                                            queryVIPResult.strKeRenShouPaiID = "";
                                            queryVIPResult.strVIPCardID = cardCode;
                                            queryVIPResult.strVIPNumber = cardCode;
                                            queryVIPResult.strVIPPhoneNumber = "";
                                            queryVIPResult.strVIPCardPassword = cardPassword;
                                            string queryVIPInfoResult = "";

                                            // The handler fills the result text through ref. On
                                            // success it goes through JXDMessageAppendText; on
                                            // failure it is appended to a fixed failure text.
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceQueryVIPInfo.Invoke(queryVIPResult, ref queryVIPInfoResult);
                                            if (rowReplayResult == 0)
                                            {
                                                queryVIPInfoResult = JXDMessageAppendText(queryVIPInfoResult);

                                                textMessage = queryVIPInfoResult;
                                                rootBool = true;
                                            }
                                            else
                                            {
                                                textMessage = "查询会员卡信息失败" + queryVIPInfoResult;
                                            }
                                            // The sound is QueryResultMsg whether or not the query
                                            // succeeded; "56" does the same.
                                            soundMessage = CommandCids.QueryResultMsg;
                                            break;
                                        #endregion

                                        #region 消费卡查询
                                        case "56":

                                            string queryConsumptionInfoResult = "";
                                            QueryConsumptionInfo queryResult = new QueryConsumptionInfo();
                                            queryResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            queryResult.bellDeviceInfo.strDeviceID = deviceID;
                                            queryResult.strRoomNumber = "";
                                            queryResult.strBedNumber = "";
                                            // The guest card ID is sent as strKeRenShouPaiID. A
                                            // failed query shows the handler's text as is, with no
                                            // prefix.
                                            queryResult.strKeRenShouPaiID = kerenCardId;


                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceQueryConsumption.Invoke(queryResult, ref queryConsumptionInfoResult);
                                            if (rowReplayResult == 0)
                                            {
                                                queryConsumptionInfoResult = JXDMessageAppendText(queryConsumptionInfoResult);

                                                textMessage = queryConsumptionInfoResult;
                                                rootBool = true;
                                            }
                                            else
                                            {
                                                textMessage = queryConsumptionInfoResult;
                                            }
                                            soundMessage = CommandCids.QueryResultMsg;

                                            break;
                                        #endregion

                                        #region 钟房换房
                                        case "57":
                                            // "57" is refused with a fixed text and no handler
                                            // call, and rootBool then stops later rows of the
                                            // command.
                                            textMessage = "钟房不能换房";
                                            rootBool = true;
                                            break;
                                        #endregion
                                        case "60":
                                            #region 楼层区域记录
                                            textMessage = "";
                                            BellDeviceOpenRoomResult openFloorResult = new BellDeviceOpenRoomResult();
                                            openFloorResult.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            openFloorResult.bellDeviceInfo.strDeviceID = deviceID;
                                            openFloorResult.strBzCardID = bzCardID;

                                            string openFloorRes = "";
                                            bool roomUseState = false;
                                            rowReplayResult = ZENRARENBellDeviceManager.bellFloorDelegate.Invoke(openFloorResult, out roomUseState, out openFloorRes);

                                            // On success the handler's text becomes the reply. The
                                            // sound is left as it was, and rootBool is not set, so
                                            // later rows still run.
                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = openFloorRes;
                                            }
                                            else
                                            {
                                                textMessage = "记录区域信息失败";
                                            }
                                            break;
                                        #endregion
                                        case "63":
                                            #region 添加开门记录到字典
                                            // The key is modelNo, the current row's
                                            // KeyType.TechnicianKey value, written into the same
                                            // dictionary as device IDs with a time one hour before
                                            // now. If it equals a device ID, that device's
                                            // last-seen time moves back too: at 10:00 the stored
                                            // time is 09:00.
                                            if (!device_dic.ContainsKey(modelNo))
                                            {
                                                device_dic.Add(modelNo, DateTime.Now.AddHours(-1));
                                            }
                                            else
                                            {
                                                device_dic[modelNo] = DateTime.Now.AddHours(-1);
                                            }


                                            // Logs at INFO the time to the millisecond, the device
                                            // ID twice and the raw command; RestBellDeviceMsg then
                                            // runs with the same modelNo.
                                            _common.WriteLog(Common.LogLevel.INFO, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff") + "-wifi端口" + deviceIPAddress + "，响铃器" + deviceID + "发来命令：" + command);
                                            RestBellDeviceMsg(modelNo);

                                            // "63" sets the short received message and does not
                                            // set rootBool, so later rows of the command still
                                            // run.
                                            textMessage = CommandCids.HasRecivedCommandMsgSmall;
                                            #endregion
                                            break;

                                        case "67":
                                            #region 请求服务类开门记录
                                            textMessage = CommandCids.HasRecivedCommandMsgSmall;
                                            BellDeviceOpenRoomResult openRoom = new BellDeviceOpenRoomResult();
                                            openRoom.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            openRoom.bellDeviceInfo.strDeviceID = deviceID;
                                            // Both strBedNumber and strBzCardID get bzCardID.
                                            openRoom.strBedNumber = bzCardID;
                                            openRoom.strBzCardID = bzCardID;
                                            openRoom.strKeRenCardID = kerenCardId;



                                            rowReplayResult = EnumHelper.OpenDoor(ZENRARENBellDeviceManager.delegateBellDeviceOpenRoom, openRoom);

                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.HasRecivedCommandMsgSmall;
                                                // Only a successful "67" sets messageConfirm; the
                                                // text set at the start of the case is overwritten
                                                // in both branches.
                                                messageConfirm = true;
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.HandleFailedMsg;
                                            }

                                            rootBool = true;
                                            break;
                                        #endregion

                                        #region 请求服务录音
                                        case "76":
                                            ServiceCallInfoResult clockResultCall = new ServiceCallInfoResult();
                                            clockResultCall.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            clockResultCall.bellDeviceInfo.strDeviceID = deviceID;
                                            clockResultCall.strRoomNumber = "";
                                            clockResultCall.strBedNumber = "";
                                            // "76" and "77" both call
                                            // delegateBellDeviceServiceCall and differ in the
                                            // fixed service type number: "155" here and "157" in
                                            // "77".
                                            clockResultCall.strServiceTypeNumber = "155";
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceServiceCall.Invoke(clockResultCall);
                                            if (rowReplayResult == 0)
                                            {                                                
                                                textMessage = CommandCids.HasRecivedCommandMsgSmall;
                                                textMessage = GetReplaceMessage(textMessage);
                                                // Outside SmallHouse, a StartRecording message is
                                                // also sent to this device through
                                                // bellMessageDelegate. messageConfirm is then forced
                                                // to false, whereas "77" forces it to true.
                                                if(PublicVariables.BellVsrsion != (int)EnumVersion.SmallHouse)
                                                    ZENRARENBellDeviceManager.bellMessageDelegate(deviceID, CommandCids.StartRecording);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.StartRecordingFailedMsg;
                                            }
                                            messageConfirm = false;
                                            break;
                                        #endregion

                                        #region 请求服务结束录音
                                        case "77":
                                            ServiceCallInfoResult clockResultCall1 = new ServiceCallInfoResult();
                                            clockResultCall1.bellDeviceInfo.strDeviceIPAddress = deviceIPAddress;
                                            clockResultCall1.bellDeviceInfo.strDeviceID = deviceID;
                                            clockResultCall1.strRoomNumber = "";
                                            clockResultCall1.strBedNumber = "";
                                            clockResultCall1.strServiceTypeNumber = "157";
                                            rowReplayResult = ZENRARENBellDeviceManager.delegateBellDeviceServiceCall.Invoke(clockResultCall1);
                                            if (rowReplayResult == 0)
                                            {
                                                textMessage = CommandCids.RecordingEndedMsg;
                                                textMessage = GetReplaceMessage(textMessage);
                                            }
                                            else
                                            {
                                                textMessage = CommandCids.OperationFailedMsg;
                                            }
                                            messageConfirm = true;
                                            break;
                                        #endregion

                                        // The text formats the unknown id into
                                        // UnsupportedCommandMsg, and msgStr grows by one note per
                                        // such row. rootBool stays false, so later rows still run.
                                        default:
                                            textMessage = String.Format(CommandCids.UnsupportedCommandMsg, requestId);
                                            msgStr += String.Format(CommandCids.NotServiceCidCmdInfo, command, deviceIPAddress);
                                            break;
                                    }
                                }

                                #region  是否下发重复的响铃器命令
                                // The entry is stored after every row, cache replays included, so
                                // it always describes the latest row handled for this device.
                                // Errors here are swallowed. The text is stored before the
                                // empty-text default below is applied.
                                try
                                {
                                    if (!dicBellMsg.ContainsKey(deviceID))
                                    {
                                        BellResultMsg model = new BellResultMsg();
                                        model.BellMessage = command;
                                        model.UpdateMainScreen = UpdateMainScreenStatus;
                                        model.ReslutSoundMessage = soundMessage;
                                        model.ReslutTextMessage = textMessage;
                                        dicBellMsg.Add(deviceID, model);
                                    }
                                    else
                                    {
                                        if (dicBellMsg[deviceID] == null)
                                        {
                                            dicBellMsg.Add(deviceID, new BellResultMsg() { BellMessage = command });
                                        }
                                        // An existing entry is updated in place with this command
                                        // and its replies.
                                        dicBellMsg[deviceID].BellMessage = command;
                                        dicBellMsg[deviceID].UpdateMainScreen = UpdateMainScreenStatus;
                                        dicBellMsg[deviceID].ReslutSoundMessage = soundMessage;
                                        dicBellMsg[deviceID].ReslutTextMessage = textMessage;
                                    }

                                }
                                catch
                                {
                                }
                                #endregion
                            #endregion
                            }
                            #endregion
                            // Any row ending with empty text gets HasRecivedCommandMsg here; that
                            // includes "41", a successful "59" and an empty row.
                            if (CommonHelper.IsNullOrEmpty(textMessage))
                            {
                                textMessage = CommandCids.HasRecivedCommandMsg;
                            }

                            // Only the last row sends, so the device gets one reply per command.
                            // It carries the text, sound and messageConfirm the rows left behind,
                            // plus bzCardID from ParseKeys.
                            if (number == commandHostArray.Length)
                            {
                                SendMsgToBellDevice(replyCode, deviceID, jxd_ax_ole_bzq, textMessage, soundMessage, bzCardID, messageConfirm);
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                // The error reply is built from the prefix, separator and suffix fields around the
                // reply head and device ID; both are empty if the exception came before they were
                // parsed.
                string errorMsg = errorReplyPrefix + replyCode + errorReplySeparator + deviceID + errorReplySuffix;
                // The UTF-8 bytes go to acceptData on the control passed in. Its return value is
                // passed to JXDSendRestMSG and written into the error log.
                uint errorNumber = jxd_ax_ole_bzq.acceptData(Encoding.UTF8.GetBytes(errorMsg), (uint)errorMsg.Length);
                JXDSendRestMSG(jxd_ax_ole_bzq, errorMsg, errorNumber);

                // The exception details are logged at INFO, then the error reply and acceptData's
                // return value at ERROR.
                _common.WriteLog(Common.LogLevel.INFO, "Exception:" + CommonHelper.GetExceptionMsg(e));
                _common.WriteLog(Common.LogLevel.ERROR, "发送命令异常:" + errorMsg + "-是否发送成功：" + errorNumber);
            }
        }
    }
}
