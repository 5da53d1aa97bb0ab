/*
 * Holds a device's IP address and ID, both starting as empty strings.
 */
namespace BribeRo.DelegateModel
{
	public class BellDeviceInfo
	{
		public string strDeviceIPAddress;

		public string strDeviceID;

		public BellDeviceInfo()
		{
			strDeviceIPAddress = "";
			strDeviceID = "";
		}
	}
}
