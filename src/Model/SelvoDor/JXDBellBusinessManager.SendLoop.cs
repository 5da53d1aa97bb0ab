/*
 * Pushes bell commands to devices through the axBZQ_JXD_WIFI control. SendToAllEquipmentAsync
 * visits each entry of allAnjubaoEquList, while MessageSendLoopAsync polls BellList every second,
 * sends its oldest unsent message and removes it once senddata returns 1. The async void starters
 * swallow exceptions, and isSendLoopStarted keeps the loop from starting twice.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Runtime;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AxBZQ_JXD_WIFILib;
using BribeRo.StaticVariables;
using Timer = System.Timers.Timer;

namespace BribeRo.Model.SelvoDor
{
	public partial class JXDBellBusinessManager
	{
		private async void SendToAllEquipment()
		{
			try
			{
				await SendToAllEquipmentAsync();
			}
			catch
			{
			}
		}

		private async Task SendToAllEquipmentAsync()
		{
			try
			{
				foreach (Equ equ in allAnjubaoEquList)
				{
					// The mode flag picks SendJXDMessage with a 1-second pause, or raw senddata
					// with a 5-second pause per device.
					if (PublicVariables.SendMsgDBMode)
					{
						SendJXDMessage(equ.m_nEquNo.ToString(), "");
						await Task.Delay(1000);
					}
					else
					{
						string command = string.Format("", equ.m_nEquPort, equ.m_nEquNo) + "";
						int length = Encoding.Default.GetByteCount(command);
						axBZQ_JXD_WIFI.senddata(command, length);
						await Task.Delay(5000);
					}
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private async void StartMessageSendLoop()
		{
			try
			{
				if (!isSendLoopStarted)
				{
					// The flag is set before awaiting, so a repeat call while the loop runs
					// returns at once.
					isSendLoopStarted = true;
					await MessageSendLoopAsync();
				}
			}
			catch
			{
			}
		}

		private async Task MessageSendLoopAsync()
		{
			while (true)
			{
				BellMsgInfo msg = null;
				try
				{
					await Task.Delay(1000);
					// A send whose result is not 1 leaves the message unsent in BellList, so it is
					// retried on the next tick.
					msg = BellList.OrderBy(m => m.MsgTime).FirstOrDefault(m => !m.SendFlag);
					if (msg != null && axBZQ_JXD_WIFI != null)
					{
						if (axBZQ_JXD_WIFI.senddata(msg.MsgContent, msg.MsgLen) == 1)
						{
							msg.SendFlag = true;
							try
							{
								BellList.Remove(msg);
							}
							catch
							{
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		public delegate void MESSAGE_CALLBACK_IF8Config(return_state sender);
	}
}
