/*
 * Runs SQL on a new background thread for each call and reports the outcome through events instead
 * of return values. Insert and Update pack the SQL and its positional values into an object array
 * for ExecuteNonQuery, and Select packs the SQL and a mapper for ExecuteReader. Both workers take
 * a lock on the shared connection instance, so queries started close together run one at a time
 * and in no fixed order. Success raises InsertComplete or SelectComplete and a failure raises
 * DataException, each tagged with the instance's DataOperationID and each fired on the worker
 * thread.
 */
using System;
using System.Data.OleDb;
using System.Threading;
using Zenvono.Common.Logging;
using Zenvono.Common.Enums;
using Zenvono.Common;
using Zenvono.BusinessObjects;

using std = System.Data;

namespace Zenvono.Data
{
	public class AsynchronousExecute : IDisposable
	{
		/// <summary>
		/// Raised after ExecuteReader finishes, carrying the mapper that has already read the rows.
		/// </summary>
		public event SelectCompleteEventHandler SelectComplete;
		public event	DataExceptionEventHandler DataException;
		public event	InsertCompleteEventHandler InsertComplete;

		/// <summary>
		/// Drawn once per instance at construction, so every operation started from the same
		/// instance logs and reports the same ID.
		/// </summary>
		private long _id = Sequence.GetInstance().NextValue;

		#region IDisposable Members

		public virtual void Dispose()
		{
		}

		#endregion


		public long DataOperationID
		{
			get {return _id;}
		}

		/// <summary>
		/// Runs SQL whose ? placeholders take Values in order; the values travel to the worker
		/// thread with the SQL, as Select hands over its mapper.
		/// </summary>
		protected void Insert(string SQL, params object[] Values)
		{
			Log.GetInstance().WriteLog(LogEntryType.DebugInfo,
				"Executing Insert DataOperationID = " + this.DataOperationID.ToString() +
				" SQL: " + SQL);
			// Returns as soon as the thread starts: the SQL has not run yet, and its result
			// arrives only through the events.
			Thread aThread = new Thread(new ParameterizedThreadStart(this.ExecuteNonQuery));
			aThread.Start(new object[] { SQL, Values });
		}

		/// <summary>
		/// Follows the same path as Insert, so a successful Update also raises InsertComplete with
		/// the affected row count.
		/// </summary>
		protected void Update(string SQL, params object[] Values)
		{
			Log.GetInstance().WriteLog(LogEntryType.DebugInfo, "Executing Update DataOperationID = " + this.DataOperationID.ToString() +
				" SQL: " + SQL);

			Thread aThread = new Thread(new ParameterizedThreadStart(this.ExecuteNonQuery));
			aThread.Start(new object[] { SQL, Values });
		}

		protected virtual void Select(string SQL, IDataMapper Mapper)
		{
			Log.GetInstance().WriteLog(LogEntryType.DebugInfo,
				"Executing Select DataOperationID = " + this.DataOperationID.ToString() +
				" SQL: " + SQL);
			object[] Parameters = new object[2];
				Parameters[0] = SQL;
				Parameters[1] = Mapper;

			Thread aThread = new Thread(new ParameterizedThreadStart(this.ExecuteReader));
			aThread.Start(Parameters);
		}

		private void ExecuteNonQuery(object Parameters)
		{
			// The SQL and the values of its parameters, as Insert and Update hand them over.
			string SQL = (string)((object[])Parameters)[0];
			// When Insert or Update got no values, this is an empty array, as with the literal SQL
			// of InsertCycleReport, and no parameters are added.
			object[] Values = (object[])((object[])Parameters)[1];
			try
			{
				int rows = 0;
				using (System.Data.AccessClient.AccessCommand Command = new System.Data.AccessClient.AccessCommand())
				{
					// One query at a time on the shared connection.
					lock (Connection.GetInstance())
					{
						Connection.GetInstance().Open();
						Command.Connection = Connection.GetInstance();
						Command.CommandText = SQL;
						// Parameters are added unnamed in array order, so the nth value binds to
						// the nth ? in the SQL.
						foreach (object Value in Values)
						{
							std.IDbDataParameter Parameter = Command.CreateParameter();
							Parameter.Value = Value;
							Command.Parameters.Add(Parameter);
						}

						rows = Command.ExecuteNonQuery();
					}

					// Raised on the worker thread, not the caller's; handlers must marshal back
					// themselves. With no subscriber nothing is raised.
					InsertComplete?.Invoke(this, new InsertCompleteEventArgs(SQL, rows, this.DataOperationID));
				}
			}
			catch (Exception e)
			{
				// Catches errors from the casts, the parameter binding and the execution alike.
				// With no DataException subscriber the failure is dropped and no completion event
				// fires.
				DataException?.Invoke(this, new DataExceptionEventArgs(SQL, e, this.DataOperationID));
			}
		}

		private void ExecuteReader(object Parameters)
		{			
			string SQL = (string)((object[])Parameters)[0];
			IDataMapper Mapper = (IDataMapper)((object[])Parameters)[1];

			try
			{
				using (System.Data.AccessClient.AccessCommand Command = new System.Data.AccessClient.AccessCommand())
				{
					lock (Connection.GetInstance())
					{
						Connection.GetInstance().Open();
						Command.Connection = Connection.GetInstance();
						Command.CommandText = SQL;

						using (System.Data.OleDb.OleDbDataReader Reader = (System.Data.OleDb.OleDbDataReader)Command.ExecuteReader())
						{
							// The reader is closed on the next line, so the mapper must read every
							// row it needs while this assignment runs.
							Mapper.Reader = Reader;
							Reader.Close();
						}
					}

					// Raised after the lock is released, still on the worker thread.
					SelectComplete?.Invoke(this, new SelectCompleteEventArgs(SQL, Mapper, this.DataOperationID));
				}
			}
			catch (Exception ex)
			{DataException?.Invoke(this, new DataExceptionEventArgs(SQL, ex, this.DataOperationID));}
		}
	}
}
