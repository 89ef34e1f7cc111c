/*
 * Moves cycle reports that started before a given date from CycleReports into ArchiveCycleReports
 * inside one transaction. Insert copies the rows not yet archived. Only if it copied any does it
 * delete every CycleReports row older than the date, and it commits only when that delete also
 * removed rows. Otherwise, and on any failure, it rolls back; failures are logged through
 * ErrorHandler and rethrown.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.OleDb;
using System.Data.AccessClient;
using Zenvono.Common;

namespace Zenvono.Data.Queries
{
	public class ArchiveCycleReports
	{
		private DateTime _date = DateTime.MinValue;

		public ArchiveCycleReports(DateTime ArchiveDate)
		{
			_date = ArchiveDate;
		}

		/// <summary>
		/// Returns the count from the last statement run: the delete count after a commit, or 0
		/// after a rollback.
		/// </summary>
		public int Insert()
		{
			int rowsAffected = 0;
			string insertSql = string.Empty;
			
			insertSql += " insert into ArchiveCycleReports";
			insertSql +=" ( [Key], MachineID, Station, StartTimestamp, EndTimestamp, CycleCount, DisinfectantCycleCount, OperatorID, PatientID, PhysicianID, ScopeID, SSGRatio ) ";
			insertSql +=" select";
			insertSql +="\t\t CycleReports.Key, CycleReports.MachineID, CycleReports.Station, CycleReports.StartTimestamp, CycleReports.EndTimestamp, CycleReports.CycleCount, CycleReports.DisinfectantCycleCount, CycleReports.OperatorID, ";
			insertSql +="CycleReports.PatientID, CycleReports.PhysicianID, CycleReports.ScopeID, CycleReports.SSGRatio ";
			insertSql +=" from";
			insertSql +="\t\t CycleReports ";
			insertSql +=" where";
			insertSql +="\t\t CycleReports.StartTimestamp < ";
			insertSql +=         Constants.DateDelimiter;
			// The invariant culture's general format, month/day/year then time, keeps the cutoff
			// text independent of regional settings.
			insertSql +=         _date.ToString(CultureInfo.InvariantCulture);
			insertSql +=         Constants.DateDelimiter;
			// Keys already archived are skipped, so rerunning with the same cutoff inserts no
			// duplicate keys.
			insertSql +=" and         CycleReports.Key not in ( select [Key] from ArchiveCycleReports )";
						   
			insertSql=insertSql.Replace("\t"," ");
			AccessConnection dbConnection = Connection.GetInstance();
			OleDbTransaction dbTransaction = null;

			try
			{
				dbConnection.Open();
				dbTransaction = ( OleDbTransaction ) dbConnection.BeginTransaction();
				using ( AccessCommand dbCommand = new AccessCommand() )
				{
					dbCommand.Connection  = dbConnection;
					dbCommand.CommandType = CommandType.Text;
					dbCommand.CommandText = insertSql;
					dbCommand.Transaction = dbTransaction;

					rowsAffected = dbCommand.ExecuteNonQuery();
				}
			}
			catch(Exception exception)
			{
				// Open or BeginTransaction may throw before a transaction exists, so the rollback
				// is guarded.
				if (dbTransaction != null)
					dbTransaction.Rollback();

				ErrorHandler.GetInstance().LogException(
					"ArchiveCycleReports Insert Error: ",exception);
				// Re-throw the exception so the calling class gets it.
				throw;  
			}
			if (rowsAffected > 0)
			{
	 			// This delete has no key filter, so it also removes old rows whose keys were
	 			// already archived and were not copied this time.
	 			insertSql =   " delete from  CycleReports ";
				insertSql+=" where        CycleReports.StartTimestamp < " + Constants.DateDelimiter;
				insertSql+= _date.ToString(CultureInfo.InvariantCulture) + Constants.DateDelimiter;
				insertSql = insertSql.Replace("\t"," ");

				try
				{
					using ( AccessCommand dbCommand = new AccessCommand() )
					{
						dbCommand.Connection  = dbConnection;
						dbCommand.CommandType = CommandType.Text;
						dbCommand.CommandText = insertSql;
						dbCommand.Transaction = dbTransaction;

						rowsAffected = dbCommand.ExecuteNonQuery();
					}
				}
				catch(Exception exception)
				{
					dbTransaction.Rollback();

					ErrorHandler.GetInstance().LogException(
						"ArchiveCycleReports Delete Error: ",exception);
					// Re-throw the exception so the calling class gets it.
					throw;  
				}
			}
			// A zero delete count rolls back the archive insert as well, since both ran on the
			// same transaction.
			if ( rowsAffected > 0 )
				dbTransaction.Commit();
			else
				dbTransaction.Rollback();
			dbTransaction.Dispose();
			return rowsAffected;
		}
	}
}
