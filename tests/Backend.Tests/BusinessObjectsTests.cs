/*
 * Checks DSD201 event and header records parsed from device frames built by Frames, and
 * CycleReport assembly from such records with its derived fields, key, validation and equality. It
 * also checks that LogDisplayRecord flattens both record kinds and which list type DataMapCaster
 * picks for each mapper. Parse creates a record with its parameterless constructor and fills it
 * only through FromByteArray, so every frame test goes through the byte parser. The Header, Event,
 * Cycle and Timed helpers instead set fields directly, which builds reports without any frames.
 */
using System;
using System.Collections.Generic;
using Zenvono.BusinessObjects;
using Xunit;

namespace Backend.Tests
{
    public class BusinessObjectsTests
    {
        private static T Parse<T>(byte[] frame) where T : DeviceRecord, new()
        {
            T record = new T();
            record.FromByteArray(frame);
            return record;
        }

        [Fact]
        public void EventFrameGivesItsFields()
        {
            // The timestamp text is read as day, month, hour, minute and two-digit year:
            // "20APR142006" gives 20 April 2006 14:20, as asserted below.
            DSD201EventRecord record = Parse<DSD201EventRecord>(Frames.Event(0x56, 1234, 300, 'A', "CYCLE START", '3', "20APR142006"));

            Assert.Equal(DeviceRecordTypes.CycleStart, record.RecordType);
            Assert.False(record.IsAlarm);
            Assert.Equal(300, record.LogNumber);
            Assert.Equal(1234, record.MachineID);
            Assert.Equal("A", record.Station);
            Assert.Equal("CYCLE START", record.Text);
            Assert.Equal(3, record.Program);
            Assert.Equal(new DateTime(2006, 4, 20, 14, 20, 0), record.Timestamp);
            // The key joins the timestamp as yyyyMMddHHmm (200604201420), the log number padded to
            // four digits (0300), the record type name, the machine ID (1234) and the station (A).
            Assert.Equal("2006042014200300CycleStart1234A", record.Key);
        }

        [Fact]
        public void UnknownTypesAreLogRecordsAndLowOnesAlarms()
        {
            // Type 0x25 gives an alarm, while 0x41, a code with no named type, falls back to
            // LogRecord without an alarm.
            Assert.True(Parse<DSD201EventRecord>(Frames.Event(0x25, 1, 1, 'A', "LOW PRESSURE", '1', "01JAN000007")).IsAlarm);
            DSD201EventRecord plain = Parse<DSD201EventRecord>(Frames.Event(0x41, 1, 1, 'A', "RINSE", '1', "01JAN000007"));
            Assert.Equal(DeviceRecordTypes.LogRecord, plain.RecordType);
            Assert.False(plain.IsAlarm);
            Assert.Equal(DeviceRecordTypes.CycleEnd, Parse<DSD201EventRecord>(Frames.Event(0x31, 1, 1, 'A', "END", '1', "01JAN000007")).RecordType);
        }

        [Fact]
        public void HeaderFrameGivesItsData()
        {
            DSD201HeaderRecord record = Parse<DSD201HeaderRecord>(Frames.Header(0xE7, 7, 5, 'B', "SCOPE", "987"));

            Assert.Equal(DeviceRecordTypes.ScopeID, record.RecordType);
            Assert.Equal(7, record.MachineID);
            Assert.Equal(5, record.LogNumber);
            Assert.Equal("B", record.Station);
            Assert.Equal("SCOPE", record.Text);
            Assert.Equal("987", record.Data);
        }

        private static DSD201HeaderRecord Header(DeviceRecordTypes type, string data)
        {
            DSD201HeaderRecord record = new DSD201HeaderRecord(data);
            record.RecordType = type;
            return record;
        }

        private static DSD201EventRecord Event(DeviceRecordTypes type, DateTime timestamp)
        {
            DSD201EventRecord record = new DSD201EventRecord();
            record.RecordType = type;
            record.Timestamp = timestamp;
            return record;
        }

        public static CycleReport Cycle(long machine, DateTime start)
        {
            CycleReport report = new CycleReport(machine, "A");
            report.AddRecord(Event(DeviceRecordTypes.CycleStart, start));
            report.AddRecord(Header(DeviceRecordTypes.CycleCount, "76"));
            report.AddRecord(Header(DeviceRecordTypes.OperatorID, "1010"));
            report.AddRecord(Header(DeviceRecordTypes.SSGRatio, "123456789"));
            report.AddRecord(Event(DeviceRecordTypes.CycleEnd, start.AddMinutes(45)));
            return report;
        }

