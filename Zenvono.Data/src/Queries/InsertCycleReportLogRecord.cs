/*
 * Synchronously inserts one row linking a cycle report key to a log record key and returns the
 * number of rows inserted. Both keys are quoted with QuoteText, and any failure is logged and
 * yields 0 instead of an exception.
 */
using System;

using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;

namespace Zenvono.Data.Queries
{
	public class InsertCycleReportLogRecord : SynchronousExecute
	{
		private string _logKey = string.Empty;
		private string _rptKey = string.Empty;

		public InsertCycleReportLogRecord(string CycleReportKey, string LogRecordKey)
		{
			_rptKey = CycleReportKey;
			_logKey = LogRecordKey;
		}
		
		public int Insert()
		{
			int retValue = 0;
			string sSQLStatement = "insert into CycleReportLogRecords (CycleReportKey, LogRecordKey) values (" +
				QuoteText(_rptKey) + ", " +
				QuoteText(_logKey) + ")";

			try
			{
				retValue = Insert(sSQLStatement);
			}

			catch (Exception e)
			{
				ErrorHandler.GetInstance().LogException("InsertCycleReportLogRecord", e);
			}

			// 1 after a normal insert, and 0 when the insert threw.
			return retValue;
		}

		private static string QuoteText(object value)
		{
			string quote = Constants.DoubleQuote.ToString();
			return quote + Convert.ToString(value).Replace(quote, quote + quote) + quote;
		}
	}
}
