/*
 * Builds serial devices from settings and funnels their records into one shared queue. For each
 * name in the active port list, LoadDevices creates a device through the SerialDevices factory and
 * a comm device, applies that port's settings and the log, opens the port, and adds the device.
 * Add hooks each device's RecordReceived to TxReceived, which wraps the record with its source
 * kind and enqueues it on the TxQueue singleton. That queue's Enqueue and Dequeue lock around the
 * base queue and log each item.
 */
using System;
using System.Collections.Generic;
using Zenvono.Common;
using Zenvono.Common.Logging;
using Zenvono.Comm;
using System.Collections.ObjectModel;
using LogEntryType = Zenvono.Common.Enums.LogEntryType;
using SettingTypes = Zenvono.Common.Enums.SettingTypes;

namespace Zenvono.SerialDevices
{
	public class SerialDevices
	{
		/// <summary>
		/// Maps a kind to a new device, and a value outside the two cases returns null. Any
		/// exception while constructing is logged and rethrown.
		/// </summary>
		public static ISerialDevice SerialDevice(SupportedSerialDevices Device)
		{
			ISerialDevice sd = null;
			try
			{
				switch (Device)
				{
					case SupportedSerialDevices.DSD201:
						sd = new DSD201();
						break;
					case SupportedSerialDevices.DSD201SoftwareSimulation:
						sd = new DSD201Simulation();
						break;
				}
				return sd;
			}
			catch (Exception ex)
			{
				ErrorHandler.GetInstance().LogException("SerialDevices.SerialDevice", ex);
				throw ex;
			}
		}
	}
	#region "---Application---"
	public enum SupportedSerialDevices
	{
		DSD201,
        DSD201SoftwareSimulation
	}
	#endregion

	#region "--- RecordReceivedEventArgs ---"
	/// <summary>
	/// The sender is typed ISerialDevice, so handlers can read its Device kind.
	/// </summary>
	public delegate void RecordReceivedEventHandler(ISerialDevice sender,
		RecordReceivedEventArgs e);

	public class RecordReceivedEventArgs : EventArgs
	{
		private byte[] _record;

		#region Constructor

		public RecordReceivedEventArgs(byte[] Record)
		{
			_record = Record;
		}
		#endregion
		#region Accessors
		public byte[] Record
		{
			get
			{
				return _record;
			}
			set
			{
				_record = value;
			}
		}

		#endregion
	}
	#endregion

	#region "--- SerialDeviceException ---"
	public class SerialDeviceException : Exception
	{
		public Settings.CommPortSettings CurrentSettings;
		public byte[] CurrentBuffer;
		public CommEvent CommEventType;

		public SerialDeviceException(Settings.CommPortSettings Settings, byte[] Buffer,
			CommEvent EventType)
		{
			CurrentSettings = Settings;
			CurrentBuffer = Buffer;
			CommEventType = EventType;
		}

		public SerialDeviceException(Settings.CommPortSettings Settings, byte[] Buffer,
			CommEvent EventType, string Message)
			: base (Message)
		{
			CurrentSettings = Settings;
			CurrentBuffer = Buffer;
			CommEventType = EventType;
		}

		public SerialDeviceException(Settings.CommPortSettings Settings, byte[] Buffer,
			CommEvent EventType, string Message, Exception InnerException)
			: base (Message, InnerException)
		{
			CurrentSettings = Settings;
			CurrentBuffer = Buffer;
			CommEventType = EventType;
		}
	}
	#endregion

	#region "--- Tx Queue ---"
	public class SerialDeviceTransmission : ISerialDeviceTransmission
	{
		private SupportedSerialDevices _device;
		private byte[] _data;

		public SerialDeviceTransmission(SupportedSerialDevices SourceDevice,
			byte[] Data)
		{
			_device = SourceDevice;
			_data = Data;
		}

		public SupportedSerialDevices SourceDevice
		{
			get
			{
				return _device;
			}
		}

		public byte[] Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}

		/// <summary>
		/// Hides object.ToString to satisfy ISerialDeviceTransmission, so a call through an object
		/// reference reaches object's version instead.
		/// </summary>
		public new string ToString()
		{
			string Str = _device.ToString() + ", ";
			Str += Utilities.ByteArrayToString(_data);
			return Str;
		}

