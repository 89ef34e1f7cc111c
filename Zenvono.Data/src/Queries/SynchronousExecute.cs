/*
 * Runs SQL on the caller's thread against the shared connection and returns the result directly,
 * unlike AsynchronousExecute. Insert, Update and Delete differ only in the label they log, and
 * each returns the affected row count. The two Select overloads return either the untyped mapper's
 * ArrayList or a business object list. Each execution takes a lock on the connection instance, so
 * it waits for any query running on another thread, and exceptions pass to the caller unchanged.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;

using Zenvono.BusinessObjects;
using Zenvono.Common.Logging;
using Zenvono.Common.Enums;
using Zenvono.Common;

using std = System.Data;

namespace Zenvono.Data.Queries
{
	public class SynchronousExecute : IDisposable
	{
		/// <summary>
		/// Taken from the shared Sequence when the instance is built; here it appears only in the
		/// debug log lines.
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

		protected int Insert(string SQL)
		{
			Log.GetInstance().WriteLog(LogEntryType.DebugInfo, "Executing Insert DataOperationID = " + this.DataOperationID.ToString() +
				" SQL: " + SQL);
			return ExecuteNonQuery(SQL);
		}

		protected int Update(string SQL)
		{
			Log.GetInstance().WriteLog(LogEntryType.DebugInfo, "Executing Update DataOperationID = " + this.DataOperationID.ToString() +
				" SQL: " + SQL);
			return ExecuteNonQuery(SQL);
		}

		protected int Delete(string SQL)
		{
			Log.GetInstance().WriteLog(LogEntryType.DebugInfo, "Executing Delete DataOperationID = " + this.DataOperationID.ToString() +
				" SQL: " + SQL);
			return ExecuteNonQuery(SQL);
		}

		protected virtual ArrayList Select(string SQL, UntypedDataMapper Mapper)
		{
			Log.GetInstance().WriteLog(LogEntryType.DebugInfo, "Executing Select DataOperationID = " + this.DataOperationID.ToString() +
				" SQL: " + SQL);
			return ExecuteReader(SQL, Mapper);
		}

		protected virtual List<IBusinessObject> Select(string SQL, IDataMapper Mapper)
		{
			Log.GetInstance().WriteLog(LogEntryType.DebugInfo, "Executing Select DataOperationID = " + this.DataOperationID.ToString() +
				" SQL: " + SQL);
			// The IDataMapper passed in must also implement IBusinessObjectDataMapper, or this
			// cast throws InvalidCastException.
			return ExecuteReader(SQL, (IBusinessObjectDataMapper)Mapper);
		}

		private int ExecuteNonQuery(string SQL)
		{
			try
			{
				// The body of the using statement is the lock, so the command is disposed after
				// the lock is released, including when the return leaves it.
				using (System.Data.AccessClient.AccessCommand Command = new System.Data.AccessClient.AccessCommand())
				lock (Connection.GetInstance())
				{
					// Opens the shared singleton connection each time; every query in both base
					// classes uses this one connection instance, one query at a time.
					Connection.GetInstance().Open();
					Command.Connection = Connection.GetInstance();
					Command.CommandText = SQL;

					// Returns the number of rows affected, read while the lock is still held.
					return Command.ExecuteNonQuery();
				}
			}
			catch
			{throw;}
		}

		private ArrayList ExecuteReader(string SQL, UntypedDataMapper Mapper)
		{
			try
			{
				using (System.Data.AccessClient.AccessCommand Command = new System.Data.AccessClient.AccessCommand())
				lock (Connection.GetInstance())
				{
					Connection.GetInstance().Open();
					Command.Connection = Connection.GetInstance();
					Command.CommandText = SQL;

					using (OleDbDataReader Reader = (OleDbDataReader)Command.ExecuteReader())
					{
						// The mapper must read the rows during this assignment, because the reader
						// is closed on the next line and Data is read afterwards.
						Mapper.Reader = Reader;
						Reader.Close();
					}
				}
				
				return Mapper.Data;
			}
			catch
			{throw;}
		}

		private List<IBusinessObject> ExecuteReader(string SQL, IBusinessObjectDataMapper Mapper)
			{
			try
			{
				using (System.Data.AccessClient.AccessCommand Command = new System.Data.AccessClient.AccessCommand())
				lock (Connection.GetInstance())
				{
					Connection.GetInstance().Open();
					Command.Connection = Connection.GetInstance();
					Command.CommandText = SQL;

					using (OleDbDataReader Reader = (OleDbDataReader)Command.ExecuteReader())
					{
						Mapper.Reader = Reader;
						Reader.Close();
					}
				}

				// Read outside the lock from the mapper the caller passed in, which by now holds
				// the mapped rows.
				return Mapper.BusinessObjectCollection;
			}
			catch
			{throw;}
		}
	}
}
