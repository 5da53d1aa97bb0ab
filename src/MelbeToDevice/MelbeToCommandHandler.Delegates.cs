namespace BribeRo.MelbeToDevice
{
    internal partial class MelbeToCommandHandler
    {
        /// <summary>
        /// 设备命令的信息行与应答文本
        /// </summary>
        public delegate void InfoEventHandler(string info, string reply);

        /// <summary>
        /// 收到设备命令时的通知：端口、设备号、计数与附带数据
        /// </summary>
        public delegate void PGEventHandler(int port, int id, int count, object data);
    }
}
