using System;
using System.Collections.Generic;
using System.Threading;
using Zenvono.BusinessObjects;
using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;
using Zenvono.Common.Settings;
using Zenvono.Data;
using Zenvono.Data.Queries;

namespace Zenvono.Parser
{
	/// <summary>
	/// Keeps the open CycleReport of each machine and station and queues every record, and each
	/// closed report that validates, for writing. Every AppSettings.CommitInterval ms it writes up
	/// to AppSettings.CommitGranularity queued items to the reporting database.
	/// </summary>
	public class CacheManager
	{
		private static CacheManager _instance = null;
		private Dictionary<string, CycleReport> _open = new Dictionary<string, CycleReport>();
		private Queue<object> _queue = new Queue<object>();
		private System.Timers.Timer _timer = null;
		private object _lock = new object();
		private object _commitLock = new object();

		private CacheManager()
		{
		}

		public static CacheManager GetInstance()
		{
			if (_instance == null)
				_instance = new CacheManager();
			return _instance;
		}

		public void Start()
		{
			if (_timer == null)
			{
				_timer = new System.Timers.Timer(AppSettings.CommitInterval);
				_timer.Elapsed += delegate { Commit(); };
			}
			_timer.Enabled = true;
		}

		/// <summary>
		/// Queued items wait for the next Start.
		/// </summary>
		public void Stop()
		{
			if (_timer != null)
				_timer.Enabled = false;
		}

		/// <summary>
		/// A CycleStart opens a report for its machine and station, each record of that machine and
		/// station joins it, and a CycleEnd closes it. A header record is stamped with the open
		/// report's start, or the time of receipt when none is open.
		/// </summary>
		public void Add(DeviceRecord Record)
		{
			lock (_lock)
			{
				CycleReport report = null;
				if (Record.RecordType == DeviceRecordTypes.CycleStart)
					_open[Record.ReportKey] = new CycleReport(Record.MachineID, Record.Station);
				_open.TryGetValue(Record.ReportKey, out report);

				if (Record is DSD201HeaderRecord)
					Record = new TimestampedHeaderRecord((DSD201HeaderRecord)Record, report != null ? report.StartTimestamp : DateTime.Now);
				if (report != null)
					report.AddRecord(Record);
				_queue.Enqueue(Record);

				if (report != null && Record.RecordType == DeviceRecordTypes.CycleEnd)
				{
					_open.Remove(Record.ReportKey);
					if (report.Validate())
						_queue.Enqueue(report);
					else
						Log.GetInstance().WriteLog(LogEntryType.Error, "CacheManager dropped a cycle report that did not validate: " + report.ToString());
				}
			}
		}

		/// <summary>
		/// Writes up to CommitGranularity queued items, one after another: a record with
		/// InsertLogRecord, a report with InsertCycleReport and a join for each of its records.
		/// </summary>
		public void Commit()
		{
			lock (_commitLock)
			{
				for (int i = 0; i < AppSettings.CommitGranularity; i++)
				{
					object item;
					lock (_lock)
					{
						if (_queue.Count == 0)
							break;
						item = _queue.Dequeue();
					}
					if (item is CycleReport)
					{
						CycleReport report = (CycleReport)item;
						InsertCycleReport query = new InsertCycleReport(report);
						if (Write(query, query.Insert))
							foreach (IDeviceRecord record in report.LogRecords)
								new InsertCycleReportLogRecord(report.Key, record.Key).Insert();
					}
					else
					{
						InsertLogRecord query = new InsertLogRecord((IDeviceRecord)item);
						Write(query, query.Insert);
					}
				}
			}
		}

		/// <summary>
		/// Runs an insert and waits for its InsertComplete or DataException; errors are logged.
		/// </summary>
		private static bool Write(AsynchronousExecute Query, ThreadStart Insert)
		{
			bool written = false;
			ManualResetEvent done = new ManualResetEvent(false);
			Query.InsertComplete += delegate(object sender, InsertCompleteEventArgs e)
			{
				Log.GetInstance().WriteLog(LogEntryType.DebugInfo, e.ToString());
				written = true;
				done.Set();
			};
			Query.DataException += delegate(object sender, DataExceptionEventArgs e)
			{
				ErrorHandler.GetInstance().LogException("CacheManager insert error: ", e.Ex);
				done.Set();
			};
			Insert();
			done.WaitOne(30000);
			return written;
		}
	}
}
