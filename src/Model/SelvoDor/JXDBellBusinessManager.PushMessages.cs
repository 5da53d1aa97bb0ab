using System;
using System.Threading.Tasks;
using BribeRo.StaticVariables;
using ZENRARENCommonFunction.Common;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Collections.Concurrent;
using AxBZQ_JXD_WIFILib;
using WindowsFormsHost = System.Windows.Forms.Integration.WindowsFormsHost;

namespace BribeRo.Model.SelvoDor
{
	/// <summary>
	/// JXD简洁版门铃业务模块
	/// </summary>
	public partial class JXDBellBusinessManager
	{
		/// <summary>
		/// 截取消息内容后推送门铃消息
		/// </summary>
		/// <param name="deviceNo"></param>
		/// <param name="type"></param>
		/// <param name="msgContent"></param>
		public async void PushBellMsgT(string deviceNo, int type, string msgContent)
		{
			// Keeps the text from the last '.' onward, dot included: "a.b.jpg" gives ".jpg".
			// A text without a '.' is kept whole.
			string content = msgContent.Substring(Math.Max(0, msgContent.LastIndexOf('.' + "")));

			await BellMsgHandleAsync(deviceNo, type, content);
		}

		/// <summary>
		/// 门铃复位
		/// </summary>
		/// <param name="deviceNo"></param>
		public async void PushBellResetMsg(string deviceNo)
		{
			// A logging failure is swallowed so that the reset below still runs.
			try
			{
				ZENRARENCommonFunction.Common.Logger.Write(ZENRARENCommonFunction.Common.LogLevel.Warn, ("BellBusinessManager[BellResetMsgDelegate]:" + deviceNo));
			}
			catch
			{

			}

			try
			{
				// The reset is only sent when the bell version is not JD_UN_DELAY.
				if (PublicVariables.BellVsrsion != (int)EnumVersion.JD_UN_DELAY)
				{
					if (ZENRARENBellDeviceManager.bellResetMsgDelegate(deviceNo) == 0)
					{
						await Task.Delay(10);
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// T_门铃呼叫逻辑++++++++++++++++++++++++
		/// </summary>
		/// <param name="deviceNo"></param>
		/// <param name="type">门铃呼叫的类型</param>
		/// <param name="msgContent"></param>
		/// <returns></returns>
		private async Task BellMsgHandleAsync(string deviceNo, int type, string msgContent)
		{
			ZENRARENBellDeviceManager.bellDownloadDataDelegate(deviceNo, type, msgContent);
		}

		/// <summary>
		/// 后台任务检查设备
		/// </summary>
		public async void StartEquipmentCheck()
		{
			// This method is async void, so no caller could observe an escaping exception; it is
			// swallowed here instead.
			try
			{
				await SendToAllEquipmentAsync();
			}
			catch
			{

			}
		}
	}
}
