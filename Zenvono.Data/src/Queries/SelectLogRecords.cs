/*
 * Offers several asynchronous filters over LogRecords. Each appends a where clause to one shared
 * base query and hands the result to a new LogRecordDataMapper, and the rows arrive through
 * SelectComplete. Dates go in invariant format between Constants.DateDelimiter, and keys pass
 * through QuoteText.
 */
using System;
using System.Globalization;

using Zenvono.Common;
using Zenvono.BusinessObjects;

namespace Zenvono.Data.Queries
{
	public class SelectLogRecords : AsynchronousExecute
	{
		private string baseSQL = " select LR.* " +
																" from LogRecords LR";

		/// <summary>
		/// Both ends are inclusive, and the times of day count as they are given.
		/// </summary>
		public void SelectByDates(DateTime StartDate, DateTime EndDate)
		{
			string query;
			query = baseSQL + " where  Timestamp >= " +
				Constants.DateDelimiter +
				StartDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter + " and    Timestamp <= " +
				Constants.DateDelimiter + EndDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter;
			Select(query, new LogRecordDataMapper());
		}

		public void SelectByKey(string LogRecordKey)
		{
			string query;
			query = baseSQL +
				" where  LR.[Key] = " +
				QuoteText(LogRecordKey);
			Select(query, new LogRecordDataMapper());
		}

		/// <summary>
		/// Finds the log records linked to one cycle report through a subquery on the link table.
		/// </summary>
		public void SelectByCycleReport(string CycleReportKey)
		{
			string query;
			query = baseSQL +
				" where LR.[Key] in ( select LogRecordKey from CycleReportLogRecords where CycleReportKey = " +
				QuoteText(CycleReportKey) + ")";
			Select(query, new LogRecordDataMapper());
		}

		public void SelectByKeys(string [] LogRecordKeys)
		{
			string queryList = string.Empty;

			// QuoteText never returns an empty string, so the separator goes before every key
			// after the first. For example, two keys give two quoted literals joined by a comma
			// and a space.
			foreach (string key in LogRecordKeys)
			{
				if (!queryList.Equals(string.Empty))
					queryList += ", ";

				queryList += QuoteText(key);
			}

			queryList = baseSQL + 
				" where  LR.[Key] in (" + 
				queryList + ")";

			Select(queryList, new LogRecordDataMapper());
		}

		/// <summary>
		/// All four bounds are inclusive, and the log numbers are written as plain integers.
		/// </summary>
		public void SelectByDateAndLogNumber(DateTime StartDate, DateTime EndDate, int StartLogNumber, int EndLogNumber)
		{
			string query;

			query = baseSQL +
				" where  Timestamp >= " +
				Constants.DateDelimiter + StartDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
				" and    Timestamp <= " +
				Constants.DateDelimiter + EndDate.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
				" and\t  LogNumber >= " + StartLogNumber +
				" and\t  LogNumber <= " + EndLogNumber;

			Select(query, new LogRecordDataMapper());
		}

		private static string QuoteText(object value)
		{
			string quote = Constants.DoubleQuote.ToString();
			return quote + Convert.ToString(value).Replace(quote, quote + quote) + quote;
		}
	}
}
