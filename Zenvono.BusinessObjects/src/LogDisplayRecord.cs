/*
 * Flattens any device record into one object that has every field a record class can have, so
 * event and header records can be handled alike. The constructor checks the runtime type against
 * each class in the hierarchy and copies only the fields that class defines. Fields a class lacks
 * keep their defaults: null Data on event records, and zero Program and DateTime.MinValue
 * Timestamp on plain header records.
 */
using System;

using Zenvono.Common.Enums;

namespace Zenvono.BusinessObjects
{
    public class LogDisplayRecord
    {
        private DeviceRecordTypes _recordType;
        private bool _isAlarm;
        private long _logNumber;
        private long _machineID;
        private string _station;
        private string _text;
        private int _program;
        private DateTime _timestamp;
        private string _data;

        /// <summary>
        /// The blocks run in order and are not exclusive, so a TimestampedHeaderRecord passes the
        /// first, second and fourth checks. An object that is not a DeviceRecord copies nothing,
        /// and every property stays at its default.
        /// </summary>
        public LogDisplayRecord(IBusinessObject DeviceRecord)
        {
            Type type = DeviceRecord.GetType();

            #region DeviceRecord
            if (type.Equals(typeof(DeviceRecord)) || type.IsSubclassOf(typeof(DeviceRecord)))
            {
                this.RecordType = ((DeviceRecord)DeviceRecord).RecordType;
                this.IsAlarm = ((DeviceRecord)DeviceRecord).IsAlarm;
                this.LogNumber = ((DeviceRecord)DeviceRecord).LogNumber;
                this.MachineID = ((DeviceRecord)DeviceRecord).MachineID;
                this.Station = ((DeviceRecord)DeviceRecord).Station;
                this.Text = ((DeviceRecord)DeviceRecord).Text;
            }
            #endregion            

            #region DSD201HeaderRecord
            if (type.Equals(typeof(DSD201HeaderRecord)) || type.IsSubclassOf(typeof(DSD201HeaderRecord)))
            {
                this.Data = ((DSD201HeaderRecord)DeviceRecord).Data;
            }
            #endregion

            #region DSD201EventRecord
            if (type.Equals(typeof(DSD201EventRecord)) || type.IsSubclassOf(typeof(DSD201EventRecord)))
            {
                this.Program = ((DSD201EventRecord)DeviceRecord).Program;
                this.Timestamp = ((DSD201EventRecord)DeviceRecord).Timestamp;
            }
            #endregion

            #region TimestampedHeaderRecord
            if (type.Equals(typeof(TimestampedHeaderRecord)) || type.IsSubclassOf(typeof(TimestampedHeaderRecord)))
            {
                this.Timestamp = ((TimestampedHeaderRecord)DeviceRecord).Timestamp;
            }
            #endregion

        }

        /// <summary>
        /// Values are copies, so setting a property here never writes back to the source record.
        /// </summary>
        public DeviceRecordTypes RecordType { get { return _recordType; } set { _recordType = value; } }
        public bool IsAlarm { get { return _isAlarm; } set { _isAlarm = value; } }
        public long LogNumber { get { return _logNumber; } set { _logNumber = value; } }
        public long MachineID { get { return _machineID; } set { _machineID = value; } }
        public string Station { get { return _station; } set { _station = value; } }
        public string Text { get { return _text; } set { _text = value; } }
        public int Program { get { return _program; } set { _program = value; } }
        public DateTime Timestamp { get { return _timestamp; } set { _timestamp = value; } }
        public string Data { get { return _data; } set { _data = value; } }
    }
}
