using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;
using Zenvono.BusinessObjects;

namespace Zenvono.Data.Queries
{
	/// <summary>
	/// Holds the record to insert; this class itself adds no insert statement.
	/// </summary>
	public class InsertLogRecord : AsynchronousExecute, IInsertQuery
	{
		private IDeviceRecord _record = null;

		public InsertLogRecord(IDeviceRecord Record)
		{
			_record = Record;
		}
	}
}
