/*
 * Collects the header values and records of one device cycle. AddRecord copies values out of typed
 * records into the public fields and keeps every record in a list. Key joins the machine, station
 * and both timestamps, and the data mapper compares it to decide whether consecutive rows belong
 * to the same report. Validate checks that the identifying fields are set and the times are in
 * order. Equals compares the fields and then the two record sets in both directions.
 */
using System;
using System.Collections.Generic;

using Zenvono.Common.Enums;

namespace Zenvono.BusinessObjects
{
	public class CycleReport : IBusinessObject
	{
		public long MachineID = 0;
		public string Station = string.Empty;
		public DateTime StartTimestamp = DateTime.MinValue;
		public DateTime EndTimestamp = DateTime.MinValue;
		public int CycleCount = 0;
		public int DisinfectantCycleCount = 0;
		public long OperatorID = 0;
		public long PatientID = 0;
		public long PhysicianID = 0;
		public long ScopeID = 0;
		/// <summary>
		/// Holds the formatted ratio; AddRecord builds this shape from a nine-character raw value.
		/// </summary>
		public string SSGRatio = "000:000:00.0";  //Signed Percentage Format Xyx:yyZ:zz.z
		/// <summary>
		/// Filled only through AddRecord, or by callers writing to the list that LogRecords
		/// returns.
		/// </summary>
		private List<IDeviceRecord> _records;
		
		public CycleReport()
		{
			_records = new List<IDeviceRecord>();
		}
		public CycleReport(long MachineID, string Station)
		{
			_records = new List<IDeviceRecord>();
			this.MachineID = MachineID;
			this.Station = Station;
		}

		/// <summary>
		/// Returns the internal list itself, so items added through it skip the field updates that
		/// AddRecord performs.
		/// </summary>
		public List<IDeviceRecord> LogRecords
		{
			get { return _records; }
		}
		/// <summary>
		/// Four-digit machine ID, then station, then start and end to the minute. For example,
		/// machine 7 at station A gives a key starting 0007A, followed by two yyyyMMddHHmm stamps.
		/// Seconds are dropped, so times that differ only in seconds give the same key.
		/// </summary>
		public string Key
		{
			get { return String.Format("{0}{1}{2}{3}", MachineID.ToString("0000"), Station, StartTimestamp.ToString("yyyyMMddHHmm"), EndTimestamp.ToString("yyyyMMddHHmm")); }
		}
		public string ReportKey
		{
			get { return MachineID.ToString("0000")+Station; }
		}

