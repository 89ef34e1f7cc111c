/*
 * Builds a literal insert statement for one cycle report and runs it on a background thread
 * through the inherited Insert, with no parameters. Text columns pass through QuoteText, both
 * timestamps go in invariant format between Constants.DateDelimiter, and numeric fields are
 * concatenated as they are. Errors while building the SQL are logged here, while execution errors
 * reach DataException.
 */
using System;
using System.Globalization;

using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;
using Zenvono.BusinessObjects;

namespace Zenvono.Data.Queries
{
	public class InsertCycleReport : AsynchronousExecute, IInsertQuery
	{
		private CycleReport _report = null;

		public InsertCycleReport(CycleReport report)
		{
			_report = report;
		}

		public void Insert()
		{
			try
			{
				// The twelve column names must stay in the same order as the twelve values built
				// below.
				string fld = "[Key],MachineID,Station,StartTimestamp,EndTimestamp,CycleCount,DisinfectantCycleCount,OperatorID,PatientID,PhysicianID,ScopeID,SSGRatio";
				string val = QuoteText(_report.Key) + ", "
				+ _report.MachineID + ", "
				+ QuoteText(_report.Station) + ", "
				+ Constants.DateDelimiter + _report.StartTimestamp.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter + ", "
				+ Constants.DateDelimiter + _report.EndTimestamp.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter + ", "
				+ _report.CycleCount + ", "
				+ _report.DisinfectantCycleCount + ", "
				+ _report.OperatorID + ", "
				+ _report.PatientID + ", "
				+ _report.PhysicianID + ", "
				+ _report.ScopeID + ", "
				+ QuoteText(_report.SSGRatio);
				string sSQLStatement = "insert into CycleReports (" + fld + ") values (" + val + ")";

				Insert(sSQLStatement);
			}
			catch (Exception e)
			{
				ErrorHandler.GetInstance().LogException("InsertCycleReport.Insert error: ", e);
			}
		}

		/// <summary>
		/// Wraps the value in the Constants.DoubleQuote character and doubles any occurrence inside
		/// it, so the value stays one literal. A null value gives an empty quoted literal.
		/// </summary>
		private static string QuoteText(object value)
		{
			string quote = Constants.DoubleQuote.ToString();
			return quote + Convert.ToString(value).Replace(quote, quote + quote) + quote;
		}
	}
}
