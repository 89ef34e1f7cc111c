/*
 * Asynchronously selects the cycle reports that run entirely within one calendar day, joined
 * through the link table to their log records. The rows go to a CycleReportDataMapper and arrive
 * through SelectComplete.
 */
using System;
using System.Globalization;

using Zenvono.Common;
using Zenvono.BusinessObjects;
using Zenvono.Data;

namespace Zenvono.Data.Queries
{
	public class SelectCycleReportsByDay : AsynchronousExecute, ISelectQuery
	{
		public void Select(object Day)
		{
			// Drops the time of day: a value at 14:30 becomes midnight of that day, so the range
			// runs from that midnight up to, but not including, the next. Input that Convert
			// cannot read throws here, on the caller's thread.
			DateTime date = Convert.ToDateTime(Day).Date;

			string sSQLStatement = " select CR.*, LR.* ";
			sSQLStatement = sSQLStatement + " from ";
			sSQLStatement = sSQLStatement + "	CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR ";
			sSQLStatement = sSQLStatement + " where ";
			// The date is written in the invariant month/day order, which Jet reads in any
			// culture, between the delimiters.
			sSQLStatement = sSQLStatement + " StartTimestamp >= " + Constants.DateDelimiter + date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter;
			sSQLStatement = sSQLStatement + " and    EndTimestamp   <  " + Constants.DateDelimiter + date.AddDays(1).ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter;
			sSQLStatement = sSQLStatement + " and    CR.[Key] = CRLR.CycleReportKey ";
			sSQLStatement = sSQLStatement + " and    CRLR.LogRecordKey = LR.[Key] ";
			// Gives one row per pair of report and log record; sorting by report key keeps each
			// report's rows together.
			sSQLStatement = sSQLStatement + " order by CR.[Key]";

			Select(sSQLStatement, new CycleReportDataMapper());
		}
	}
}