		public string ToString(bool MakePrintable)
		{
			string Str = _device.ToString() + ", ";
			Str += Utilities.ByteArrayToString(_data, MakePrintable);
			return Str;
		}
	}

	public class TxQueue : Queue<SerialDeviceTransmission>, IDisposable
	{

		#region "*** Static Variables ***"
		private static TxQueue _instance = null;
		/// <summary>
		/// Guards only the hiding Enqueue and Dequeue below; other Queue members, such as Count,
		/// run without it.
		/// </summary>
		private object _lock = new object();
		#endregion

		#region "*** Constructors ***"
		private TxQueue()
		{
		}
		#endregion

		#region "*** Public Methods ***"

		public static TxQueue GetInstance()
		{
			// One queue for every port's thread, made once.
			lock (typeof(TxQueue))
				if (_instance == null)
					_instance = new TxQueue();
			return _instance;
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Hides Queue.Enqueue, so the lock and the log apply only when called through a TxQueue
		/// reference. The log line uses the printable form and is written after the lock is
		/// released.
		/// </summary>
		public new void Enqueue(SerialDeviceTransmission Tx)
		{
			lock (_lock)
			{
				base.Enqueue(Tx);
			}
			Zenvono.Common.Logging.Log.GetInstance().WriteLog(LogEntryType.Comm, "TxQueue reports receipt of record [" +
				Tx.ToString(true) + "]");
		}

		public new SerialDeviceTransmission Dequeue()
		{
			SerialDeviceTransmission Tx = null;
			lock (_lock)
			{
				// On an empty queue, Queue.Dequeue throws InvalidOperationException, which leaves
				// the lock and skips the log line.
				Tx = base.Dequeue();
			}
			Zenvono.Common.Logging.Log.GetInstance().WriteLog(
				LogEntryType.Comm, "TxQueue releasing record [" +
					Tx.ToString() + "]");
			return Tx;
		}
		#endregion
	}
	#endregion

    public class SerialDeviceCollection : Collection<ISerialDevice>, IDisposable
	{
		private SupportedSerialDevices _serialDeviceType =
			SupportedSerialDevices.DSD201;
		private Comm.SupportedCommDevices _commPortType =
			Comm.SupportedCommDevices.Native;
		private bool _showExceptions = false;

		/// <summary>
		/// Points the shared Log singleton at the given provider, so every device's logging goes
		/// there.
		/// </summary>
		public SerialDeviceCollection(ILogProvider LogProvider)
		{
			Log.GetInstance().Provider = LogProvider;
		}

		/// <summary>
		/// Private, so callers must supply a log provider.
		/// </summary>
		private SerialDeviceCollection()
		{

		}

		public void Dispose()
		{
			// Each device disposes its own port, and Clear then drops the references.
			foreach(ISerialDevice sp in this)
				sp.Dispose();
			Clear();
		}

		public SupportedSerialDevices SerialDeviceType
		{
			get
			{
				return _serialDeviceType;
			}
			set
			{
				_serialDeviceType = value;

			}
		}

		public Comm.SupportedCommDevices CommDeviceType
		{
			get
			{
				return _commPortType;
			}
			set
			{
				_commPortType = value;
			}
		}

		/// <summary>
		/// Returns the number of devices loaded.
		/// </summary>
		public int LoadDevices()
		{
			return LoadDevices(false);
		}

		/// <summary>
		/// Returns Count after the loop, so devices added by an earlier call are counted too. Any
		/// exception ends the loop: if the second name fails to parse, the first device stays added
		/// and the rest are never tried.
		/// </summary>
		public int LoadDevices(bool ShowExceptions)
		{
			_showExceptions = ShowExceptions;
			try
			{
				Log.GetInstance().WriteLog(LogEntryType.Normal, "SerialDeviceCollection loading devices");

				// The list is split on Constants.ElementDelimiter, and each piece is trimmed
				// before parsing, so spaces around names are accepted.
				string CommPortList = TextSettings.GetInstance()[SettingTypes.Serial,"ActiveCommPorts"];
				string[] CommPorts = CommPortList.Split(
					Constants.ElementDelimiter.ToCharArray());
				foreach (string CommPortName in CommPorts)
				{
					// Retrieve CommPorts associated with given serial device from settings, before
					// anything is made for a name that does not parse
					Common.Enums.CommPorts cp = (Common.Enums.CommPorts)Enum.Parse(
						typeof(Common.Enums.CommPorts), CommPortName.Trim());
					// Create serial device and associated CommPort
					ISerialDevice serDevice = SerialDevices.SerialDevice(_serialDeviceType);
					Comm.ICommDevice device = Comm.CommDevices.CommDevice(_commPortType);
					// The key is the port's enum name followed by Settings.
					string SettingStr = TextSettings.GetInstance()[SettingTypes.Serial,
						cp.ToString() + "Settings"];
					// Set the device's CommPort and initialize
					device.Port = cp;
					Settings.CommPortSettings Settings = new Settings.CommPortSettings();
					device.Settings = Settings.FromString(SettingStr);
					// Port and settings are set on the comm device first. Assigning CommPort then
					// disposes any earlier port and subscribes the device's data and error
					// handlers.
					serDevice.CommPort = device;

					// Set before opening, because data handling writes to the log as soon as bytes
					// arrive.
					serDevice.Log = Zenvono.Common.Logging.Log.GetInstance();

					// Open CommPort
					Log.GetInstance().WriteLog(LogEntryType.Comm,
					string.Format("Opening CommPort {0}. Settings = {1}",
					cp, SettingStr));
					// A port that fails to open is only logged, and the device is still added.
					serDevice.CommPort.OpenCommPort();
					if (serDevice.CommPort.IsOpen)
						Log.GetInstance().WriteLog(LogEntryType.Normal, 
							string.Format("CommPort {0} opened.", cp));
					else
						Log.GetInstance().WriteLog(LogEntryType.Normal, 
							string.Format("CommPort {0} failed to open!", cp));

					// Add current SerialDevice to collection
					Add(serDevice);
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.GetInstance().LogException(ShowExceptions,
				"SerialDeviceCollection Initialize reports error", ex);
			}
			return Count;
		}

		/// <summary>
		/// Hides Collection.Add, so only this call subscribes TxReceived; items inserted through
		/// Collection or IList references are stored without it.
		/// </summary>
		public new void Add(ISerialDevice Device)
		{
			Device.RecordReceived += new RecordReceivedEventHandler(TxReceived);
			base.Add(Device);
		}

		private void TxReceived(ISerialDevice sender, RecordReceivedEventArgs e)
		{
			// sender.Device tags the source. The simulation does not override Device, so its
			// records are tagged DSD201 as well.
			TxQueue.GetInstance().Enqueue(
				new SerialDeviceTransmission(sender.Device, e.Record));
        }
    }
}
