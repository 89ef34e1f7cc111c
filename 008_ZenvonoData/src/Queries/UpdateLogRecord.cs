using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;
using Zenvono.BusinessObjects;

namespace Zenvono.Data.Queries
{
	/// <summary>
	/// Holds the record to update; this class itself adds no update statement.
	/// </summary>
	public class UpdateLogRecord : AsynchronousExecute, IUpdateQuery
	{
		private IDeviceRecord _record = null;

		public UpdateLogRecord(IDeviceRecord Record)
		{
			_record = Record;
		}
	}
}
