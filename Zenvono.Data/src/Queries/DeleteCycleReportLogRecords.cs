/*
 * Deletes rows from CycleReportLogRecords through the synchronous base Delete. One overload
 * deletes all rows for a cycle report key; the other deletes the rows for a list of log record
 * keys. Each key is wrapped in DoubleQuote, with any inner DoubleQuote doubled, and any failure is
 * logged and reported as 0 rows.
 */
using System;
using System.Collections.Generic;
using Zenvono.BusinessObjects;
using Zenvono.Common;

namespace Zenvono.Data.Queries
{
	public class DeleteCycleReportLogRecords : SynchronousExecute
	{
		private string _key = string.Empty;
		/// <summary>
		/// Holds the result of the single-key Delete; the list overload uses its own local instead.
		/// </summary>
		private int rtnVal = 0;

		public int Delete(string CycleReportKey)
		{
			string SQL = string.Empty;
			SQL += " delete from CycleReportLogRecords ";
			SQL += " where  CycleReportKey=";
			SQL += Constants.DoubleQuote + (CycleReportKey ?? string.Empty).Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote) + Constants.DoubleQuote;

			try
			{
				rtnVal = base.Delete(SQL);
			}
			catch (Exception exception)
			{
				ErrorHandler.GetInstance().LogException(
				 "DeleteCycleReportLogRecords error executing SQL (" + SQL + ")", exception);
				rtnVal = 0;
			}
			return rtnVal;
		}
		public int Delete(List<string> LogRecordKeys)
		{
			int rtnVal = 0;
			// A null or empty list returns 0 without sending any SQL.
			if (LogRecordKeys != null && LogRecordKeys.Count > 0)
			{
				//create the expression to filter the LogRecordsKeys in the SQL statement
				string expression = string.Empty;
				foreach (string elem in LogRecordKeys)
				{
					// The separator goes before every key but the first, so two keys give two
					// quoted items joined by one comma.
					if (!expression.Equals(string.Empty))
						expression += ", ";
					expression = expression + Constants.DoubleQuote + (elem ?? string.Empty).Replace(Constants.DoubleQuote, Constants.DoubleQuote + Constants.DoubleQuote) + Constants.DoubleQuote;
				}
				expression = " delete from CycleReportLogRecords " + " where  LogRecordKey in (" + expression + ")";

				try
				{
					rtnVal = base.Delete(expression);
				}
				catch (Exception exception)
				{
					ErrorHandler.GetInstance().LogException(
					 "DeleteCycleReportLogRecords", exception);
					rtnVal = 0;
				}
			}
			return rtnVal;
		}
	}
}
