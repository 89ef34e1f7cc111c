/*
 * Tests the listener end to end: frames are queued on the shared TxQueue as if a DSD201 had sent
 * them, and then the parse and cache singletons are started. WaitFor polls the database every 100
 * ms for up to 15 seconds until the expected rows exist. Other tests drive ListenerServiceHelper:
 * Pause must leave queued frames alone and Continue must process them, while Start must load two
 * devices and log that, and Stop must empty the collection.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Zenvono.Common.Logging;
using Zenvono.Listener;
using Zenvono.Parser;
using Zenvono.SerialDevices;
using Xunit;

namespace Backend.Tests
{
    public class ListenerTests
    {
        private static void Send(byte[] frame)
        {
            TxQueue.GetInstance().Enqueue(new SerialDeviceTransmission(SupportedSerialDevices.DSD201, frame));
        }

        private static long Count(string sql)
        {
            // count(*) comes back as a 64-bit integer, so the cast is to long.
            return (long)TestDatabase.Scalar(sql);
        }

        private static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 15000) Thread.Sleep(100);
            // Checks once more after the loop, so a timeout fails the test.
            Assert.True(done());
        }

        [Fact]
        public void RecordsThroughParserAndCacheEndUpInTheDatabase()
        {
            TestDatabase.Prepare();
            // Machine 5001 sends a full cycle: a start with log 1, headers with logs 2 to 4, an
            // alarm with log 5 and an end with log 6. The date 02MAR090009 reads as DDMMMHHMMYY,
            // which is 2 March 2009 09:00.
            Send(Frames.Event(0x56, 5001, 1, 'A', "CYCLE START", '1', "02MAR090009"));
            // Machine 5002 sends one record outside any cycle, and machine 5003 sends a start and
            // one record but no end.
            Send(Frames.Event(0x41, 5002, 1, 'A', "ALONE", '1', "02MAR091009"));
            Send(Frames.Header(0xE7, 5001, 2, 'A', "SCOPE ID", "987"));
            Send(Frames.Header(0xE8, 5001, 3, 'A', "OPERATOR ID", "1010"));
            Send(Frames.Header(0xA2, 5001, 4, 'A', "CYCLE COUNT", "76"));
            Send(Frames.Event(0x56, 5003, 1, 'B', "CYCLE START", '1', "02MAR091509"));
            // A short frame with no machine, text or date is mixed into the stream.
            Send(new byte[] { 0x14, 0x11, 0x41, 0x0D, 0x0A });
            Send(Frames.Event(0x25, 5001, 5, 'A', "LOW PRESSURE", '1', "02MAR092009"));
            Send(Frames.Event(0x31, 5001, 6, 'A', "CYCLE END", '1', "02MAR094509"));
            Send(Frames.Event(0x41, 5003, 2, 'B', "RINSE", '1', "02MAR093009"));

            // Both singletons start only after every frame is already queued.
            ParseDispatcher.GetInstance().Start();
            CacheManager.GetInstance().Start();
            try
            {
                // The wait ends when the six records of the 5001 cycle are joined and the three
                // lone records of machines 5002 and 5003 are stored.
                WaitFor(() => Count("select count(*) from CycleReportLogRecords where LogRecordKey like '%5001A'") == 6
                    && Count("select count(*) from LogRecords where MachineID in (5002, 5003)") == 3);
            }
            finally
            {
                // Both singletons are stopped even on failure, so they stop reading the shared
                // queue.
                ParseDispatcher.GetInstance().Stop();
                CacheManager.GetInstance().Stop();
            }

            // The report key is machine and station, then start and end as yyyyMMddHHmm: 5001A,
            // 200903020900, 200903020945.
            Assert.Equal("5001A200903020900200903020945", TestDatabase.Scalar("select [Key] from CycleReports where MachineID = 5001"));
            Assert.Equal(76L, Convert.ToInt64(TestDatabase.Scalar("select CycleCount from CycleReports where MachineID = 5001")));
            Assert.Equal(1010L, TestDatabase.Scalar("select OperatorID from CycleReports where MachineID = 5001"));
            Assert.Equal(987L, TestDatabase.Scalar("select ScopeID from CycleReports where MachineID = 5001"));
            Assert.Equal(6L, Count("select count(*) from LogRecords where MachineID = 5001"));
            // Record type 0x25, LOW PRESSURE, is stored as an alarm.
            Assert.Equal(true, TestDatabase.Scalar("select IsAlarm from LogRecords where MachineID = 5001 and LogNumber = 5"));
            // A header record is stored with the timestamp of its cycle's start, 09:00.
            Assert.Equal(new DateTime(2009, 3, 2, 9, 0, 0), TestDatabase.Scalar("select [Timestamp] from LogRecords where MachineID = 5001 and RecordType = 'ScopeID'"));
            // Neither a lone record nor a cycle without an end produces a report.
            Assert.Equal(0L, Count("select count(*) from CycleReports where MachineID in (5002, 5003)"));
        }

        [Fact]
        public void PauseStopsTheTimersAndContinueResumesThem()
        {
            TestDatabase.Prepare();
            while (TxQueue.GetInstance().Count > 0) TxQueue.GetInstance().Dequeue();
            ListenerServiceHelper helper = new ListenerServiceHelper();
            helper.Continue();
            helper.Pause();
            Send(Frames.Event(0x41, 5004, 1, 'A', "PAUSED", '1', "02MAR090009"));
            Thread.Sleep(2500);
            // After 2.5 seconds paused, the frame is still queued, so nothing read it.
            Assert.Equal(1, TxQueue.GetInstance().Count);

            helper.Continue();
            try
            {
                WaitFor(() => Count("select count(*) from LogRecords where MachineID = 5004") == 1);
            }
            finally
            {
                // Pausing at the end stops the timers for the tests that follow.
                helper.Pause();
            }
        }

        [Fact]
        public void StartLoadsOneDeviceAPort()
        {
            TestDatabase.Prepare();
            ILogProvider primary = new CommonTests.Recorder(), secondary = new CommonTests.Recorder();
            SerialDeviceCollection devices = null;
            ListenerServiceHelper helper = new ListenerServiceHelper();
            helper.Start(ref primary, ref secondary, ref devices);
            try
            {
                // Start fills the devices reference, and two devices are loaded here.
                Assert.Equal(2, devices.Count);
                // Start writes the same entry to both log providers.
                Assert.Contains(((CommonTests.Recorder)primary).Entries, entry => entry == "ListenerService reports 2 devices loaded");
                Assert.Contains(((CommonTests.Recorder)secondary).Entries, entry => entry == "ListenerService reports 2 devices loaded");
            }
            finally
            {
                helper.Stop(ref devices);
                Zenvono.Common.ErrorHandler.GetInstance().Initialize(null, null);
            }
            // Stop leaves the collection empty.
            Assert.Empty(devices);

            // A stop after a start that made no devices still goes through.
            SerialDeviceCollection none = null;
            helper.Stop(ref none);
        }
    }
}
