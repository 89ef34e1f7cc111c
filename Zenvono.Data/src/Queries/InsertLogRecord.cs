using System;

using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;
using Zenvono.BusinessObjects;

namespace Zenvono.Data.Queries
{
	/// <summary>
	/// Inserts one record into LogRecords on a background thread.
	/// </summary>
	public class InsertLogRecord : AsynchronousExecute, IInsertQuery
	{
		private IDeviceRecord _record = null;

		public InsertLogRecord(IDeviceRecord Record)
		{
			_record = Record;
		}

		/// <summary>
		/// Execution errors reach DataException; the catch below only sees errors from building
		/// the values.
		/// </summary>
		public void Insert()
		{
			try
			{
				string sSQLStatement = "insert into LogRecords (RecordType, IsAlarm, LogNumber, MachineID, Station, [Text], Program, Data, [Timestamp], [Key]) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				Insert(sSQLStatement, LogRecordValues.Of(_record));
			}
			catch (Exception e)
			{
				ErrorHandler.GetInstance().LogException("InsertLogRecord.Insert error: ", e);
			}
		}
	}

	/// <summary>
	/// The LogRecords column values of one record, Key last; a column that the record's type
	/// lacks is null.
	/// </summary>
	internal class LogRecordValues
	{
		internal static object[] Of(IDeviceRecord Record)
		{
			DeviceRecord record = (DeviceRecord)Record;
			object program = Record is DSD201EventRecord ? (object)((DSD201EventRecord)Record).Program : DBNull.Value;
			object data = Record is DSD201HeaderRecord ? (object)((DSD201HeaderRecord)Record).Data : DBNull.Value;
			object timestamp = Record is ITimestampedDeviceRecord ? (object)((ITimestampedDeviceRecord)Record).Timestamp : DBNull.Value;
			return new object[] { record.RecordType.ToString(), record.IsAlarm, record.LogNumber, record.MachineID, record.Station, record.Text, program, data, timestamp, Record.Key };
		}
	}
}
