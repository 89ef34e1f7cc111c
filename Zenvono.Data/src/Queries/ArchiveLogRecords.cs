/*
 * Moves log records with a Timestamp before a given date from LogRecords into ArchiveLogRecords
 * within one transaction on the shared connection. The insert copies all ten columns of each such
 * record whose Key is not yet archived. Only if it copied at least one row does the delete remove
 * every LogRecords row older than the date. The work commits when the delete removed rows and
 * rolls back otherwise, and the return value is the delete count or 0; failures roll back, are
 * logged and rethrown.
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
	public class ArchiveLogRecords
	{
		/// <summary>
		/// The cutoff, compared with a strict less-than in both statements and written in invariant
		/// culture between Constants.DateDelimiter.
		/// </summary>
		private DateTime _date = DateTime.MinValue;

		public ArchiveLogRecords(DateTime ArchiveDate)
		{
			_date = ArchiveDate;
		}

		public int Insert()
		{
			int retValue = 0;
			string sSQLStatement = string.Empty;

			sSQLStatement = sSQLStatement +
				" insert into ArchiveLogRecords" +
				" ( [Key], RecordType, IsAlarm, LogNumber, MachineID, Station, [Text], Program, Data, [Timestamp] ) " +
				" select " +
				"LogRecords.Key, LogRecords.RecordType, LogRecords.IsAlarm, " +
				"LogRecords.LogNumber, LogRecords.MachineID, LogRecords.Station, LogRecords.Text, " +
				"LogRecords.Program, LogRecords.Data, LogRecords.Timestamp " +
				" from\t" +
				"LogRecords " +
				" where  LogRecords.Timestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter +
				" and    LogRecords.Key not in ( select [Key] from ArchiveLogRecords)";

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

				ErrorHandler.GetInstance().LogException("ArchiveLogRecords Insert Error: ", e);

				throw;
			}

			// Example: 7 rows are copied, so this branch runs, and the delete's own count replaces
			// 7 as the value checked below and returned.
			if (retValue > 0)
			{
				sSQLStatement = " delete from LogRecords" +
					"  where       LogRecords.Timestamp < " + Constants.DateDelimiter + _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter;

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

					ErrorHandler.GetInstance().LogException("ArchiveLogRecords Delete Error: ", e);

					throw;
				}
			}

			// When the insert copied nothing, retValue is still 0 and the rollback simply ends the
			// empty transaction.
			if (retValue > 0)
				aTransaction.Commit();
			else
				aTransaction.Rollback();

			aTransaction.Dispose();
			
			return retValue;
		}
	}
}
