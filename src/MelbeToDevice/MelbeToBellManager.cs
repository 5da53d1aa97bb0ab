using System;
using ZENRARENCommonFunction.Log;

namespace BribeRo.MelbeToDevice
{
    /// <summary>
    /// MelbeTo 门铃的启动、停止与状态查询
    /// </summary>
    public class MelbeToBellManager
    {
        #region 单实例相关
        /// <summary>
        /// 单例实例
        /// </summary>
        private static MelbeToBellManager _instance = new MelbeToBellManager();

        /// <summary>
        /// 单实例
        /// </summary>
        public static MelbeToBellManager Instance
        {
            get
            {
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// 在端口上启动门铃连接，并注册设备命令回调
        /// </summary>
        /// <param name="hwndSource">程序窗口句柄</param>
        /// <param name="nPort">通信端口</param>
        public bool StartMelbeToDevice(IntPtr hwndSource, int nPort)
        {
            // OnCommand raises both events without a null check, so they are attached before the
            // first command can arrive; removing first keeps a second start from attaching twice.
            MelbeToCommandHandler.InfoReceived -= OnInfoReceived;
            MelbeToCommandHandler.InfoReceived += OnInfoReceived;
            MelbeToCommandHandler.PGReceived -= OnPGReceived;
            MelbeToCommandHandler.PGReceived += OnPGReceived;
            return MelbeTo_API.StartFXTServer(hwndSource, nPort, (MelbeTo_API.CommandCallback)MelbeToCommandHandler.CommandCallback, IntPtr.Zero);
        }

        /// <summary>
        /// 停止门铃连接
        /// </summary>
        public void StopMelbeToDevice()
        {
            MelbeTo_API.StopFXTServer();
        }

        /// <summary>
        /// 查询设备状态
        /// </summary>
        public bool QueryDeviceState(string dstIPAddress, uint nPort, int nDeviceID)
        {
            return MelbeTo_API.QueryFXTDeviceState(dstIPAddress, nPort, nDeviceID);
        }

        private void OnInfoReceived(string info, string reply)
        {
            LogHelper.WriteInfoLog(typeof(MelbeToBellManager), "设备命令：" + info + "，应答：" + reply);
        }

        private void OnPGReceived(int port, int id, int count, object data)
        {
            LogHelper.WriteLog(typeof(MelbeToBellManager), "收到设备" + id + "的命令，端口" + port);
        }
    }
}
