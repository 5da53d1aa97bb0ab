/*
 * Helper members for the JXD bell manager. They hook the ActiveX control's state reports, read
 * fields from an already split command line, and shape text for the bell's screen and speech. They
 * also resend leftover bytes, prune the message queue and retry an alarm. OnControlState writes
 * the reported state into the state field, but only once JoinControl has attached it to
 * errormessage. SearchInstruction finds a field by looking up its key type's prefix in
 * KeyIdentifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AxBZQ_JXD_WIFILib;
using BribeRo.StaticVariables;

namespace BribeRo.Model.SelvoDor
{
    public partial class JXDBellBusinessManager
    {
        private Common _common = new Common();

        /// <summary>
        /// 处理命令出错时回复门铃的文本：errorReplyPrefix + 命令头 + errorReplySeparator + 门铃ID + errorReplySuffix
        /// </summary>
        private string errorReplyPrefix = "";
        /// <summary>
        /// With the empty prefix these parts give a reply such as "ABC-12-ERROR" for command head
        /// "ABC" and bell ID 12.
        /// </summary>
        private string errorReplySeparator = "-";
        private string errorReplySuffix = "-ERROR";

        /// <summary>
        /// 控件用 errormessage 回报 getState 的结果，格式为 "State=" 加状态值
        /// </summary>
        private const string StateMessageHead = "State=";

        /// <summary>
        /// 命令行中其余字段的标识，字段写作 标识+值，例如 GID=12；卡号、钟种与门铃消息由 ParseKeys/GetKeyValue 按名称读取
        /// </summary>
        private static readonly Dictionary<KeyType, string> KeyIdentifiers = new Dictionary<KeyType, string>
        {
            { KeyType.ChangeRoom, "R=" },
            { KeyType.ReplaceService, "N=" },
            { KeyType.OperationClockType, "O=" },
            { KeyType.CPAEstimateNum, "A=" },
            { KeyType.MalePAIChengZhong, "M=" },
            { KeyType.FemalePAIChengZhong, "F=" },
            { KeyType.AnyJiShiCount, "Y=" },
            { KeyType.GoodsCount, "CNTs=" },
            { KeyType.GoodsID, "GID=" },
            { KeyType.CardQueryCCN, "CCN=" },
            { KeyType.CardQueryPCN, "PCN=" }
        };

        #region 控件
        /// <summary>
        /// 与控件连接：控件回报的状态写入 state，并启动消息队列的发送
        /// </summary>
        private void JoinControl()
        {
            // Removing before adding keeps a repeated JoinControl from subscribing OnControlState
            // twice, which would handle every report twice.
            this.axBZQ_JXD_WIFI.errormessage -= this.OnControlState;
            this.axBZQ_JXD_WIFI.errormessage += this.OnControlState;
            this.StartMessageSendLoop();
        }

        private void OnControlState(object sender, _DBZQ_JXD_WIFIEvents_errormessageEvent e)
        {
            int value;
            // Only "State=" followed by an int changes state: "State=0" sets 0, while "State=x" or
            // any other message leaves state as it was; StartsWith(string) here compares using the
            // current culture.
            if (e.strMsg.StartsWith(StateMessageHead) && int.TryParse(e.strMsg.Substring(StateMessageHead.Length), out value))
            {
                this.state = value;
            }
        }

        /// <summary>
        /// 循环发送消息的任务
        /// </summary>
        private class LoopTask
        {
            /// <summary>
            /// LoopTask keeps the manager only to call MessageSendLoopAsync; Start returns that
            /// task without awaiting it.
            /// </summary>
            private readonly JXDBellBusinessManager manager;

            public LoopTask(JXDBellBusinessManager manager)
            {
                this.manager = manager;
            }

            public Task Start()
            {
                return this.manager.MessageSendLoopAsync();
            }
        }
        #endregion

        #region 命令解析
        /// <summary>
        /// 取第一个以该种标识开头的字段的值，没有时为空
        /// </summary>
        private string SearchInstruction(string[] fields, KeyType keyType)
        {
            // The indexer throws KeyNotFoundException for GuestKey through DeviceKey, since those
            // five types have no identifier here and are read by name instead.
            string identifier = KeyIdentifiers[keyType];
            // The first matching field wins, so "GID=12" gives "12"; no matching field gives an
            // empty string, not null.
            string field = fields.FirstOrDefault(p => p.StartsWith(identifier));
            return field == null ? "" : field.Substring(identifier.Length);
        }

        /// <summary>
        /// IsKeyName needs the whole trimmed name to equal key, ignoring case, while MatchesKeyName
        /// needs only its start: for " gid " and "GID" both are true, and for "GIDX" only
        /// MatchesKeyName is.
        /// </summary>
        private bool IsKeyName(string name, string key)
        {
            return string.Equals(name.Trim(), key, StringComparison.OrdinalIgnoreCase);
        }

        private bool MatchesKeyName(string name, string key)
        {
            return name.Trim().StartsWith(key, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region 文本
        private string LoadString(int id)
        {
            return HiddenStringTable.GetString(id);
        }

        private Encoding GetTextEncoding()
        {
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core and later, so the byte counts below depend on the runtime.
            return Encoding.Default;
        }

        private int GetByteCount(Encoding encoding, string text)
        {
            return encoding.GetByteCount(text);
        }

        private bool IsEmptyText(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        /// <summary>
        /// 门铃显示的文本：")#" 换成换行（0版门铃自己识别 ")#"）
        /// </summary>
        private string GetReplaceMessage(string text)
        {
            // With BellVsrsion 0 the text passes unchanged; any other value turns each ")#" into a
            // carriage return, so "a)#b" becomes "a\rb".
            return PublicVariables.BellVsrsion == 0 ? text : text.Replace(")#", "\r");
        }

        /// <summary>
        /// 播报用的文本：换行标记读作停顿
        /// </summary>
        private string GetTTSHasString(string text)
        {
            // Each ")#" becomes a full-width comma, whatever the bell version.
            return text.Replace(")#", "，");
        }

        /// <summary>
        /// 查询结果在门铃上按行显示：每个 result 换行
        /// </summary>
        private string JXDMessageAppendText(string text)
        {
            // The ")#" replacement runs first, then every "result" becomes "\r"; the match is
            // case-sensitive and also hits "result" inside a longer word.
            return this.GetReplaceMessage(text).Replace("result", "\r");
        }

        /// <summary>
        /// 按系统代码页字节数截取文本的开头部分
        /// </summary>
        private string GetSubStringByByte(string text, int maxBytes)
        {
            // Adds one char at a time and stops at the first char that would push the byte count
            // past maxBytes, so a multibyte character is never split. With 2-byte chars and
            // maxBytes 5, two chars fit (4 bytes) and a third would make 6; maxBytes 0 or less
            // gives "".
            string result = "";
            foreach (char c in text)
            {
                if (this.GetByteCount(this.GetTextEncoding(), result + c) > maxBytes)
                {
                    break;
                }
                result = result + c;
            }
            return result;
        }
        #endregion

        #region 发送
        /// <summary>
        /// 控件只接收了部分字节时，补发其余的字节
        /// </summary>
        private void JXDSendRestMSG(AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string msg, uint sentCount)
        {
            // sentCount counts UTF-8 bytes of msg: for a 10-byte msg with sentCount 4, bytes 4 to
            // 9 go out with length 6, and nothing is sent once sentCount reaches 10.
            byte[] bytes = Encoding.UTF8.GetBytes(msg);
            if (sentCount < bytes.Length)
            {
                jxd_ax_ole_bzq.acceptData(bytes.Skip((int)sentCount).ToArray(), (uint)(bytes.Length - sentCount));
            }
        }

        /// <summary>
        /// 清除队列中超过 iTime 秒仍未发出的消息，新的主屏信息排在其后
        /// </summary>
        private void TimingClearRom(string mainScreenInfo)
        {
            // Only unsent messages older than iTime seconds are removed, and sent ones stay
            // whatever their age; with iTime 30, an unsent message queued 31 seconds ago is
            // dropped.
            this.BellList.RemoveAll(m => !m.SendFlag && m.MsgTime.AddSeconds(this.iTime) < DateTime.Now);
        }

        /// <summary>
        /// 告警设置失败时重试，最多 level 次
        /// </summary>
        private bool Retry(string devicePort, string deviceNo, AxBZQ_JXD_WIFI jxd_ax_ole_bzq, string reultMsg, int level)
        {
            // A level of 0 or less makes no attempt and returns false; each try parses reultMsg as
            // the int second argument of SetRoomAlarm, so non-numeric text throws FormatException
            // on the first try.
            for (int i = 0; i < level; i++)
            {
                if (jxd_ax_ole_bzq.SetRoomAlarm(0, int.Parse(reultMsg), 0))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 数据下载
        /// <summary>
        /// 下载结束：不再处于发送数据包状态
        /// </summary>
        private void OnEndSetUI()
        {
            this.IsSendingPackage = false;
        }
        #endregion
    }
}
