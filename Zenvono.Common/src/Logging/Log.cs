using System;
using System.Diagnostics;
using System.IO;
using Zenvono.Common.Enums;
using Zenvono.Common.Settings;
namespace Zenvono.Common.Logging {

        /// <summary>
        /// Somewhere log entries are written.
        /// </summary>
        public interface ILogProvider {
                void Initialize();
                void WriteEntry(string Message, EventLogEntryType EntryType, byte[] RawData);
        }

        /// <summary>
        /// The shared log: an entry goes to Provider when AppSettings.LoggingLevel lets its
        /// LogEntryType through. With no provider nothing is written. Once ErrorHandler is
        /// initialized, its secondary log gets a copy of each entry.
        /// </summary>
        public class Log {
                private static Log _instance = new Log();
                private ILogProvider _provider = null;
                internal ILogProvider Secondary = null;

                private Log() {
                }

                public static Log GetInstance() {
                        return _instance;
                }

                public ILogProvider Provider {
                        get { return _provider; }
                        set { _provider = value; }
                }

                public void WriteLog(string Message, EventLogEntryType EntryType) {
                        WriteLog(LogEntryType.Normal, Message, EntryType, null);
                }

                public void WriteLog(LogEntryType Type, string Message) {
                        WriteLog(Type, Message, Type == LogEntryType.Error ? EventLogEntryType.Error : EventLogEntryType.Information, null);
                }

                public void WriteLog(LogEntryType Type, string Message, EventLogEntryType EntryType) {
                        WriteLog(Type, Message, EntryType, null);
                }

                public void WriteLog(LogEntryType Type, string Message, EventLogEntryType EntryType, byte[] RawData) {
                        ILogProvider Provider = _provider, Copy = Secondary;
                        if (Provider == null || !Allows(Type)) return;
                        Provider.WriteEntry(Message, EntryType, RawData);
                        if (Copy != null && Copy != Provider) Copy.WriteEntry(Message, EntryType, RawData);
                }

                /// <summary>
                /// All and Error are written at every level; Normal, Comm and DebugInfo from their
                /// own LoggingLevels up.
                /// </summary>
                private static bool Allows(LogEntryType Type) {
                        LoggingLevels Needed = LoggingLevels.Error;
                        if (Type == LogEntryType.Normal) Needed = LoggingLevels.Normal;
                        if (Type == LogEntryType.Comm) Needed = LoggingLevels.Comm;
                        if (Type == LogEntryType.DebugInfo) Needed = LoggingLevels.DebugInfo;
                        return AppSettings.LoggingLevel >= Needed;
                }
        }

        /// <summary>
        /// Writes to the Application event log under a source named after the program.
        /// </summary>
        public class ApplicationLog : ILogProvider {
                private string _source = string.Empty;

                public void Initialize() {
                        _source = Utilities.GetAppName();
                        if (!EventLog.SourceExists(_source)) EventLog.CreateEventSource(_source, "Application");
                }

                public void WriteEntry(string Message, EventLogEntryType EntryType, byte[] RawData) {
                        EventLog.WriteEntry(_source, Message, EntryType, 0, 0, RawData);
                }
        }

        /// <summary>
        /// Appends each entry as a line to a text file, making its folder.
        /// </summary>
        public class TextLog : ILogProvider {
                private string _path = string.Empty;
                private object _lock = new object();

                public TextLog(string Path) {
                        _path = Path;
                }

                public void Initialize() {
                        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(_path)));
                }

                public void WriteEntry(string Message, EventLogEntryType EntryType, byte[] RawData) {
                        lock (_lock) {
                                File.AppendAllText(_path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + EntryType.ToString() + " " + Message + Environment.NewLine);
                        }
                }
        }
}
