/*
 * Tests the data-layer queries against one shared test database, prepared once by the static
 * constructor. Insert, update and select queries run asynchronously. Await attaches to their
 * completion and error events, runs the start action and blocks until one event fires. Selected
 * turns a select result into business objects. Event, Insert and StoreCycle build and store
 * records, and StoreCycle stores a whole cycle report with its eight records and their joins. Some
 * checks read columns straight from the database through TestDatabase.Scalar, and DayFirst runs
 * marked tests in the en-GB culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Zenvono.BusinessObjects;
using Zenvono.Data;
using Zenvono.Data.Queries;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// Runs a test in a culture that writes the day before the month (01/06/2007 is 1 June).
    /// </summary>
    public class DayFirstAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        /// <summary>
        /// Culture in force before the test. Before saves it here and After puts it back, so the
        /// attribute instance carries it between the two calls.
        /// </summary>
        private CultureInfo _culture;

        public override void Before(MethodInfo test)
        {
            _culture = Thread.CurrentThread.CurrentCulture;
            // Only CurrentCulture changes; the UI culture of the thread is left as it was.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
        }

        public override void After(MethodInfo test)
        {
            Thread.CurrentThread.CurrentCulture = _culture;
        }
    }

    public class DataTests
    {
        /// <summary>
        /// Runs once before the first test of the class, so every test shares one prepared
        /// database. Each test uses its own machine IDs so that its SQL filters see only its own
        /// rows.
        /// </summary>
        static DataTests()
        {
            TestDatabase.Prepare();
        }

        /// <summary>
        /// Starts an asynchronous query and waits for the event it raises.
        /// </summary>
        private static EventArgs Await(AsynchronousExecute query, Action start)
        {
            // All three handlers write this one variable and set the same event, so whichever
            // event fires first decides what Await returns.
            EventArgs result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // Handlers are attached before start runs, so an event raised during start itself is
            // still caught.
            query.InsertComplete += (s, e) => { result = e; done.Set(); };
            query.SelectComplete += (s, e) => { result = e; done.Set(); };
            query.DataException += (s, e) => { result = e; done.Set(); };
            start();
            // Waits at most 10 seconds; if no event arrives the test fails instead of hanging.
            Assert.True(done.WaitOne(10000));
            return result;
        }

        private static List<IBusinessObject> Selected(AsynchronousExecute query, Action start)
        {
            EventArgs result = Await(query, start);
            // An error or an insert completion arriving here fails the test rather than giving a
            // wrong cast.
            Assert.IsType<SelectCompleteEventArgs>(result);
            return DataMapCaster.Cast(((SelectCompleteEventArgs)result).Data);
        }

        /// <summary>
        /// Every record built here has station "A" and program 3; callers set any other field, such
        /// as IsAlarm, afterwards.
        /// </summary>
        private static DSD201EventRecord Event(long machine, int log, DeviceRecordTypes type, DateTime when, string text)
        {
            DSD201EventRecord record = new DSD201EventRecord();
            record.MachineID = machine;
            record.Station = "A";
            record.LogNumber = log;
            record.RecordType = type;
            record.Program = 3;
            record.Text = text;
            record.Timestamp = when;
            return record;
        }

        private static void Insert(IDeviceRecord record)
        {
            InsertLogRecord query = new InsertLogRecord(record);
            EventArgs result = Await(query, query.Insert);
            // Each insert through this helper must report exactly one affected row.
            Assert.Equal(1, Assert.IsType<InsertCompleteEventArgs>(result).RowsAffected);
        }

        [Fact]
        public void InsertedLogRecordIsSelectedByKey()
        {
            DSD201EventRecord record = Event(1001, 7, DeviceRecordTypes.LogRecord, new DateTime(2006, 4, 20, 14, 20, 0), "Test Record!");
            record.IsAlarm = true;
            Insert(record);

            SelectLogRecords query = new SelectLogRecords();
            // The lookup uses the Key the record itself derives, so no key is built by hand.
            List<IBusinessObject> found = Selected(query, () => query.SelectByKey(record.Key));

            DSD201EventRecord read = Assert.IsType<DSD201EventRecord>(Assert.Single(found));
            Assert.True(record.Equals((IDeviceRecord)read));
            Assert.Equal(DeviceRecordTypes.LogRecord, read.RecordType);
            Assert.Equal(record.Key, read.Key);

        }

        [Fact]
        public void HeaderRecordKeepsItsDataAndNoProgram()
        {
            // The header record wraps the data text "987" and carries its own timestamp.
            TimestampedHeaderRecord record = new TimestampedHeaderRecord(new DSD201HeaderRecord("987"), new DateTime(2006, 4, 21, 9, 0, 0));
            record.RecordType = DeviceRecordTypes.ScopeID;
            record.MachineID = 1002;
            record.Station = "B";
            Insert(record);

            // A header record has no program, so its Program column holds a database NULL, which
            // Scalar returns as DBNull.Value.
            Assert.Equal(DBNull.Value, TestDatabase.Scalar("select Program from LogRecords where MachineID = 1002"));
            SelectLogRecords query = new SelectLogRecords();
            TimestampedHeaderRecord read = Assert.IsType<TimestampedHeaderRecord>(Assert.Single(Selected(query, () => query.SelectByKey(record.Key))));
            Assert.Equal("987", read.Data);
            Assert.Equal(record.Timestamp, read.Timestamp);
        }

        [Fact]
        public void RepeatedKeyIsReportedThroughDataException()
        {
            // This record is inserted once here, and its second insert below reuses the same key.
            DSD201EventRecord record = Event(1003, 1, DeviceRecordTypes.LogRecord, new DateTime(2006, 4, 20, 8, 0, 0), "once");
            Insert(record);
            InsertLogRecord query = new InsertLogRecord(record);
            // A repeated key is reported through the DataException event, so Await returns
            // DataExceptionEventArgs instead of an exception being thrown.
            Assert.IsType<DataExceptionEventArgs>(Await(query, query.Insert));
        }

        [Fact]
        public void UpdateLogRecordRewritesTheRowOfItsKey()
        {
            DSD201EventRecord record = Event(1004, 7, DeviceRecordTypes.LogRecord, new DateTime(2006, 4, 20, 14, 20, 0), "Test Record!");
            Insert(record);
            record.Text = "<Updated!>";
            UpdateLogRecord query = new UpdateLogRecord(record);
            // An update also completes through InsertCompleteEventArgs. One affected row means the
            // row with the record's Key was rewritten.
            Assert.Equal(1, Assert.IsType<InsertCompleteEventArgs>(Await(query, query.Update)).RowsAffected);
            Assert.Equal("<Updated!>", TestDatabase.Scalar("select [Text] from LogRecords where MachineID = 1004"));
        }

        [Fact, DayFirst]
        public void LogRecordsAreSelectedByDatesNumbersKeysAndReport()
        {
            // Base time is 1 June 2007 10:00. The first record sits at 10:00 and the second at
            // 12:00.
            DateTime day = new DateTime(2007, 6, 1, 10, 0, 0);
            DSD201EventRecord first = Event(1005, 1, DeviceRecordTypes.LogRecord, day, "one");
            DSD201EventRecord second = Event(1005, 2, DeviceRecordTypes.LogRecord, day.AddHours(2), "two");
            Insert(first);
            Insert(second);
            // The join is inserted synchronously and links a report key that has no CycleReports
            // row to the second record.
            new InsertCycleReportLogRecord("report1005", second.Key).Insert();

            SelectLogRecords query = new SelectLogRecords();
            // The range 09:59 to 12:00 holds both records, so a record exactly on the end bound is
            // included.
            Assert.Equal(2, Selected(query, () => query.SelectByDates(day.AddMinutes(-1), day.AddHours(2))).Count);
            query = new SelectLogRecords();
            // The range 10:01 to 13:00 drops the 10:00 record and keeps only the 12:00 one.
            Assert.Single(Selected(query, () => query.SelectByDates(day.AddMinutes(1), day.AddHours(3))));
            query = new SelectLogRecords();
            // The dates 31 May to 2 June cover both records, but log numbers 2 to 5 keep only the
            // second, log 2, so the lower bound is inclusive.
            Assert.Single(Selected(query, () => query.SelectByDateAndLogNumber(day.AddDays(-1), day.AddDays(1), 2, 5)));
            query = new SelectLogRecords();
            // The key "none" matches nothing and is simply left out of the result.
            Assert.Equal(2, Selected(query, () => query.SelectByKeys(new[] { first.Key, second.Key, "none" })).Count);
            query = new SelectLogRecords();
            Assert.Equal("two", ((DeviceRecord)Assert.Single(Selected(query, () => query.SelectByCycleReport("report1005")))).Text);
        }

        /// <summary>
        /// Stores a whole cycle as the Listener does: its report, its records and a join for each.
        /// </summary>
        private static CycleReport StoreCycle(long machine, DateTime start)
        {
            CycleReport report = new CycleReport(machine, "A");
            report.AddRecord(Event(machine, 1, DeviceRecordTypes.CycleStart, start, "START"));
            // The six header types, with the start and end events, give the eight records that the
            // tests below count.
            foreach (KeyValuePair<DeviceRecordTypes, string> header in new Dictionary<DeviceRecordTypes, string>
                { { DeviceRecordTypes.CycleCount, "76" }, { DeviceRecordTypes.OperatorID, "1010" }, { DeviceRecordTypes.PatientID, "55" },
                  { DeviceRecordTypes.PhysicianID, "65" }, { DeviceRecordTypes.ScopeID, "987" }, { DeviceRecordTypes.SSGRatio, "123456789" } })
            {
                TimestampedHeaderRecord record = new TimestampedHeaderRecord(new DSD201HeaderRecord(header.Value), start);
                record.RecordType = header.Key;
                record.MachineID = machine;
                record.Station = "A";
                report.AddRecord(record);
            }
            report.AddRecord(Event(machine, 2, DeviceRecordTypes.CycleEnd, start.AddMinutes(45), "END"));

            // The report row is inserted first. Then each record is inserted and joined to the
            // report by its key.
            InsertCycleReport query = new InsertCycleReport(report);
            Assert.IsType<InsertCompleteEventArgs>(Await(query, query.Insert));
            foreach (IDeviceRecord record in report.LogRecords)
            {
                Insert(record);
                Assert.Equal(1, new InsertCycleReportLogRecord(report.Key, record.Key).Insert());
            }
            return report;
        }

        private static CycleReport SelectedReport(AsynchronousExecute query, Action start)
        {
            return Assert.IsType<CycleReport>(Assert.Single(Selected(query, start)));
        }

        [Fact]
        public void StoredCycleReportIsReadBackWithItsRecords()
        {
            CycleReport stored = StoreCycle(2001, new DateTime(2008, 3, 5, 10, 0, 0));
            SelectCycleReports query = new SelectCycleReports();
            CycleReport read = SelectedReport(query, () => query.SelectByKey(stored.Key));

            Assert.Equal(stored.Key, read.Key);
            Assert.Equal(2001, read.MachineID);
            // Header texts come back as numbers on the report: "76" becomes CycleCount and "987"
            // becomes ScopeID.
            Assert.Equal(76, read.CycleCount);
            Assert.Equal(987, read.ScopeID);
            // The nine stored digits are read back grouped as three, three, two and one:
            // 123:456:78.9.
            Assert.Equal("123:456:78.9", read.SSGRatio);
            Assert.Equal(8, read.LogRecords.Count);
        }

        [Fact]
        public void CycleReportsAreSelectedByEachAttribute()
        {
            DateTime start = new DateTime(2008, 4, 6, 10, 0, 0);
            CycleReport stored = StoreCycle(2002, start);
            SelectCycleReports byDates = new SelectCycleReports();
            Assert.Equal(stored.Key, SelectedReport(byDates, () => byDates.SelectByDates(start, start.AddHours(1))).Key);

            // queries[i] is paired with values[i]. The day query gets a time five hours after the
            // start on the same day, and "2002A" is the machine ID followed by the station. The
            // last four values are the operator, patient, physician and scope texts that
            // StoreCycle stored.
            ISelectQuery[] queries = { new SelectCycleReportsByDay(), new SelectCycleReportsByMachineStation(), new SelectCycleReportsByOperator(),
                new SelectCycleReportsByPatient(), new SelectCycleReportsByPhysician(), new SelectCycleReportsByScope() };
            object[] values = { start.AddHours(5), "2002A", 1010, 55, 65, 987 };
            for (int i = 0; i < queries.Length; i++)
            {
                // The lambda captures i, but Selected runs it before returning, so it sees the
                // current index.
                List<IBusinessObject> found = Selected((AsynchronousExecute)queries[i], () => queries[i].Select(values[i]));
                // Contains, not Single, because other tests store cycles with the same header
                // values and the same selectors can match them too.
                Assert.Contains(found, report => report.Key == stored.Key);
            }
        }

        [Fact, DayFirst]
        public void UpdateCycleReportRewritesItsRow()
        {
            CycleReport stored = StoreCycle(2003, new DateTime(2008, 5, 7, 10, 0, 0));
            stored.OperatorID = 9;
            stored.SSGRatio = "987,654:32.1";
            UpdateCycleReport query = new UpdateCycleReport(stored);
            Assert.Equal(1, Assert.IsType<InsertCompleteEventArgs>(Await(query, query.Update)).RowsAffected);
            // OperatorID comes back as a 64-bit integer, hence 9L.
            Assert.Equal(9L, TestDatabase.Scalar("select OperatorID from CycleReports where MachineID = 2003"));
            Assert.Equal("987,654:32.1", TestDatabase.Scalar("select SSGRatio from CycleReports where MachineID = 2003"));
            // The start timestamp the update wrote equals the one stored, so the key columns stay
            // as they were.
            Assert.Equal(stored.StartTimestamp, TestDatabase.Scalar("select StartTimestamp from CycleReports where MachineID = 2003"));
            // A null report makes construction or Update throw NullReferenceException.
            Assert.Throws<NullReferenceException>(() => new UpdateCycleReport(null).Update());
        }

        [Fact]
        public void JoinsAreInsertedSelectedAndDeleted()
        {
            // A join takes any two key strings; neither a cycle report nor a log record has to
            // exist.
            Assert.Equal(1, new InsertCycleReportLogRecord("report3001", "log1").Insert());
            Assert.Equal(1, new InsertCycleReportLogRecord("report3001", "log2").Insert());
            Assert.Equal(1, new InsertCycleReportLogRecord("report3002", "log3").Insert());

            List<IBusinessObject> joins = new SelectCycleReportLogRecords().Select("report3001");
            Assert.Equal(2, joins.Count);
            // Row order is not assumed, so the expected join is accepted in either position.
            Assert.True(joins[0].Equals(new CycleReportLogRecord("report3001", "log1")) || joins[1].Equals(new CycleReportLogRecord("report3001", "log1")));

            // Deleting by report key removes both joins of report3001.
            Assert.Equal(2, new DeleteCycleReportLogRecords().Delete("report3001"));
            // The list overload deletes by log record key; "log9" matches nothing, so one row is
            // removed.
            Assert.Equal(1, new DeleteCycleReportLogRecords().Delete(new List<string> { "log3", "log9" }));
            Assert.Empty(new SelectCycleReportLogRecords().Select("report3001"));
        }

        [Fact]
        public void DistinctAttributeListsEachValueOnce()
        {
            StoreCycle(2004, new DateTime(2008, 6, 8, 10, 0, 0));
            // A second cycle on the same machine and day gives two report rows that both carry
            // MachineID 2004.
            StoreCycle(2004, new DateTime(2008, 6, 8, 12, 0, 0));
            // Each row comes back as an array of column-name and value entries.
            ArrayList rows = new SelectDistinctCycleReportAttribute().Select(Enums.CycleReportAttributes.MachineStation, false);
            int count = 0;
            foreach (DictionaryEntry[] row in rows)
            {
                Assert.Equal("MachineID", row[0].Key);
                // Convert.ToInt64 accepts whatever numeric type the column value has.
                if (Convert.ToInt64(row[0].Value) == 2004) count++;
            }
            // Two reports with MachineID 2004 still yield a single row for it.
            Assert.Equal(1, count);
        }

        [Fact, DayFirst]
        public void ArchiveMovesOldRowsOnly()
        {
            CycleReport old = StoreCycle(2005, new DateTime(1999, 1, 2, 10, 0, 0));
            StoreCycle(2006, new DateTime(2000, 6, 2, 10, 0, 0));
            // The cut falls between the two cycles: the 1999 cycle of machine 2005 is older and
            // the June 2000 cycle of machine 2006 is newer.
            DateTime cut = new DateTime(2000, 1, 12);

            // Joins are archived first, then reports, then log records. Each must move at least
            // one row.
            Assert.True(new ArchiveCycleReportLogRecords(cut).Insert() > 0);
            Assert.True(new ArchiveCycleReports(cut).Insert() > 0);
            Assert.True(new ArchiveLogRecords(cut).Insert() > 0);

            Assert.Equal(0L, TestDatabase.Scalar("select count(*) from CycleReports where MachineID = 2005"));
            Assert.Equal(1L, TestDatabase.Scalar("select count(*) from ArchiveCycleReports where MachineID = 2005"));
            Assert.Equal(8L, TestDatabase.Scalar("select count(*) from ArchiveLogRecords where MachineID = 2005"));
            // The ? placeholder is bound to old.Key, which TestDatabase.Scalar receives as a
            // parameter.
            Assert.Equal(8L, TestDatabase.Scalar("select count(*) from ArchiveCycleReportLogRecords where CycleReportKey = ?", old.Key));
            Assert.Equal(0L, TestDatabase.Scalar("select count(*) from CycleReportLogRecords where CycleReportKey = ?", old.Key));
            Assert.Equal(8L, TestDatabase.Scalar("select count(*) from LogRecords where MachineID = 2006"));
            Assert.Equal(1L, TestDatabase.Scalar("select count(*) from CycleReports where MachineID = 2006"));
            // Run again with the same cut, nothing older is left, so no rows move.
            Assert.Equal(0, new ArchiveCycleReports(cut).Insert());
        }
    }
}
