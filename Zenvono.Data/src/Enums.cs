/*
 * Lists the cycle report attributes that the distinct-value query switches on to pick columns.
 */
using Zenvono.BusinessObjects;
using Zenvono.Common;

namespace Zenvono.Data
{
	public class Enums
	{
		public Enums()
		{
		}
		public enum CycleReportAttributes
		{
			MachineStation,
			Date,
			Operator,
			Patient,
			Physician,
			Scope
		}
	}
}
