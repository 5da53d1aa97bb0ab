// Stand-in for the MelbeTo SDK (a device DLL, not rebuilt here): the calls this library makes.
// It keeps everything it was sent (in order, in Sent), keeps the command callback registered at
// start and, when told through DeliverCommand, hands a device command to it the way the SDK
// does: command type, device id, port and the raw parameter bytes in unmanaged memory. Every
// call reports success.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace BribeRo.MelbeToDevice
{
    public static class MelbeTo_API
    {
        #region 文本常量
        public const string Success = "成功";
        public const string Fail = "失败";
        public const string CardBuZhang = "部长卡";
        public const string CardJiShi = "技师卡";
        public const string CardKeRen = "客人卡";
        public const string CardFuWuYuan = "服务员卡";
        public const string CardUnknow = "未知卡";
        public const string CardVIP = "会员卡";
        public const string TableIPAddressQuerySuccess = "房间查询成功";
        public const string TableIPAddressQueryFail = "房间查询失败";
        public const string TechnicianQueryText = "技师查询";
        #endregion

        /// <summary>
        /// 设备命令回调
        /// </summary>
        public delegate bool CommandCallback(int id, int port, int commandType, IntPtr paramBuffer, int paramLength, IntPtr userData);

        /// <summary>
        /// One call the SDK was sent.
        /// </summary>
        public class SentMessage
        {
            public string Call;
            public string IPAddress;
            public uint Port;
            public int DeviceID;
            public bool Result;
            public string Text;
            public object Data;
        }

        public static readonly List<SentMessage> Sent = new List<SentMessage>();

        private static CommandCallback commandCallback;
        private static IntPtr commandUserData;
        private static int serverPort;

        private static bool Keep(string call, string ip, uint port, int id, bool result, IntPtr content, int len, object data)
        {
            byte[] bytes = new byte[content == IntPtr.Zero || len < 0 ? 0 : len];
            if (bytes.Length > 0)
            {
                Marshal.Copy(content, bytes, 0, bytes.Length);
            }
            lock (Sent)
            {
                Sent.Add(new SentMessage { Call = call, IPAddress = ip, Port = port, DeviceID = id, Result = result, Text = Encoding.Default.GetString(bytes), Data = data });
            }
            return true;
        }

        #region 启动与停止
        public static bool StartFXTServer(IntPtr hWnd, int nPort, CommandCallback callback, IntPtr userData)
        {
            commandCallback = callback;
            commandUserData = userData;
            serverPort = nPort;
            return Keep("StartFXTServer", "", (uint)nPort, 0, true, IntPtr.Zero, 0, null);
        }

        public static void StopFXTServer()
        {
            Keep("StopFXTServer", "", (uint)serverPort, 0, true, IntPtr.Zero, 0, null);
            commandCallback = null;
            serverPort = 0;
        }

        public static bool QueryFXTDeviceState(string dstIPAddress, uint nPort, int nDeviceID)
        {
            return Keep("QueryFXTDeviceState", dstIPAddress, nPort, nDeviceID, true, IntPtr.Zero, 0, null);
        }

        /// <summary>
        /// A device sends a command: the parameter bytes are put in unmanaged memory and handed to
        /// the registered callback. Returns false when the link is not started.
        /// </summary>
        public static bool DeliverCommand(int commandType, int nDeviceID, int nPort, byte[] param)
        {
            CommandCallback callback = commandCallback;
            if (callback == null)
            {
                return false;
            }
            IntPtr buffer = Marshal.AllocHGlobal(param.Length);
            try
            {
                Marshal.Copy(param, 0, buffer, param.Length);
                return callback(nDeviceID, nPort, commandType, buffer, param.Length, commandUserData);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
        #endregion

        #region 发送与应答
        public static bool Respond_Command(int nDeviceID, int nPort, IntPtr pReply, int nReplyLen)
        {
            return Keep("Respond_Command", "", (uint)nPort, nDeviceID, true, pReply, nReplyLen, null);
        }

        public static bool SendFXTTextMsg(string dstIPAddress, uint nPort, int nDeviceID, IntPtr pContent, int nContentLen)
        {
            return Keep("SendFXTTextMsg", dstIPAddress, nPort, nDeviceID, true, pContent, nContentLen, null);
        }

        public static bool sendFXTSoundMsg(string dstIPAddress, uint nPort, int nDeviceID, IntPtr pContent, int nContentLen)
        {
            return Keep("sendFXTSoundMsg", dstIPAddress, nPort, nDeviceID, true, pContent, nContentLen, null);
        }

        public static bool Respond_SendFXTTextMsg(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, int nSoundFlag, int nUDPOrTCP, IntPtr pContent, int nContentLen)
        {
            return Keep("Respond_SendFXTTextMsg", dstIPAddress, nPort, nDeviceID, true, pContent, nContentLen, null);
        }

        public static bool Respond_ReceiveTableStatusQueryMsg(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, bool bResult, IntPtr pContent, int nContentLen)
        {
            return Keep("Respond_ReceiveTableStatusQueryMsg", dstIPAddress, nPort, nDeviceID, bResult, pContent, nContentLen, null);
        }

        public static bool Respond_ReceiveReservedQueryMsg(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, bool bResult, ref T_COMMAND_PARAM_JI_SHI staff, IntPtr pContent, int nContentLen)
        {
            return Keep("Respond_ReceiveReservedQueryMsg", dstIPAddress, nPort, nDeviceID, bResult, pContent, nContentLen, staff);
        }

        public static bool Respond_ReceiveTechnicianQueryMsg(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, bool bResult, int nStaffNumber, int nState, IntPtr pContent, int nContentLen)
        {
            return Keep("Respond_ReceiveTechnicianQueryMsg", dstIPAddress, nPort, nDeviceID, bResult, pContent, nContentLen, new int[] { nStaffNumber, nState });
        }

        public static bool Respond_IsGoodsQuery(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, bool bResult, ref T_COMMAND_PARAM_SHANG_PIN goods, IntPtr pContent, int nContentLen)
        {
            return Keep("Respond_IsGoodsQuery", dstIPAddress, nPort, nDeviceID, bResult, pContent, nContentLen, goods);
        }

        public static bool Respond_ReceiveIsTableIPAddressQueryMsg(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, bool bResult, IntPtr pContent, int nContentLen)
        {
            return Keep("Respond_ReceiveIsTableIPAddressQueryMsg", dstIPAddress, nPort, nDeviceID, bResult, pContent, nContentLen, null);
        }

        public static bool Respond_ReceiveQueryCardTypeMsg(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, int nCardType)
        {
            return Keep("Respond_ReceiveQueryCardTypeMsg", dstIPAddress, nPort, nDeviceID, true, IntPtr.Zero, 0, nCardType);
        }

        public static bool Respond_ReceiveQueryGroupGuestMsg(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, bool bResult, ref T_COMMAND_PARAM_KE_REN guests, IntPtr pContent, int nContentLen)
        {
            return Keep("Respond_ReceiveQueryGroupGuestMsg", dstIPAddress, nPort, nDeviceID, bResult, pContent, nContentLen, guests);
        }

        public static bool Respond_ReceiveCheckPaymentMsg(string dstIPAddress, uint nPort, int nReserved, int nDeviceID, bool bResult, ref T_COMMAND_PARAM_KE_REN guests, IntPtr pContent, int nContentLen)
        {
            return Keep("Respond_ReceiveCheckPaymentMsg", dstIPAddress, nPort, nDeviceID, bResult, pContent, nContentLen, guests);
        }
        #endregion
    }
}
