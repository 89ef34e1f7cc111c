/*
 * A header record carrying one ten-byte text value, plus a subclass that attaches a timestamp to
 * it. DSD201HeaderRecord keys on log number, type, machine, station and data.
 * TimestampedHeaderRecord puts the timestamp in the key in place of the data, but still compares
 * data in Equals. The data mapper builds TimestampedHeaderRecord for header rows, and
 * CycleReport.AddRecord reads Data from either class.
 */
using System;

using Zenvono.Common.Enums;

namespace Zenvono.BusinessObjects
{
	public class DSD201HeaderRecord : DeviceRecord
	{
		private string _data = string.Empty;
		
		public DSD201HeaderRecord() : base() 
		{ 
		}
		
		public DSD201HeaderRecord(string Data) : base()
		{
			this._data = Data;
		}

		public string Data
		{
			get { return _data; }
			set { _data = value; }
		}
		public override string Key
		{
			get
			{
				return string.Concat(this.LogNumber.ToString("0000"), this.RecordType.ToString(), this.MachineID.ToString("0000"), this.Station, this.Data);
			}
		}

		public override void FromByteArray(byte[] Data)
		{
			base.FromByteArray(Data);

			this._data = string.Empty;
			// Bytes 26-35 become the data text; NUL bytes are turned into spaces and the ends are
			// trimmed.
			for (int i = DSD201Constants.DataPos; i < DSD201Constants.HeaderChecksumPos; i++)
				this._data += (char)Data[i];
			this._data = this._data.Replace('\0', ' ').Trim();
		}
		public override string ToString()
		{
			string s = base.ToString();
			s += string.Format("Data = {0}\r\n", this.Data);
			return s;
		}
		public override bool Equals(IDeviceRecord Record)
		{
			return (base.Equals(Record) && (this.Data.Equals(((DSD201HeaderRecord)Record).Data)));
		}
	}

	/// <summary>
	/// Its FromByteArray sets no timestamp. The value comes from the constructor or the setter, and
	/// is DateTime.MinValue otherwise.
	/// </summary>
	public class TimestampedHeaderRecord : DSD201HeaderRecord, ITimestampedDeviceRecord
	{
		private DateTime _timestamp = DateTime.MinValue;

		public TimestampedHeaderRecord() : base()
		{
		}
		/// <summary>
		/// Copies every field of the source header record, plus the given timestamp, into the new
		/// instance.
		/// </summary>
		public TimestampedHeaderRecord(DSD201HeaderRecord Record, DateTime Timestamp) : base()
		{
			this.Data = Record.Data; 
			this.IsAlarm = Record.IsAlarm;
			this.LogNumber = Record.LogNumber;
			this.MachineID = Record.MachineID;
			this.RecordType = Record.RecordType;
			this.Station = Record.Station;
			this.Text = Record.Text;
			this._timestamp = Timestamp;
		}

		public DateTime Timestamp { get { return _timestamp; } set { _timestamp = value; } }
		public override string Key
		{
			get
			{
				return string.Concat(this.Timestamp.ToString("yyyyMMddHHmm"), this.LogNumber.ToString("0000"), this.RecordType.ToString(), this.MachineID.ToString("0000"), this.Station);
			}
		}

		public override void FromByteArray(byte[] Data)
		{
			base.FromByteArray(Data);
		}
		public override string ToString()
		{
			string s = base.ToString();
			s += string.Format("Timestamp = {0}\r\n", _timestamp.ToString());
			return s;
		}
		/// <summary>
		/// Record must be a TimestampedHeaderRecord; comparing with a plain DSD201HeaderRecord
		/// throws on the cast.
		/// </summary>
		public override bool Equals(IDeviceRecord Record)
		{
			return (base.Equals(Record) && (this.Timestamp.Equals(((TimestampedHeaderRecord)Record).Timestamp)));
		}
	}
}
