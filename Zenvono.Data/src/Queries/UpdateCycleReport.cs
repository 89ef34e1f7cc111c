using System;
using Zenvono.BusinessObjects;
using Zenvono.Common;

namespace Zenvono.Data.Queries
{
	/// <summary>
	/// Writes every field of one CycleReport back to its row, found by Key.
	/// </summary>
	public class UpdateCycleReport : AsynchronousExecute, IUpdateQuery
	{
		private CycleReport _report = null;

		public UpdateCycleReport(CycleReport Record)
		{
			_report = Record;
		}

		/// <summary>
		/// Errors in building the update are logged and rethrown; errors in running it arrive
		/// through DataException.
		/// </summary>
		public void Update()
		{
			try
			{
				string c = "MachineID,Station,StartTimestamp,EndTimestamp,CycleCount,DisinfectantCycleCount,OperatorID,PatientID,PhysicianID,ScopeID,SSGRatio";
				// One value for each column, in the same order, then the Key; each is bound to a ?
				// in turn, so commas or quotes in the text and the date format do not matter.
				object[] v = { _report.MachineID, _report.Station ?? string.Empty, _report.StartTimestamp, _report.EndTimestamp,
					_report.CycleCount, _report.DisinfectantCycleCount, _report.OperatorID, _report.PatientID,
					_report.PhysicianID, _report.ScopeID, _report.SSGRatio ?? string.Empty, _report.Key ?? string.Empty };
				string[] carr = c.Split(",".ToCharArray());
				string sql = string.Empty;
				for (int i = 0; i < carr.Length; i++)
				{
					if (!sql.Equals(string.Empty))
						sql += ", ";
					sql = sql + carr[i].Trim() + "=?";
				}
				// A null Key matches only a row whose key is empty.
				sql = "update CycleReports set " + sql + " where Key=?";
				Update(sql, v);
			}
			catch (Exception exception)
			{
				ErrorHandler.GetInstance().LogException("UpdateCycleReport.Insert error: ", exception);
				throw;
			}
		}
	}
}
