/*
 * Turns COM event callbacks from the BZQ_JXD_WIFI control into .NET events. Each sink method wraps
 * the message and its length in an argument object and passes it to the parent control's Raise
 * method, with the parent as sender.
 */
using BZQ_JXD_WIFILib;

namespace AxBZQ_JXD_WIFILib
{
	public class _DBZQ_JXD_WIFIEvents_errormessageEvent
	{
		public string strMsg;

		public int nLen;

		public _DBZQ_JXD_WIFIEvents_errormessageEvent(string strMsg, int nLen)
		{
			this.strMsg = strMsg;
			this.nLen = nLen;
		}
	}

	public class _DBZQ_JXD_WIFIEvents_dataarrivalEvent
	{
		public string strMsg;

		public int nLen;

		public _DBZQ_JXD_WIFIEvents_dataarrivalEvent(string strMsg, int nLen)
		{
			this.strMsg = strMsg;
			this.nLen = nLen;
		}
	}

	/// <summary>
	/// ClassInterfaceType.None means COM sees only the implemented event interface, with no
	/// generated class interface.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AxBZQ_JXD_WIFIEventMulticaster : _DBZQ_JXD_WIFIEvents
	{
		private AxBZQ_JXD_WIFI parent;

		public AxBZQ_JXD_WIFIEventMulticaster(AxBZQ_JXD_WIFI parent)
		{
			this.parent = parent;
		}

		public virtual void errormessage(string strMsg, int nLen)
		{
			_DBZQ_JXD_WIFIEvents_errormessageEvent e = new _DBZQ_JXD_WIFIEvents_errormessageEvent(strMsg, nLen);
			parent.RaiseOnerrormessage(parent, e);
		}

		public virtual void dataarrival(string strMsg, int nLen)
		{
			_DBZQ_JXD_WIFIEvents_dataarrivalEvent e = new _DBZQ_JXD_WIFIEvents_dataarrivalEvent(strMsg, nLen);
			parent.RaiseOndataarrival(parent, e);
		}
	}
}
