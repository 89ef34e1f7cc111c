/*
 * Tests TextSettings lookups, fallbacks, sections and the saved file, and the per-port serial
 * settings from AppSettings. It also tests Log filtering by level and ErrorHandler writing to two
 * providers, both observed through Recorder. The remaining tests cover TextLog creating its folder
 * and appending lines, and the byte and path helpers in Utilities together with Sequence. Log and
 * ErrorHandler are shared instances, so each test that swaps their providers puts the earlier ones
 * back in finally before asserting.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;
using Zenvono.Common.Settings;
using Xunit;

namespace Backend.Tests
{
    public class CommonTests
    {
        public class Recorder : ILogProvider
        {
            public readonly List<string> Entries = new List<string>();
            public void Initialize() { }
            public void WriteEntry(string Message, EventLogEntryType EntryType, byte[] RawData)
            {
                // The lock keeps adds from more than one thread from corrupting the list.
                lock (Entries) Entries.Add(Message);
            }
        }

        [Fact]
        public void TextSettingsStoredValuesWinOverDefaultsAndSave()
        {
            TestDatabase.Prepare();
            TextSettings settings = TextSettings.GetInstance();
            Assert.Equal("10", settings[SettingTypes.Application, "Width"]);
            // A key with no value gives an empty string, not null.
            Assert.Equal(string.Empty, settings[SettingTypes.Application, "Missing"]);

            settings[SettingTypes.Application, "Width"] = "42";
            settings[SettingTypes.User, "Window", "Height"] = "7";
            // The two-key indexer reads and writes the General section, so Width set without a
            // section is found there.
            Assert.Equal("42", settings[SettingTypes.Application, "General", "Width"]);
            Assert.True(settings.GetSectionNames(SettingTypes.User).Contains("Window"));
            Assert.Equal("42", settings.GetSettings(SettingTypes.Application, "General")["Width"]);

            settings.Save();
            string saved = File.ReadAllText(Path.Combine(TestDatabase.SettingsFolder, "Tests.text.setting"));
            // Saved entries join type, section, name and value, each followed by º.
            Assert.Contains("ApplicationºGeneralºWidthº42º", saved);

            settings.Remove(SettingTypes.Application, "Width");
            // After Remove, Width reads 10 again, the value seen before it was set.
            Assert.Equal("10", settings[SettingTypes.Application, "Width"]);
        }

        [Fact]
        public void EachPortReadsItsOwnSettings()
        {
            // Mono's settings provider reads the entry assembly's config file, and a test run has
            // no entry assembly, so each port gets its own value on Settings.Default itself.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(AppSettings).Assembly
                .GetType("Zenvono.Common.Properties.Settings").GetProperty("Default").GetValue(null, null);
            try
            {
                foreach (CommPorts port in Enum.GetValues(typeof(CommPorts)))
                    settings[port + "Settings"] = (1200 << (int)port) + ",N,8,1";
                foreach (CommPorts port in Enum.GetValues(typeof(CommPorts)))
                    Assert.Equal((1200 << (int)port) + ",N,8,1", AppSettings.CommPortSettings(port));
            }
            finally
            {
                // Reload drops the values set here, so the assertions after it and later tests see
                // the configured ones.
                settings.Reload();
            }
            Assert.Equal(LoggingLevels.Normal, AppSettings.LoggingLevel);
            Assert.Equal("COM1", AppSettings.ActiveCommPorts);
        }

        [Fact]
        public void LogWritesOnlyWhatTheLevelLetsThrough()
        {
            Recorder recorder = new Recorder();
            ILogProvider before = Log.GetInstance().Provider;
            Log.GetInstance().Provider = recorder;
            try
            {
                Log.GetInstance().WriteLog(LogEntryType.DebugInfo, "debug");
                Log.GetInstance().WriteLog(LogEntryType.Comm, "comm", EventLogEntryType.Information);
                Log.GetInstance().WriteLog(LogEntryType.Normal, "normal");
                Log.GetInstance().WriteLog(LogEntryType.All, "all", EventLogEntryType.Information, new byte[0]);
                Log.GetInstance().WriteLog("plain", EventLogEntryType.Information);
            }
            finally
            {
                Log.GetInstance().Provider = before;
            }
            // At the configured level, DebugInfo and Comm entries are dropped, while Normal, All
            // and the overload without a type are written.
            Assert.Equal(new[] { "normal", "all", "plain" }, recorder.Entries);
        }

        [Fact]
        public void ErrorHandlerWritesToBothLogs()
        {
            Recorder primary = new Recorder(), secondary = new Recorder();
            ErrorHandler.GetInstance().Initialize(primary, secondary);
            try
            {
                ErrorHandler.GetInstance().LogException("Failed: ", new InvalidOperationException("boom"));
                ErrorHandler.GetInstance().LogException(LogEntryType.Error, "bad date");
            }
            finally
            {
                ErrorHandler.GetInstance().Initialize(null, null);
            }
            Assert.Equal(2, primary.Entries.Count);
            Assert.Equal(primary.Entries, secondary.Entries);
            // The message is the prefix followed by the exception's text, which begins with its
            // type name and message.
            Assert.StartsWith("Failed: System.InvalidOperationException: boom", primary.Entries[0]);
            Assert.Contains("bad date", primary.Entries[1]);
        }

        [Fact]
        public void TextLogAppendsLinesInANewFolder()
        {
            // A new folder name under the temp path means that neither it nor Logs exists yet, so
            // TextLog must create them.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Logs", "App.log");
            TextLog log = new TextLog(path);
            log.Initialize();
            log.WriteEntry("first", EventLogEntryType.Information, null);
            log.WriteEntry("second", EventLogEntryType.Error, null);
            string[] lines = File.ReadAllLines(path);
            Assert.Equal(2, lines.Length);
            // Each entry is one line ending in the entry type and the message.
            Assert.EndsWith("Error second", lines[1]);
        }

        [Fact]
        public void BytesAndTextConvert()
        {
            byte[] data = { 0x14, 0x11, 0x41, 0xE7 };
            Assert.Equal(data, Utilities.StringToByteArray(Utilities.ByteArrayToString(data)));
            // 0x14 and 0x11 show as <14> and <11>, while 0x41 and 0xE7 show as the characters A
            // and ç.
            Assert.Equal("<14><11>A\u00E7", Utilities.ByteArrayToString(data, true));
            Assert.Equal("a" + Path.DirectorySeparatorChar, Utilities.PathSlash("a"));
            Assert.NotEqual(Sequence.GetInstance().NextValue, Sequence.GetInstance().NextValue);
        }
    }
}
