// Stand-in for the JXD ActiveX socket control (a device, not rebuilt here). It reports itself
// ready, accepts every call, keeps what it was sent in order so a caller can read it back, and
// raises its events when told to through AxBZQ_JXD_WIFIEventMulticaster, as the COM control does.
// getState answers through errormessage with "State=0" (ready).
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace BZQ_JXD_WIFILib
{
    /// <summary>
    /// The control's event interface.
    /// </summary>
    public interface _DBZQ_JXD_WIFIEvents
    {
        void errormessage(string strMsg, int nLen);

        void dataarrival(string strMsg, int nLen);
    }
}

namespace AxBZQ_JXD_WIFILib
{
    public delegate void _DBZQ_JXD_WIFIEvents_dataarrivalEventHandler(object sender, _DBZQ_JXD_WIFIEvents_dataarrivalEvent e);

    public delegate void _DBZQ_JXD_WIFIEvents_errormessageEventHandler(object sender, _DBZQ_JXD_WIFIEvents_errormessageEvent e);

    /// <summary>
    /// This stub derives from Control and hosts no COM object, so every method answers from this
    /// class alone; the generated ActiveX wrappers it imitates derive from AxHost and forward each
    /// call to the hosted control.
    /// </summary>
    public class AxBZQ_JXD_WIFI : Control, ISupportInitialize
    {
        private readonly AxBZQ_JXD_WIFIEventMulticaster eventMulticaster;
        private readonly List<string> sent = new List<string>();

        public AxBZQ_JXD_WIFI()
        {
            this.eventMulticaster = new AxBZQ_JXD_WIFIEventMulticaster(this);
        }

        public event _DBZQ_JXD_WIFIEvents_dataarrivalEventHandler dataarrival;

        public event _DBZQ_JXD_WIFIEvents_errormessageEventHandler errormessage;

        public int localport { get; set; }

        public bool portopen { get; set; }

        public string workset { get; set; }

        /// <summary>
        /// Every call the control was sent, in order, written as Name(arg,arg,...).
        /// </summary>
        public List<string> Sent
        {
            get
            {
                lock (this.sent)
                {
                    return new List<string>(this.sent);
                }
            }
        }

        private void Keep(string name, params object[] args)
        {
            lock (this.sent)
            {
                this.sent.Add(name + "(" + string.Join(",", args) + ")");
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public int senddata(string strData, int nLen)
        {
            this.Keep("senddata", strData);
            return 1;
        }

        public int updatedata(int nType, string strData, int nLen)
        {
            this.Keep("updatedata", nType, strData);
            return 1;
        }

        public int EquSend(int nType, string strData, int nLen)
        {
            this.Keep("EquSend", nType, strData);
            return 1;
        }

        public uint acceptData(byte[] data, uint nLen)
        {
            this.Keep("acceptData", Encoding.UTF8.GetString(data, 0, (int)nLen));
            return nLen;
        }

        public void SetIP(string strIP)
        {
            this.Keep("SetIP", strIP);
        }

        public void SetComPort(int nPort)
        {
            this.Keep("SetComPort", nPort);
        }

        public void getState()
        {
            this.eventMulticaster.errormessage("State=0", 7);
        }

        public void SetBuzhang(string strCard)
        {
            this.Keep("SetBuzhang", strCard);
        }

        public bool SetRoomLight(int nRoom, int nRed, int nGreen, int nBlue, int nFlash, int nTime)
        {
            this.Keep("SetRoomLight", nRoom, nRed, nGreen, nBlue, nFlash, nTime);
            return true;
        }

        public bool SetRoomAlarm(int nType, int nTime, int nVolume)
        {
            this.Keep("SetRoomAlarm", nType, nTime, nVolume);
            return true;
        }

        public void SetSpeech(string strText, int nVolume, int nTimes)
        {
            this.Keep("SetSpeech", strText);
        }

        public void SetContext(string strText)
        {
            this.Keep("SetContext", strText);
        }

        public void SetPacket(string strDeviceNo, string strContent)
        {
            this.Keep("SetPacket", strDeviceNo, strContent);
        }

        public void SetData(int nDeviceNo, int nType, string strContent)
        {
            this.Keep("SetData", nDeviceNo, nType, strContent);
        }

        internal void RaiseOndataarrival(object sender, _DBZQ_JXD_WIFIEvents_dataarrivalEvent e)
        {
            if (this.dataarrival != null)
            {
                this.dataarrival(sender, e);
            }
        }

        internal void RaiseOnerrormessage(object sender, _DBZQ_JXD_WIFIEvents_errormessageEvent e)
        {
            if (this.errormessage != null)
            {
                this.errormessage(sender, e);
            }
        }
    }
}
