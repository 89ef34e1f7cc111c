/*
 * Asynchronously selects the cycle reports for one scope ID, each joined through the link table to
 * its log records. Rows are ordered by report key and arrive through SelectComplete.
 */
using System;
using System.Globalization;

using Zenvono.BusinessObjects;
using Zenvono.Data;

namespace Zenvono.Data.Queries
{
	public class SelectCycleReportsByScope : AsynchronousExecute, ISelectQuery
	{
		public void Select(object ScopeID)
		{
			string sSQLStatement = " select CR.*, LR.* ";
			sSQLStatement = sSQLStatement + " from ";
			sSQLStatement = sSQLStatement + "	CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR ";
			sSQLStatement = sSQLStatement + " where ";
			sSQLStatement = sSQLStatement + " ScopeID = " + NumericValue(ScopeID);
			sSQLStatement = sSQLStatement + " and    CR.[Key] = CRLR.CycleReportKey ";
			sSQLStatement = sSQLStatement + " and    CRLR.LogRecordKey = LR.[Key] ";
			sSQLStatement = sSQLStatement + " order by CR.[Key]";

			Select(sSQLStatement, new CycleReportDataMapper());
		}

		/// <summary>
		/// Writes the ID in invariant decimal form, so 3.5 stays 3.5 under a comma culture. Null
		/// becomes 0, and non-numeric text throws here.
		/// </summary>
		private static string NumericValue(object value)
		{
			return Convert.ToDecimal(value).ToString(CultureInfo.InvariantCulture);
		}
	}
}
