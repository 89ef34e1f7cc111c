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
		/// Errors are logged and not rethrown, so a failed update is silent to the caller.
		/// </summary>
		public void Update()
		{
			try
			{
				string c = "MachineID,Station,StartTimestamp,EndTimestamp,CycleCount,DisinfectantCycleCount,OperatorID,PatientID,PhysicianID,ScopeID,SSGRatio";
				string v = _report.MachineID.ToString() + ", " +
					Constants.DoubleQuote + (_report.Station ?? string.Empty).Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote) + Constants.DoubleQuote + ", " +
					Constants.DateDelimiter + _report.StartTimestamp.ToString() + Constants.DateDelimiter +
					", " + Constants.DateDelimiter + _report.EndTimestamp.ToString() + Constants.DateDelimiter + ", " +
					_report.CycleCount.ToString() + ", " + _report.DisinfectantCycleCount.ToString() + ", " +
					_report.OperatorID.ToString() + ", " + _report.PatientID.ToString() + ", " +
					_report.PhysicianID.ToString() + ", " + _report.ScopeID.ToString() + ", " +
					Constants.DoubleQuote + (_report.SSGRatio ?? string.Empty).Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote) + Constants.DoubleQuote;
				// Columns and values are paired by position after splitting on commas, so both
				// lists need exactly 11 entries in the same order.
				string[] carr = c.Split(",".ToCharArray());
				// A comma inside Station, SSGRatio or a formatted date gives extra pieces and
				// moves every later value to the wrong column.
				string[] varr = v.Split(",".ToCharArray());
				string sql = string.Empty;
				for (int i = 0; i < carr.Length; i++)
				{
					if (!sql.Equals(string.Empty))
						sql += ", ";
					sql = sql + carr[i].Trim() + "=" + varr[i].Trim();
				}
				// A null Key matches only a row whose key is empty.
				sql = "update CycleReports set " + sql + " where Key=" +
					  Constants.DoubleQuote + (_report.Key ?? string.Empty).Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote) + Constants.DoubleQuote;
				Update(sql);
			}
			catch (Exception exception)
			{
				ErrorHandler.GetInstance().LogException("UpdateCycleReport.Insert error: ", exception);
			}
		}
	}
}
