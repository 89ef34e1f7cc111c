using System;
using Zenvono.Common.Logging;
using Zenvono.Common;
using LogEntryType = Zenvono.Common.Enums.LogEntryType;

namespace Zenvono.SerialDevices
{
    public class DSD201 : ISerialDevice
    {
        // Delimiter defined on p.15 under section 8.14 Other Commands
        public static string TxStartDelimiter = Convert.ToString((char)0x14) + Convert.ToString((char)0x11);
        public static string TxEndDelimiter = Convert.ToString((char)0x0D) + Convert.ToString((char)0x0A);
        
        #region "*** Instance Variables ***"
        public event RecordReceivedEventHandler RecordReceived;
        private Comm.ICommDevice _port = null;
        private string _buffer = string.Empty;
        Log _log = null;
        #endregion

        #region "*** Constructors ***"
        public DSD201()
        {
        }

        public void Dispose()
        {
            if(_port != null) _port.Dispose();
        }
        #endregion

        #region "*** Accessors ***"
        public Comm.ICommDevice CommPort
        {
            get
            {
                return _port;
            }
            set
            {
                if (_port != null) _port.Dispose();
                _port = value;
                // The old port is disposed before the new one is hooked, so records arrive from
                // only one port.
                _port.DataArrived += new Comm.DataArrivedEventHandler(CommDataArrived);
                _port.CommError += new Comm.CommErrorEventHandler(CommDataError);
            }
        }

        public Log Log
        {
            get
            {
                return _log;
            }
            set
            {
                _log = value;
            }
        }

        public SupportedSerialDevices Device
        {
            get
            {
                return SupportedSerialDevices.DSD201;
            }
        }
        #endregion

        #region "*** DataArrived ***"
            /// <summary>
            /// CommDataArrived and CommDataError write to _log without a null check, so Log must be
            /// set before the port delivers data.
            /// </summary>
            protected void CommDataArrived(object sender, Comm.DataArrivedEventArgs e)
        {
            try
            {
                bool partialRecordIdentified = false;   // This means we _already_ found the start precursor but are still waiting for the rest

               _log.WriteLog(LogEntryType.Comm, "DSD201 data received [" +
                    Utilities.ByteArrayToString(e.Data, true) + "]");

                // Each byte becomes one char, so string indexes in _buffer equal byte offsets.
                foreach (byte b in e.Data)
                {
                    // always concatenate new data
                    _buffer += ((char)b); 
               }

                bool badBuffer = false; 
                // The loop takes every complete record in the buffer. Any partial tail is kept for
                // the next DataArrived.
                while (_buffer.Length > 0 && !badBuffer)
                {
                    // Look for Start Delimiter '\x14\x11'
                    int startIndex = _buffer.IndexOf(DSD201.TxStartDelimiter, StringComparison.Ordinal);
                    // Bytes before the start delimiter can never belong to a record, so they are
                    // dropped.
                    if (startIndex > 0)
                    {
                        // If the character being processed is not the first one, throw away the first part
                        _buffer = _buffer.Substring(startIndex);
                        // recalc after shrinking _buffer.
                        startIndex = 0;
                    }

                    // Start delimiter processing
                    if (startIndex < 0)
                    {
                        // Do nothing.. we don't know what this is safe to eliminate.
                        badBuffer = true;
                    }
                    else
                    {
                        // Look for End Delimiter'\x0D\x0A'
                        int endIndex = _buffer.IndexOf(DSD201.TxEndDelimiter, StringComparison.Ordinal);
                        if (endIndex < 0)
                        {
                            // Do nothing - we need to wait for the End Delimiter to come in
                            badBuffer = true;
                        }
                        else
                        {
                            // We know both delimiters have been found so we will attempt to retrieve the record by taking
                            // the data from startIndex through (endIndex + TxEndDelimiter.Length)
                            string Record = _buffer.Substring(startIndex, endIndex + DSD201.TxEndDelimiter.Length);
                            if (Record != string.Empty)
                            {
                                _log.WriteLog(LogEntryType.Comm, "DSD201 record identified and received event raised. Record:" + _buffer);

                                // Send the received event so we can enqueue the record for processing
                                RecordReceived.Invoke(this,
                                new RecordReceivedEventArgs(Utilities.StringToByteArray(Record)));
                                // Now that the record has been analyzed, get rid of the contents from the buffer
                                _buffer = _buffer.Substring(Record.Length);
                            }
                            else
                            {
                                badBuffer = true;
                                partialRecordIdentified = true;
                            }
                        }
                    }
                }
                if (partialRecordIdentified) // We didn't find both start and endpoints
                    _log.WriteLog(LogEntryType.Comm, "DSD201 reports malformed record received: " +
                        Utilities.ByteArrayToString(e.Data), System.Diagnostics.EventLogEntryType.Warning);

            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, and the buffer is left as it was.
                _log.WriteLog(LogEntryType.Error, "CommDataArrived - likely malformed record [" + 
                    Utilities.ByteArrayToString(e.Data) + "]:" + ex.ToString(), 
                    System.Diagnostics.EventLogEntryType.Error,
                    Utilities.StringToByteArray(e.ToString()));
            }
        }

        private void CommDataError(object sender, Comm.CommErrorEventArgs e)
        {
            _log.WriteLog(LogEntryType.Error, "CommDataError: " +
                e.Message, System.Diagnostics.EventLogEntryType.Error, 
                Utilities.StringToByteArray(e.ToString()));
        }
        #endregion
    }
}
