/*
 * An event record from the DSD201 device that adds a program number and a timestamp to the common
 * fields of DeviceRecord. FromByteArray reads both from the event layout after the base parse, and
 * Key and Equals include them.
 */
using System;

using Zenvono.Common.Enums;

namespace Zenvono.BusinessObjects
{
    public class DSD201EventRecord : DeviceRecord, ITimestampedDeviceRecord
    {
        private DateTime _timestamp;
        private int _program = 0;

        public DSD201EventRecord() : base()
        {
        }

        public DateTime Timestamp { get { return _timestamp; } set { _timestamp = value; } }
        public int Program { get { return _program; } set { _program = value; } }

        /// <summary>
        /// Log number and machine ID are padded to four digits, so log 12 on machine 7 contributes
        /// 0012 and 0007 on either side of the record type name.
        /// </summary>
        public override string Key
        {
            get
            {
                // Uses the timestamp to the minute on the 24-hour clock.
                return string.Concat(this.Timestamp.ToString("yyyyMMddHHmm"), this.LogNumber.ToString("0000"), this.RecordType.ToString(), this.MachineID.ToString("0000"), this.Station);
            }
        }

        public override void FromByteArray(byte[] Data)
        {
            base.FromByteArray(Data);

            // Subtracts the character code of 0, so a byte holding the digit 3 gives 3.
            this.Program = Data[DSD201Constants.ProgramPos] - 0x30;

            string dtTemp = string.Empty;
            // Copies the eleven date bytes 27-37 as characters; a date that cannot be parsed
            // becomes DateTime.MinValue.
            for (int i = DSD201Constants.DayPos; i < DSD201Constants.EventChecksumPos; i++)
                dtTemp += (char)Data[i];

            this._timestamp = DSD201DateTime.DSD201DateConverter(dtTemp);
        }
        public override string ToString()
        {
            string s = base.ToString();
            s += String.Format("Program = {0}\r\n", Program);
            s += String.Format("Timestamp = {0}\r\n", _timestamp.ToString());

            return s;
        }
        /// <summary>
        /// Record must be a DSD201EventRecord or the cast throws. RecordType is not compared at any
        /// level of the hierarchy.
        /// </summary>
        public override bool Equals(IDeviceRecord Record)
        {
            return (base.Equals(Record) && 
                    (this.Timestamp.Equals(((DSD201EventRecord)Record).Timestamp)) &&
                    (this.Program == ((DSD201EventRecord)Record).Program));
        }
    }
}
