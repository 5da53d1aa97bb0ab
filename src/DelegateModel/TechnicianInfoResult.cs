/*
 * Holds a number and ISex, which starts at 2.
 */
namespace BribeRo.DelegateModel
{
	public class TechnicianInfoResult
	{
		public uint uintJiShiNumber;

		public int ISex;

		public TechnicianInfoResult()
		{
			ISex = 2;
		}
	}
}
