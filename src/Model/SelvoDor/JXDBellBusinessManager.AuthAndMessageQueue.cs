/*
 * Builds two authentication strings for the bell device from fixed byte sequences and stores each
 * in a shared static field. It also queues outgoing bell messages in BellList and starts a send
 * loop over this instance. The static constructor zeroes the task counters and clears both auth
 * strings, so they stay empty until the matching Get method runs. Messages are queued only while
 * PublicVariables.SendMsgDBMode is false. Small helpers append a version-dependent digit to a code
 * and turn a 0–255 value into a one-character string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using BribeRo.DelegateModel;
using BribeRo.Model.Common;
using BribeRo.StaticVariables;
using ZENRARENCommonFunction.Log;
using System.Net.Sockets;
using ZENRARENCommonFunction.Common;
using AxBZQ_JXD_WIFILib;
using System.Windows.Forms;
using System.Data;

namespace BribeRo.Model.SelvoDor
{
    public partial class JXDBellBusinessManager
    {
        #region Private
        /// <summary>
        /// 获取结信达Authentication Data
        /// </summary>
        private string GetAuthenticationDataV4()
        {
            // Stays empty if any step below throws, and that empty value is still stored in the
            // shared static field, replacing any earlier one.
            string strResult = string.Empty;
            try
            {
                // Values in this list are dropped from the range 1–47; the loop keeps every other
                // value in ascending order.
                List<int> vbunlucky = new List<int>();
                vbunlucky.Add(4);
                vbunlucky.Add(6);
                vbunlucky.Add(8);
                vbunlucky.Add(15);
                vbunlucky.Add(17);
                vbunlucky.Add(18);
                vbunlucky.Add(19);
                vbunlucky.Add(23);
                vbunlucky.Add(25);
                vbunlucky.Add(30);
                vbunlucky.Add(35);
                vbunlucky.Add(36);
                vbunlucky.Add(40);
                vbunlucky.Add(41);
                vbunlucky.Add(42);
                vbunlucky.Add(43);
                vbunlucky.Add(44);
                vbunlucky.Add(46);
                vbunlucky.Add(47);

                List<Byte> bts = new List<byte>();
                int num;
                byte num2;
                // With 19 values excluded, 28 bytes are kept, and the 0xFF appended afterwards
                // makes 29 bytes in all.
                for (num = 1; num <= 47; num++)
                {
                    if (!vbunlucky.Contains(num))
                    { 
                    num2 = (byte)num;
                    bts.Add(num2);
                    }
                }
                bts.Add((byte)0xff);
                // Each byte becomes one character of the result, in the same order.
                strResult = (string)new ASCIIEncoding().GetString(bts.ToArray());
            }
            catch
            { }

            //赋值结信达指令全局变量
            JXDBellBusinessManager.m_sBellAuthDataStr = strResult;
            return strResult;
        }
        /// <summary>
        /// 获取结信达Js Authentication Data
        /// </summary>
        private string GetJsAuthenticationDataV4()
        {
            // As in GetAuthenticationDataV4, a failure leaves this empty and the empty value is
            // still stored in m_sJsBellAuthDataStr.
            string strResult = string.Empty;
            try
            {
                // Excludes 23 values. These are the same 19 as GetAuthenticationDataV4 plus 9, 13,
                // 37 and 45, which leaves 24 bytes plus the trailing 0xFF, 25 in all.
                List<int> vbunlucky = new List<int>();
                vbunlucky.Add(4);
                vbunlucky.Add(6);
                vbunlucky.Add(8);
                vbunlucky.Add(9);
                vbunlucky.Add(13);
                vbunlucky.Add(15);
                vbunlucky.Add(17);
                vbunlucky.Add(18);
                vbunlucky.Add(19);
                vbunlucky.Add(23);
                vbunlucky.Add(25);
                vbunlucky.Add(30);
                vbunlucky.Add(35);
                vbunlucky.Add(36);
                vbunlucky.Add(37);
                vbunlucky.Add(40);
                vbunlucky.Add(41);
                vbunlucky.Add(42);
                vbunlucky.Add(43);
                vbunlucky.Add(44);
                vbunlucky.Add(45);
                vbunlucky.Add(46);
                vbunlucky.Add(47);

                List<Byte> bts = new List<byte>();
                for (int i = 0x1; i <= 47; i++)
                {
                    if (!vbunlucky.Contains(i))
                    {
                        byte by = (byte)i;
                        bts.Add(by);
                    }
                }

                bts.Add((byte)0xff);

                strResult = (string)new ASCIIEncoding().GetString(bts.ToArray());
            }
            catch { }

            //赋值结信达指令全局变量
            JXDBellBusinessManager.m_sJsBellAuthDataStr = strResult;
            return strResult;
        }
        #endregion


        #region Public

        /// <summary>
        /// static construcotr
        /// </summary>
        static JXDBellBusinessManager()
        {
            {
                // Both counters start at zero and both auth strings start empty, so readers see
                // empty strings until the Get methods above have run.
                JXDBellBusinessManager.taskcount = 0;
                JXDBellBusinessManager.TaskTotalCount = 0;
                JXDBellBusinessManager.m_sBellAuthDataStr = "";
                JXDBellBusinessManager.m_sJsBellAuthDataStr = "";
            }
        }


         
        /// <summary>
        /// 添加消息到队列
        /// </summary>
        public void AddBellMsgTask(string msgStr, int len)
        {
            // In this mode the message is discarded without queuing and without any signal to the
            // caller.
            if (PublicVariables.SendMsgDBMode == true)
            {
                return;
            }
            try
            {
                BellMsgInfo info = new BellMsgInfo();
                // MsgId is the current tick count as text, and SendFlag false marks the entry as
                // not yet sent.
                info.MsgId = DateTime.Now.Ticks.ToString();
                info.MsgContent = msgStr;
                info.MsgLen = len;
                info.SendFlag = false;
                info.MsgTime = DateTime.Now;

                // Any exception while building or adding the entry is swallowed, so a failed add
                // goes unnoticed.
                BellList.Add(info);
            }catch{}
        }
     
        /// <summary>
        /// 循环发送消息
        /// </summary>
        private async void RecyleSendMsg()
        {
            // Because the method is async void, callers cannot await the loop or observe
            // exceptions it throws.
            await new LoopTask(this).Start();

        }

        /// <summary>
        /// 停止工作标志
        /// </summary>
        private async Task StopWork()
        {
            await Task.Run(() =>
            {
                int cnt = 0;
                try
                {
                    if (PublicVariables.BellVsrsion != (int)EnumVersion.SelvoDor4) return;
               
                
                }
                catch
                {

                }

            });
        }
        /// <summary>
        /// 设置弹出框可见性
        /// </summary>
        private string SemittingPopupBoxVisibility(string code)
        {
            int num = 5;
            string returncode = code;
            // default(EnumVersion) is the enum's zero value, so any nonzero version appends "5".
            // For example, code "A1" becomes "A15"; the empty strings around the number add
            // nothing.
            if (PublicVariables.BellVsrsion != (int)default(EnumVersion))
            {
                returncode = returncode + "" + num.ToString() + "";
            }
             
              return returncode;
        }
        /// <summary>
        /// 获取Asc码
        /// </summary>
        private string GetAscStr(int valNum)
        {
            // Inputs outside 0–255 throw. Latin-1 decoding gives each value the character of
            // the same code, 128 to 255 included.
            if (valNum < 0 || valNum > 255)
            {
                throw (new Exception("Asc码范围0-255！"));
            }
            Encoding latin1Encoding = Encoding.GetEncoding("iso-8859-1");
            byte[] byteArray = new byte[] { (byte)valNum };
            // For example, 65 gives "A" and 200 gives "È".
            return latin1Encoding.GetString(byteArray);
        }
        #endregion
    }
}
