using System;
using System.Timers;
using Zenvono.BusinessObjects;
using Zenvono.Common;
using Zenvono.Common.Settings;
using Zenvono.SerialDevices;

namespace Zenvono.Parser
{
	/// <summary>
	/// Every AppSettings.ParseInterval ms, takes each transmission off TxQueue, makes its record
	/// and hands it to CacheManager. A transmission that fails to parse is logged and dropped.
	/// </summary>
	public class ParseDispatcher
	{
		private static ParseDispatcher _instance = null;
		private Timer _timer = null;
		private object _lock = new object();

		private ParseDispatcher()
		{
		}

		public static ParseDispatcher GetInstance()
		{
			if (_instance == null)
				_instance = new ParseDispatcher();
			return _instance;
		}

		public void Start()
		{
			if (_timer == null)
			{
				_timer = new Timer(AppSettings.ParseInterval);
				_timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
			}
			_timer.Enabled = true;
		}

		public void Stop()
		{
			if (_timer != null)
				_timer.Enabled = false;
		}

		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// One tick at a time, so records reach the cache in the order they arrived.
			lock (_lock)
			{
				while (TxQueue.GetInstance().Count > 0)
					Parse(TxQueue.GetInstance().Dequeue());
			}
		}

		private void Parse(SerialDeviceTransmission Tx)
		{
			try
			{
				DeviceRecord record;
				switch (Tx.Data[DSD201Constants.RecordTypePos])
				{
					case DSD201Constants.RawRecordTypeScopeID:
					case DSD201Constants.RawRecordTypeOperatorID:
					case DSD201Constants.RawRecordTypePatientID:
					case DSD201Constants.RawRecordTypePhysicianID:
					case DSD201Constants.RawRecordTypeCycleCount:
					case DSD201Constants.RawRecordTypeDisinfectantCycleCount:
					case DSD201Constants.RawRecordTypeSSGRatio:
						record = new DSD201HeaderRecord();
						break;
					default:
						record = new DSD201EventRecord();
						break;
				}
				record.FromByteArray(Tx.Data);
				CacheManager.GetInstance().Add(record);
			}
			catch (Exception e)
			{
				ErrorHandler.GetInstance().LogException("ParseDispatcher dropped record [" + Tx.ToString(true) + "]: ", e);
			}
		}
	}
}
