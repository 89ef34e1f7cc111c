/*
 * Base class for DSD201 device records. It holds the fields every record shares and parses them
 * from a raw buffer using the DSD201Constants positions. Subclasses call FromByteArray first, then
 * read their own fields, extend ToString and Equals, and define Key. Two Equals overloads let
 * records be compared either as device records or as business objects.
 */
using System;

using Zenvono.Common.Enums;

namespace Zenvono.BusinessObjects
{
	public abstract class DeviceRecord : IDeviceRecord, IBusinessObject
	{
		/// <summary>
		/// Set by FromByteArray from the raw type byte, or set directly by the data mapper.
		/// </summary>
		public DeviceRecordTypes RecordType;
		public bool   IsAlarm;
		public long   LogNumber;
		public long   MachineID;
		public string Station;
		public string Text;

		protected DeviceRecord()
        {            
            this.IsAlarm = false;
			this.LogNumber = 0;
			this.MachineID = 0;
			this.Station = string.Empty;
			this.Text = string.Empty;
		}

		public abstract string Key { get; }

		/// <summary>
		/// Data must hold at least 26 bytes, up to the end of the Text field. IsAlarm is reset
		/// first so a reused instance does not keep an old flag. Only an unrecognised type can set
		/// it.
		/// </summary>
		public virtual void FromByteArray(byte[] Data)
        {
            this.IsAlarm = false;

			// Known type bytes map to their record types; any other byte makes a plain log record.
			switch (Data[DSD201Constants.RecordTypePos])
			{
				case DSD201Constants.RawRecordTypeCycleStart:
					this.RecordType = DeviceRecordTypes.CycleStart;
					break;
				case DSD201Constants.RawRecordTypeCycleEnd_a:
				case DSD201Constants.RawRecordTypeCycleEnd_b:
					this.RecordType = DeviceRecordTypes.CycleEnd;
					break;
				case DSD201Constants.RawRecordTypeCycleCount:
					this.RecordType = DeviceRecordTypes.CycleCount;
					break;
				case DSD201Constants.RawRecordTypeDisinfectantCycleCount:
					this.RecordType = DeviceRecordTypes.DisinfectantCycleCount;
					break;
				case DSD201Constants.RawRecordTypeOperatorID:
					this.RecordType = DeviceRecordTypes.OperatorID;
					break;
				case DSD201Constants.RawRecordTypePatientID:
					this.RecordType = DeviceRecordTypes.PatientID;
					break;
				case DSD201Constants.RawRecordTypePhysicianID:
					this.RecordType = DeviceRecordTypes.PhysicianID;
					break;
				case DSD201Constants.RawRecordTypeScopeID:
					this.RecordType = DeviceRecordTypes.ScopeID;
					break;
				case DSD201Constants.RawRecordTypeSSGRatio:
					this.RecordType = DeviceRecordTypes.SSGRatio;
					break;
				default:
					this.RecordType = DeviceRecordTypes.LogRecord;
                    // Only unknown type bytes at or below RawRecordAlarmIndicator count as alarms.
                    if (Data[DSD201Constants.RecordTypePos] <= DSD201Constants.RawRecordAlarmIndicator)
                        this.IsAlarm = true;
					break;
			}

            // Two bytes in big-endian order: 0x01 then 0x02 gives 258.
            this.LogNumber = (Data[DSD201Constants.LogNumberPos] << 8);
            this.LogNumber += Data[DSD201Constants.LogNumberPos + 1];

			// High byte times 100 plus low byte: bytes 12 and 34 give 1234.
			this.MachineID = Data[DSD201Constants.MachineIDPos] * 100;
			this.MachineID += Data[DSD201Constants.MachineIDPos + 1];

			// Station is the single byte read as a character.
			this.Station = ((char)Data[DSD201Constants.StationPos]).ToString();	
			this.Text = string.Empty;

			for (int i = DSD201Constants.TextPos; i < DSD201Constants.TextPos + DSD201Constants.TextLen; i++)
			{
				this.Text += (char)Data[i];
			}

			this.Text = this.Text.Replace('\0', ' ');
			this.Text = this.Text.Trim();
		}
		public override string ToString()
		{
			string s = string.Empty;
			s += string.Format("RecordType = {0}\r\n", RecordType.ToString());
			s += string.Format("IsAlarm = {0}\r\n", IsAlarm.ToString());
			s += string.Format("LogNumber = {0}\r\n", LogNumber.ToString());
			s += string.Format("MachineID = {0}\r\n", MachineID);
			s += string.Format("Station = {0}\r\n", Station);
			s += string.Format("Text = {0}\r\n", Text);
			
			return s;
		}
		/// <summary>
		/// Compares the alarm flag, log number, machine, station and text; RecordType is left out.
		/// The argument must derive from DeviceRecord or the cast throws.
		/// </summary>
		public virtual bool Equals(IDeviceRecord Record)
		{
			return (   (this.IsAlarm == ((DeviceRecord)Record).IsAlarm)
					&& (this.LogNumber == ((DeviceRecord)Record).LogNumber) 
                    && (this.MachineID == ((DeviceRecord)Record).MachineID)
					&& (this.Station.Equals(((DeviceRecord)Record).Station))
				    && (this.Text.Equals(((DeviceRecord)Record).Text)) );
		}
		public virtual bool Equals(IBusinessObject Record)
		{
			// Finds the interface by name, ignoring case, rather than by type.
			if (Record.GetType().GetInterface("IDeviceRecord", true) != null)
				return this.Equals((IDeviceRecord)Record);
			return false;   // NOTE - if not interface, can't be equal, so don't go any further
		}
        /// <summary>
        /// Uses the same four-digit machine ID plus station format as CycleReport.ReportKey.
        /// </summary>
        public virtual string ReportKey
		{
            get { return MachineID.ToString("0000") + Station; }
		}
	}
}
