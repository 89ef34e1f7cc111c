/*
 * Reads cycle reports joined to their log records, filtered by a date range or by a single key.
 * The built SQL goes to the asynchronous base Select with a CycleReportDataMapper.
 */
using System;
using System.Globalization;
using Zenvono.BusinessObjects;
using Zenvono.Common;

namespace Zenvono.Data.Queries
{
	public class SelectCycleReports : AsynchronousExecute
	{
		private string baseSQL = @" select CR.*, LR.*  from   CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR";
		/// <summary>
		/// Begins with and, so it must follow a where clause; ordering by CR.Key keeps each
		/// report's log rows together.
		/// </summary>
		private string joinSQL = @" and    CR.[Key] = CRLR.CycleReportKey and    CRLR.LogRecordKey = LR.[Key] order by CR.[Key]";
		
		public void SelectByDates(DateTime StartDate, DateTime EndDate)
		{	
			// A report matches only if it starts on or after StartDate and also ends on or before
			// EndDate.
			string SQL=baseSQL
				+ " where  StartTimestamp >= "
				+ Constants.DateDelimiter
				+ StartDate.ToString(CultureInfo.InvariantCulture)
				+ Constants.DateDelimiter
				+ " and    EndTimestamp   <= "
				+ Constants.DateDelimiter
				+ EndDate.ToString(CultureInfo.InvariantCulture)
				+ Constants.DateDelimiter
				+ joinSQL;

			base.Select(SQL,new CycleReportDataMapper());
		}
		public void SelectByKey(string CycleReportKey)
		{
			string SQL=baseSQL
				+ " where  CR.[Key] = "
				+ Constants.DoubleQuote
				+ (CycleReportKey ?? string.Empty).Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote)
				+ Constants.DoubleQuote
				+ joinSQL;

			base.Select(SQL,new CycleReportDataMapper());
		}
	}
}
