using System;

using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;
using Zenvono.BusinessObjects;

namespace Zenvono.Data.Queries
{
	/// <summary>
	/// Writes every field of one record back to its LogRecords row, found by Key.
	/// </summary>
	public class UpdateLogRecord : AsynchronousExecute, IUpdateQuery
	{
		private IDeviceRecord _record = null;

		public UpdateLogRecord(IDeviceRecord Record)
		{
			_record = Record;
		}

		public void Update()
		{
			try
			{
				string sSQLStatement = "update LogRecords set RecordType=?, IsAlarm=?, LogNumber=?, MachineID=?, Station=?, [Text]=?, Program=?, Data=?, [Timestamp]=? where [Key]=?";
				Update(sSQLStatement, LogRecordValues.Of(_record));
			}
			catch (Exception e)
			{
				ErrorHandler.GetInstance().LogException("UpdateLogRecord.Update error: ", e);
			}
		}
	}
}
