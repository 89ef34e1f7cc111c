/*
 * Tests the serial device layer. A FakePort feeds chunks to a DSD201 to check how it reassembles
 * frames, and CommPortSettings parsing is checked on its own. SerialDeviceCollection.LoadDevices
 * reads the active ports from TextSettings; one test uses a missing port and one uses an external
 * device process started by a shell script in a temporary working folder. A last test replays a
 * file through the simulation dialog's GetOne button. Results are taken from the shared TxQueue,
 * which each queue test empties first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Zenvono.Comm;
using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;
using Zenvono.SerialDevices;
using Zenvono.SerialDevices.Settings;
using Xunit;

namespace Backend.Tests
{
    public class SerialDevicesTests
    {
        /// <summary>
        /// Reports itself always open, and Send raises DataArrived at once, so the device has
        /// handled the bytes before Send returns.
        /// </summary>
        private class FakePort : ICommDevice
        {
            public CommPorts Port { get; set; }
            public CommPortSettings Settings { get; set; }
            public bool IsOpen { get { return true; } }
            public void OpenCommPort() { }
            public event DataArrivedEventHandler DataArrived;
            public event CommErrorEventHandler CommError;
            public void Send(IEnumerable<byte> data) { DataArrived(this, new DataArrivedEventArgs(data.ToArray())); }
            public void Dispose() { }
        }

        /// <summary>
        /// Three frames from machine 1234, station A: a cycle start, a scope header and a cycle
        /// end.
        /// </summary>
        private static readonly byte[] First = Frames.Event(0x56, 1234, 1, 'A', "START", '3', "20APR142006");
        private static readonly byte[] Second = Frames.Header(0xE7, 1234, 2, 'A', "SCOPE", "987");
        private static readonly byte[] Third = Frames.Event(0x31, 1234, 3, 'A', "END", '3', "20APR150006");

        [Fact]
        public void DSD201FramesRecordsFromTheChunksItReceives()
        {
            List<byte[]> records = new List<byte[]>();
            FakePort port = new FakePort();
            DSD201 device = new DSD201();
            device.Log = Log.GetInstance();
            device.CommPort = port;
            device.RecordReceived += (sender, e) => records.Add(e.Record);

            // Two stray bytes come before the first 20 bytes of a frame, and no record comes out
            // while the frame is incomplete.
            port.Send(new byte[] { 0x41, 0x42 }.Concat(First.Take(20)));
            Assert.Empty(records);
            // The rest of the first frame, all of the second and 5 bytes of the third give exactly
            // two records; the stray bytes are dropped.
            port.Send(First.Skip(20).Concat(Second).Concat(Third.Take(5)));
            Assert.Equal(new[] { First, Second }, records);
            // The remaining bytes complete the third frame.
            port.Send(Third.Skip(5));
            Assert.Equal(new[] { First, Second, Third }, records);
        }

        [Fact]
        public void CommPortSettingsReadTheSettingText()
        {
            // The setting text is baud rate, parity letter, data bits and stop bits: E means Even
            // and 1.5 means OnePointFive.
            CommPortSettings settings = new CommPortSettings().FromString("19200,E,7,1.5");
            Assert.Equal(19200, settings.BaudRate);
            Assert.Equal(Parity.Even, settings.Parity);
            Assert.Equal(7, settings.DataBits);
            Assert.Equal(StopBits.OnePointFive, settings.StopBits);
            // An unknown parity letter such as X throws FormatException.
            Assert.Throws<FormatException>(() => new CommPortSettings().FromString("9600,X,8,1"));
        }

        [Fact]
        public void LoadDevicesAddsOneDeviceAPortUpToABadName()
        {
            TestDatabase.Prepare();
            // COM7 comes before the bad name NOPORT and COM8 comes after it; a single device is
            // expected.
            TextSettings.GetInstance()[SettingTypes.Serial, "ActiveCommPorts"] = "COM7,NOPORT,COM8";
            TextSettings.GetInstance()[SettingTypes.Serial, "COM7Settings"] = "9600,N,8,1";
            CommonTests.Recorder log = new CommonTests.Recorder();
            try
            {
                using (SerialDeviceCollection devices = new SerialDeviceCollection(log))
                {
                    devices.LoadDevices();
                    Assert.Single(devices);
                    Assert.Equal(SupportedSerialDevices.DSD201, devices[0].Device);
                    // COM7 fails to open, which is logged, yet its device is still added with a
                    // closed port.
                    Assert.False(devices[0].CommPort.IsOpen);
                    Assert.Contains(log.Entries, entry => entry.Contains("CommPort COM7 failed to open!"));
                }
            }
            finally
            {
                // Only ActiveCommPorts is removed; the COM7 settings entry stays.
                TextSettings.GetInstance().Remove(SettingTypes.Serial, "ActiveCommPorts");
            }
        }

        /// <summary>
        /// Starts the serial device stand-in in a new folder and makes it the working folder, where
        /// the Native device opens its port.
        /// </summary>
        public static string StartDevice(params string[] ports)
        {
            string folder = Path.Combine(Path.GetTempPath(), "backend-ports-" + Guid.NewGuid().ToString("N"));
            string script = Path.Combine(TestDatabase.RepositoryRoot, "stubs", "serial-device", "start.sh");
            // Passes the folder and port names to the script and waits for the script to exit.
            Process.Start("bash", "\"" + script + "\" \"" + folder + "\" " + string.Join(" ", ports)).WaitForExit();
            Directory.SetCurrentDirectory(folder);
            return folder;
        }

        public static void StopDevice(string folder)
        {
            // Leaves the folder before deleting it.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            foreach (string pid in Directory.GetFiles(folder, "*.pid"))
                Process.GetProcessById(int.Parse(File.ReadAllText(pid).Trim())).Kill();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void DevicesOnTheStandInPortPutTheirRecordsOnTxQueue()
        {
            TestDatabase.Prepare();
            TextSettings.GetInstance()[SettingTypes.Serial, "ActiveCommPorts"] = "COM3";
            TextSettings.GetInstance()[SettingTypes.Serial, "COM3Settings"] = "9600,N,8,1";
            while (TxQueue.GetInstance().Count > 0) TxQueue.GetInstance().Dequeue();
            string folder = StartDevice("COM3");
            try
            {
                using (SerialDeviceCollection devices = new SerialDeviceCollection(new CommonTests.Recorder()))
                {
                    devices.LoadDevices();
                    Assert.True(devices[0].CommPort.IsOpen);

                    // Writing the COM3.device file sends these bytes to the device on COM3.
                    File.WriteAllBytes(Path.Combine(folder, "COM3.device"), First.Concat(Second).ToArray());
                    Stopwatch watch = Stopwatch.StartNew();
                    while (TxQueue.GetInstance().Count < 2 && watch.ElapsedMilliseconds < 5000) Thread.Sleep(20);
                    Assert.Equal(First, TxQueue.GetInstance().Dequeue().Data);
                    // Frames come off the queue in the order they were sent.
                    Assert.Equal(Second, TxQueue.GetInstance().Dequeue().Data);
                }
            }
            finally
            {
                StopDevice(folder);
                TextSettings.GetInstance().Remove(SettingTypes.Serial, "ActiveCommPorts");
            }
        }

        [Fact]
        public void SimulationReplaysAFileThroughGetOne()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, First.Concat(Second).ToArray());
            while (TxQueue.GetInstance().Count > 0) TxQueue.GetInstance().Dequeue();

            using (SerialDeviceCollection devices = new SerialDeviceCollection(new CommonTests.Recorder()))
            {
                // The factory returns the simulation for the software-simulation device type.
                DSD201Simulation simulation = (DSD201Simulation)SerialDevices.SerialDevice(SupportedSerialDevices.DSD201SoftwareSimulation);
                simulation.Log = Log.GetInstance();
                devices.Add(simulation);
                // The simulation's dialog is the last open form of that type.
                Form dialog = Application.OpenForms.OfType<dlgDSD_201Simulation>().Last();
                dialog.Controls.Find("txtFilePath", true)[0].Text = file;
                Button getOne = (Button)dialog.Controls.Find("cmdGetOne", true)[0];

                getOne.PerformClick();
                // The first click puts nothing on the queue.
                Assert.Empty(TxQueue.GetInstance());
                getOne.PerformClick();
                getOne.PerformClick();
                // After three clicks the queue holds the file's two frames.
                Assert.Equal(2, TxQueue.GetInstance().Count);
                Assert.Equal(First, TxQueue.GetInstance().Dequeue().Data);
                SerialDeviceTransmission second = TxQueue.GetInstance().Dequeue();
                // Replayed transmissions name DSD201 as their source, not the simulation type.
                Assert.Equal(SupportedSerialDevices.DSD201, second.SourceDevice);
                Assert.Equal(Second, second.Data);
            }
        }
    }
}
