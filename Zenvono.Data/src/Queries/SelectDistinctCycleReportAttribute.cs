/*
 * Returns the distinct values of one CycleReports column, or of the MachineID and Station pair,
 * chosen by attribute. It runs a synchronous select whose UntypedDataMapper receives the
 * ConsumeErrors flag.
 */
using System;
using System.Collections;
using Zenvono.BusinessObjects;
using Zenvono.Common;

namespace Zenvono.Data.Queries
{
	public class SelectDistinctCycleReportAttribute : SynchronousExecute
	{
		public ArrayList Select(Enums.CycleReportAttributes Attribute, bool ConsumeErrors)
		{
			// get the operation SQL
			string SQL = "select distinct ";
			// Each of the six attributes has a case; any other value leaves no column between
			// distinct and from.
			switch (Attribute)
			{
				case Enums.CycleReportAttributes.Date:
					SQL += "StartTimestamp";
					break;
				case Enums.CycleReportAttributes.MachineStation:
					SQL += "MachineID, Station";
					break;
				case Enums.CycleReportAttributes.Operator:
					SQL += "OperatorID";
					break;
				case Enums.CycleReportAttributes.Patient:
					SQL += "PatientID";
					break;
				case Enums.CycleReportAttributes.Physician:
					SQL += "PhysicianID";
					break;
				case Enums.CycleReportAttributes.Scope:
					SQL += "ScopeID";
					break;
			}
			SQL += " from CycleReports";

			return base.Select(SQL, new UntypedDataMapper(ConsumeErrors));
		}
	}
}
