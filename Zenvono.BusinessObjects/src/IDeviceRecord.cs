using System;

namespace Zenvono.BusinessObjects
{
    /// <summary>
    /// DeviceRecordTypes is an enum of all the reportable Scope File types.
    /// </summary>
    public enum DeviceRecordTypes
    {
        /// <summary>
        /// Values follow declaration order from 0, so inserting or reordering members changes the
        /// numbers of the members after them.
        /// </summary>
        CycleStart,
        CycleEnd,
        LogRecord,
        ScopeID,
        OperatorID,
        PatientID,
        PhysicianID,
        CycleCount,
        DisinfectantCycleCount,
        SSGRatio
    }

    /// <summary>
    /// This interface provides the basice record functionality for all DeviceRecords. which are reportable data 
    /// returned by the device like CycleStart, CycleEnd, LogRecords, etc.
    /// </summary>
    public interface IDeviceRecord
    {
        void FromByteArray(byte[] Data);
        string Key      { get; }
        string ReportKey { get ; }
        string ToString();
        /// <summary>
        /// This overloads object.Equals rather than overriding it, so default comparisons never
        /// call it.
        /// </summary>
        bool Equals(IDeviceRecord Record);
    }

    /// <summary>
    /// ITimestampedDeviceRecord extends IDeviceRecord to include a DateTime field.
    /// Timestamped records are usually records that are dated and time stamped, like logs, and cycle start and end.
    /// </summary>
    public interface ITimestampedDeviceRecord : IDeviceRecord
    {
        DateTime Timestamp {get; set;}
    }
}
