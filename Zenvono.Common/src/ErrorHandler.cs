using System;
using System.Diagnostics;
using Zenvono.Common.Enums;
using Zenvono.Common.Logging;
namespace Zenvono.Common {

        /// <summary>
        /// Writes errors to the primary and secondary log providers, and hands the secondary to Log
        /// for its copy of each entry. Before Initialize errors go to standard error.
        /// </summary>
        public class ErrorHandler {
                private static ErrorHandler _instance = new ErrorHandler();
                private ILogProvider _primary = null;
                private ILogProvider _secondary = null;

                private ErrorHandler() {
                }

                public static ErrorHandler GetInstance() {
                        return _instance;
                }

                public void Initialize(ILogProvider PrimaryLog, ILogProvider SecondaryLog) {
                        _primary = PrimaryLog;
                        _secondary = SecondaryLog;
                        Log.GetInstance().Secondary = SecondaryLog;
                }

                public void LogException(string Message, Exception Ex) {
                        Write(Message + Ex.ToString());
                }

                public void LogException(LogEntryType EntryType, string Message) {
                        Write(EntryType.ToString() + ": " + Message);
                }

                /// <summary>
                /// ShowExceptions also shows the error on standard error when logs are set.
                /// </summary>
                public void LogException(bool ShowExceptions, string Message, Exception Ex) {
                        LogException(Message, Ex);
                        if (ShowExceptions && (_primary != null || _secondary != null)) Console.Error.WriteLine(Message + Ex.ToString());
                }

                private void Write(string Message) {
                        if (_primary == null && _secondary == null) Console.Error.WriteLine(Message);
                        if (_primary != null) _primary.WriteEntry(Message, EventLogEntryType.Error, null);
                        if (_secondary != null) _secondary.WriteEntry(Message, EventLogEntryType.Error, null);
                }
        }
}