		/// <summary>
		/// Record types with no case here, such as LogRecord, are only stored. The count and ID
		/// cases parse the trimmed Data text, and they throw on non-numeric text before the record
		/// is stored. Header types must be a DSD201HeaderRecord or a subclass such as
		/// TimestampedHeaderRecord, and start and end must be a DSD201EventRecord, or the cast
		/// throws.
		/// </summary>
		public void AddRecord(DeviceRecord Record)
		{
			switch (Record.RecordType)
			{
				case DeviceRecordTypes.CycleCount:
					this.CycleCount = Convert.ToInt32(((DSD201HeaderRecord)Record).Data.Trim());
					break;
				case DeviceRecordTypes.CycleEnd:
					this.EndTimestamp = ((DSD201EventRecord)Record).Timestamp;
					break;
				case DeviceRecordTypes.CycleStart:
					this.StartTimestamp = ((DSD201EventRecord)Record).Timestamp;
					break;
				case DeviceRecordTypes.DisinfectantCycleCount:
					this.DisinfectantCycleCount = Convert.ToInt32(((DSD201HeaderRecord)Record).Data.Trim());
					break;
				case DeviceRecordTypes.OperatorID:
					this.OperatorID = Convert.ToInt64(((DSD201HeaderRecord)Record).Data.Trim());
					break;
				case DeviceRecordTypes.PatientID:
					this.PatientID = Convert.ToInt64(((DSD201HeaderRecord)Record).Data.Trim());
					break;
				case DeviceRecordTypes.PhysicianID:
					this.PhysicianID = Convert.ToInt64(((DSD201HeaderRecord)Record).Data.Trim());
					break;
				case DeviceRecordTypes.ScopeID:
					this.ScopeID = Convert.ToInt64(((DSD201HeaderRecord)Record).Data.Trim());
					break;
				case DeviceRecordTypes.SSGRatio:
					// Pads to nine characters, then inserts separators. Raw 123456789 becomes
					// 123:456789, then 123:456:789, then 123:456:78.9, the same shape as the
					// default value.
					string strSSG = ((DSD201HeaderRecord)Record).Data.Trim().PadRight(9, ' ');
					strSSG = strSSG.Insert(3, ":");
					strSSG = strSSG.Insert(7, ":");
					strSSG = strSSG.Insert(10, ".");
					this.SSGRatio = strSSG;
					break;
			}
			_records.Add(Record);
		}
		public override string ToString()
		{
			string s = string.Empty;
			s += String.Format("MachineID = {0}\r\n", MachineID);
			s += String.Format("Station = {0}\r\n", Station);
			s += String.Format("StartTimestamp = {0}\r\n", StartTimestamp);
			s += String.Format("EndTimeStamp = {0}\r\n", EndTimestamp);
			s += string.Format("CycleCount = {0}\r\n", CycleCount.ToString());
			s += string.Format("DisinfectantCycleCount = {0}\r\n", DisinfectantCycleCount.ToString());
			s += string.Format("OperatorID = {0}\r\n", OperatorID.ToString());
			s += string.Format("PatientID = {0}\r\n", PatientID.ToString());
			s += string.Format("PhysicianID = {0}\r\n", PhysicianID.ToString());
			s += string.Format("ScopeID = {0}\r\n", ScopeID.ToString());
			s += String.Format("SSGRatio = {0}\r\n", SSGRatio);

			foreach (IDeviceRecord r in _records)
				s += string.Format("\r\n{0}", r.ToString());

			return s;
		}
		/// <summary>
		/// An end equal to the start is accepted; only an end earlier than the start fails.
		/// </summary>
		public bool Validate()
		{
			if (MachineID == 0 || Station == string.Empty || StartTimestamp.Equals(DateTime.MinValue) || EndTimestamp.Equals(DateTime.MinValue))
				return false;

			if (EndTimestamp.CompareTo(StartTimestamp) < 0)
				return false;

			return true;
		}
		/// <summary>
		/// Records are matched by membership in both directions using each record's own Equals, not
		/// pairwise. So [A, A, B] and [A, B, B] have the same count and each record has a match,
		/// and they compare equal.
		/// </summary>
		public bool Equals(CycleReport Report)
		{
			bool b = ( (Report.Key == this.Key) && 
				        (Report.CycleCount == this.CycleCount) && 
				        (Report.DisinfectantCycleCount == this.DisinfectantCycleCount) && 
				        (Report.OperatorID == this.OperatorID) && 
				        (Report.PatientID == this.PatientID) &&
				        (Report.PhysicianID == this.PhysicianID) &&
				        (Report.ScopeID == this.ScopeID) &&
				        (Report.SSGRatio == this.SSGRatio) );

			// Counts are compared first, so the nested loops run only for lists of equal length.
			if (b)
				b = ( this._records.Count == Report.LogRecords.Count);

			if (b)
			{
				foreach (IDeviceRecord r0 in this._records)
				{
					bool b0 = false;
					
					foreach (IDeviceRecord r1 in Report.LogRecords)
					{
						if (r0.Equals(r1))
						{
							b0 = true;
							break;
						}
					}
					if (!b0)
					{
						b = false;
						break;
					}
				}
			}

			if (b)
			{
				foreach (IDeviceRecord r1 in Report.LogRecords)
				{
					bool b0 = false;
					
					foreach (IDeviceRecord r0 in this._records)
					{
						if (r1.Equals(r0))
						{
							b0 = true;
							break;
						}
					}
					if (!b0)
					{
						b = false;
						break;
					}
				}
			}

			return b;
		}
		/// <summary>
		/// Matches only when the runtime type is exactly CycleReport; a subclass instance returns
		/// false.
		/// </summary>
		public bool Equals(IBusinessObject BusinessObject)
		{
			bool b = false;
			if (BusinessObject.GetType().Equals(typeof(CycleReport)))
				b = this.Equals((CycleReport)BusinessObject);
			return b;
		}
	}
}
