/*
 * Holds the state of a partial manager class built around the AxBZQ_JXD_WIFI control: per-key bell
 * dictionaries, package download counters, send parameters and retry indexes. The constructor
 * fetches the two static authentication strings only while they are empty, so every instance
 * shares them. It then clears the broken flag and starts the logger.
 */
#region using

using System;
using System.Collections.Generic;
using System.Threading;
using BribeRo.Model;
using AxBZQ_JXD_WIFILib;
using ZENRARENCommonFunction.Common;

#endregion using

namespace BribeRo.Model.SelvoDor
{
	public partial class JXDBellBusinessManager
	{
		private Dictionary<string, bool> dicIsCheckFull = new Dictionary<string, bool>();
		private Dictionary<string, BellResultMsg> dicBellMsg = new Dictionary<string, BellResultMsg>();
        private Dictionary<string, BellMainScreenInfoMsg> SHBellMainScreenInfo = new Dictionary<string, BellMainScreenInfoMsg>();

		private AxBZQ_JXD_WIFI axBZQ_JXD_WIFI;
		private List<BellMsgInfo> BellList = new List<BellMsgInfo>();
		private bool Is_Out_Time = false;
		private Thread t;
		private TaskList taskList;
		private bool isBroken;
		private List<Equ> allAnjubaoEquList;
		private Config config;
		private bool FileDownLoadStart;//业务线程运行中，数据下载可以进行
		private bool isSendLoopStarted;
		private bool IsSendingPackage;
		private int PackageIndex, PackageCount, PackageType, DownloadTaskTotal, TaskTypeCount, DeviceIndex;
		private object DownLoadDialog;

		/// <summary>
		/// 当前一次发送所用的参数；state 由控件的状态回报写入（-1 未知，0 就绪，1 忙）
		/// </summary>
		private int state = -1;
		private string devicePort, deviceNo, reultMsg, soundMsg, buzhangCard, msgContent;
		private bool isMainScreen;
		private int roomUseState;

		/// <summary>
		/// Static, so every instance of the manager reads and shares the same two values.
		/// </summary>
		public static string m_sBellAuthDataStr;
		public static string m_sJsBellAuthDataStr;
		private int iTime = 30;
		
		public static event MESSAGE_CALLBACK_IF8Config message_callback;
		private IF8Config ctrl_no_config;
		
		private bool blcalling = false;
		private bool binit = false;
		private int RecordOperateIndex = 0;//记录当前操作循环组播出错的数目

		private int TaskRecordIndex = 0;//记录task打印次数

		private int iRetryCount;
		private int iSendIndex;
		private int iReceiveIndex;

		/// <summary>
		/// Static, so every instance updates one shared count, unlike the per-instance
		/// TaskRunedCount below.
		/// </summary>
		public static int taskcount= 0; //任务计数

		private int TaskRunedCount;//任务计数
		public static int TaskTotalCount;
		public JXDBellBusinessManager()
		{
            // An instance skips the fetch whenever an earlier instance has already filled the
            // string.
            if (String.IsNullOrEmpty(m_sBellAuthDataStr))
            {
                this.GetAuthenticationDataV4();
            }
            if (String.IsNullOrEmpty(m_sJsBellAuthDataStr))
            {
                this.GetJsAuthenticationDataV4();
            }

			this.isBroken = false;

			// Any failure while starting the logger is swallowed, so construction still completes,
			// just without logging.
			try
			{
				if (!Logger.IsInitLogger)
				{
                    Logger.InitLogger();
				}
			}
			catch { }
		}
	}



}
