/*
 * Defines the event argument classes, and a delegate for each, that report the end of a data
 * operation. They cover a finished select with its data mapper, a finished insert with its row
 * count, or an exception. Each carries the SQL text and a DataOperationID, and every property has
 * a setter, so values can be replaced after construction.
 */
using System;
using Zenvono.BusinessObjects;

namespace Zenvono.Data
{
	public delegate void DataExceptionEventHandler(object sender, DataExceptionEventArgs e);
	public delegate void InsertCompleteEventHandler(object sender, InsertCompleteEventArgs e);
	public delegate void SelectCompleteEventHandler(object sender, SelectCompleteEventArgs e);
	
	public class SelectCompleteEventArgs : EventArgs
	{
		private string _sql = string.Empty;
		private IDataMapper _data = null;
		private long _operationID = 0;

		public SelectCompleteEventArgs(string SQL, IDataMapper Data, long DataOperationID)
		{
			_sql = SQL;
			_data = Data;
			_operationID = DataOperationID;
		}
		public long DataOperationID
		{
			get { return _operationID; }
			set { _operationID = value; }
		}
		public string SQL
		{
			get { return _sql; }
			set { _sql = value; }
		}
		public IDataMapper Data
		{
			get { return _data; }
			set { _data = value; }
		}
		public override string ToString()
		{
			// Writes the type name, then ID, SQL and Data on separate lines; a null Data prints as
			// empty text.
			return string.Format("{0}: \r\nID={1}\r\nSQL={2}\r\nData={3}", this.GetType().Name, _operationID, _sql, _data);
		}
	}
	public class DataExceptionEventArgs : EventArgs
	{
		private Exception _ex = null;
		private string _sql = string.Empty;
		private long _operationID = 0;

		public DataExceptionEventArgs(string SQL, Exception Ex, long DataOperationID)
		{
			_ex = Ex;
			_sql = SQL;
			_operationID = DataOperationID;
		}
		public long DataOperationID
		{
			get { return _operationID; }
			set { _operationID = value; }
		}
		public string SQL
		{
			get { return _sql; }
			set { _sql = value; }
		}
		public Exception Ex
		{
			get { return _ex; }
			set { _ex = value; }
		}
		public override string ToString()
		{
			// Calls ToString on the exception directly, so Ex must not be null when this runs.
			return string.Format("{0}: \r\nID={1}\r\nSQL={2}\r\nException={3}", this.GetType().Name, _operationID, _sql, _ex.ToString());
		}
	}
	public class InsertCompleteEventArgs : EventArgs
	{
		private string _sql = string.Empty;
		private int _count = 0;
		private long _operationID = 0;

		/// <summary>
		/// RecordsAffected is stored and exposed as the RowsAffected property.
		/// </summary>
		public InsertCompleteEventArgs(string SQL, int RecordsAffected, long DataOperationID)
		{
			_sql = SQL;
			_count = RecordsAffected;
			_operationID = DataOperationID;
		}
		public long DataOperationID
		{
			get { return _operationID; }
			set { _operationID = value; }
		}
		public string SQL
		{
			get { return _sql; }
			set { _sql = value; }
		}
		public int RowsAffected
		{
			get { return _count; }
			set { _count = value; }
		}
		public override string ToString()
		{
			return string.Format("{0}: \r\nID={1}\r\nSQL={2}\r\nRowsAffected={3}", this.GetType().Name, _operationID, _sql, _count);
		}
	}
}
