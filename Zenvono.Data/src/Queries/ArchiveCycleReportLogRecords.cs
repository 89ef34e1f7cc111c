/*
 * Moves the links between cycle reports and log records for reports that started before a given
 * date into the archive link table, inside one transaction on the shared connection. The insert
 * copies only links whose log record key is not yet archived. When it copies at least one, the
 * delete removes every link of those older reports. The transaction commits only if the delete
 * removed rows, and Insert returns the delete count, or 0 when nothing was copied or deleted.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.AccessClient;
using System.Data.OleDb;
using Zenvono.Common;
using Zenvono.Data;


namespace Zenvono.Data.Queries
{
	public class ArchiveCycleReportLogRecords
	{
		/// <summary>
		/// The cutoff. Reports whose StartTimestamp is strictly earlier are archived, and the date
		/// is written in invariant culture between Constants.DateDelimiter.
		/// </summary>
		private DateTime _date = DateTime.MinValue;

		public ArchiveCycleReportLogRecords(DateTime ArchiveDate)
		{
			_date = ArchiveDate;
		}

		public int Insert()
		{
			int retValue = 0;
			string sSQLStatement = string.Empty;

			sSQLStatement = sSQLStatement +
				" insert into ArchiveCycleReportLogRecords" +
				" ( CycleReportKey, LogRecordKey ) " +
				" select\t\t" +
				" CycleReportLogRecords.CycleReportKey, CycleReportLogRecords.LogRecordKey  " +
				" from\t" +
				"     CycleReportLogRecords  " +
				" where\t\t" +
				" CycleReportKey in (" +
				"  select\t" +
				"[Key] " +
				" from\t\t" +
				"CycleReports " +
				" where " +
				"   StartTimestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter + ") and " +
				"        LogRecordKey not in ( Select LogRecordKey from ArchiveCycleReportLogRecords)";

			// Turns the tabs used for layout in the literals into spaces before the text is sent.
			sSQLStatement = sSQLStatement.Replace("\t", " ");

			AccessConnection connection = Connection.GetInstance();
			OleDbTransaction aTransaction = null;
			try
			{
				connection.Open();
				aTransaction = (OleDbTransaction)connection.BeginTransaction();

				using (AccessCommand myCommand = new AccessCommand())
				{
					myCommand.Connection = connection;
					myCommand.CommandType = CommandType.Text;
					myCommand.CommandText = sSQLStatement;
					myCommand.Transaction = aTransaction;
					retValue = myCommand.ExecuteNonQuery();
				}
			}
			catch (Exception e)
			{
				// Null if Open or BeginTransaction threw; then there is nothing to roll back.
				if (aTransaction != null)
					aTransaction.Rollback();
				ErrorHandler.GetInstance().LogException("ArchiveCycleReportLogRecords Insert Error: ", e);
				// After the rollback and the log entry, the exception goes on to the caller
				// unchanged.
				throw;
			}

			// Example: 4 links are copied, so the delete runs; if it removes 4 rows, retValue
			// becomes 4 and the commit below follows.
			if (retValue > 0)
			{
				sSQLStatement = " delete from" +
					"\t CycleReportLogRecords  " +
					" where\t\t" +
					" CycleReportKey in (" +
					"  select\t" +
					"[Key] " +
					" from\t\t" +
					"CycleReports " +
					" where " +
                   "   StartTimestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter + ")";

				sSQLStatement = sSQLStatement.Replace("\t", " ");

				try
				{
					using (AccessCommand myCommand = new AccessCommand())
					{
						myCommand.Connection = connection;
						myCommand.CommandType = CommandType.Text;
						myCommand.CommandText = sSQLStatement;
						myCommand.Transaction = aTransaction;

						retValue = myCommand.ExecuteNonQuery();
					}
				}
				catch (Exception e)
				{
					aTransaction.Rollback();

					ErrorHandler.GetInstance().LogException("ArchiveCycleReportLogRecords Delete Error: ", e);

					throw;
				}
			}

			// retValue is the delete count when the delete ran, and otherwise the insert count of
			// 0. So links that were copied while the delete removed nothing are rolled back as
			// well.
			if (retValue > 0)
				aTransaction.Commit();
			else
				aTransaction.Rollback();

			aTransaction.Dispose();
			

			return retValue;
		}
	}
}