        [Fact]
        public void CycleReportTakesItsRecordsAndValidates()
        {
            DateTime start = new DateTime(2006, 4, 20, 14, 20, 0);
            CycleReport report = Cycle(8008, start);

            Assert.Equal(start, report.StartTimestamp);
            Assert.Equal(start.AddMinutes(45), report.EndTimestamp);
            Assert.Equal(76, report.CycleCount);
            Assert.Equal(1010, report.OperatorID);
            // The SSGRatio data 123456789 comes out as 123:456:78.9, split after the third and
            // sixth digits with a point before the last.
            Assert.Equal("123:456:78.9", report.SSGRatio);
            // All five records are kept, the headers as well as the two events.
            Assert.Equal(5, report.LogRecords.Count);
            // The key is machine ID, station, start and end as yyyyMMddHHmm: 8008, A, 200604201420
            // and 200604201505, the end being 45 minutes after the start.
            Assert.Equal("8008A200604201420200604201505", report.Key);
            Assert.True(report.Validate());

            // A report with only a start fails to validate, and so does one whose end is a minute
            // before its start.
            CycleReport open = new CycleReport(8008, "A");
            open.AddRecord(Event(DeviceRecordTypes.CycleStart, start));
            Assert.False(open.Validate());
            open.AddRecord(Event(DeviceRecordTypes.CycleEnd, start.AddMinutes(-1)));
            Assert.False(open.Validate());
        }

        /// <summary>
        /// Every record gets the same start timestamp and CycleCount is fixed at 76, so two reports
        /// differ only in the record types passed.
        /// </summary>
        private static CycleReport Timed(DateTime start, params DeviceRecordTypes[] types)
        {
            CycleReport report = new CycleReport(8008, "A");
            report.CycleCount = 76;
            foreach (DeviceRecordTypes type in types)
                report.AddRecord(Event(type, start));
            return report;
        }

        [Fact]
        public void CycleReportsAreEqualWithTheSameFieldsAndRecords()
        {
            DateTime start = new DateTime(2006, 4, 20, 14, 20, 0);
            // Equality ignores the order in which records were added: start then end equals end
            // then start.
            Assert.True(Timed(start, DeviceRecordTypes.CycleStart, DeviceRecordTypes.CycleEnd).Equals(Timed(start, DeviceRecordTypes.CycleEnd, DeviceRecordTypes.CycleStart)));

            CycleReport other = Timed(start, DeviceRecordTypes.CycleStart, DeviceRecordTypes.CycleEnd);
            other.CycleCount = 77;
            Assert.False(Timed(start, DeviceRecordTypes.CycleStart, DeviceRecordTypes.CycleEnd).Equals(other));
            Assert.False(Timed(start, DeviceRecordTypes.CycleStart).Equals(Timed(start, DeviceRecordTypes.CycleStart, DeviceRecordTypes.LogRecord)));
            // Comparing with another IBusinessObject type gives false rather than throwing.
            Assert.False(Timed(start).Equals((IBusinessObject)new CycleReportLogRecord("a", "b")));
        }

        [Fact]
        public void LogDisplayRecordFlattensEachRecordType()
        {
            DateTime when = new DateTime(2006, 4, 20, 14, 20, 0);
            TimestampedHeaderRecord header = new TimestampedHeaderRecord(Header(DeviceRecordTypes.ScopeID, "987"), when);
            LogDisplayRecord shown = new LogDisplayRecord(header);
            Assert.Equal(DeviceRecordTypes.ScopeID, shown.RecordType);
            Assert.Equal("987", shown.Data);
            Assert.Equal(when, shown.Timestamp);
            // The header key follows the event key's layout with log number and machine ID both
            // zero, giving 200604201420, 0000, ScopeID and 0000, with no station after it.
            Assert.Equal("2006042014200000ScopeID0000", header.Key);

            DSD201EventRecord record = Event(DeviceRecordTypes.LogRecord, when);
            record.Program = 4;
            shown = new LogDisplayRecord(record);
            Assert.Equal(4, shown.Program);
            // An event has no Data, so the flattened record leaves it null while carrying the
            // event's Program.
            Assert.Null(shown.Data);
        }

        [Fact]
        public void DataMapCasterKnowsTheMappersLists()
        {
            Assert.IsType<DeviceRecordList>(DataMapCaster.Cast(new LogRecordDataMapper()));
            Assert.IsType<List<IBusinessObject>>(DataMapCaster.Cast(new JoinTableMapper()));
        }
    }
}
