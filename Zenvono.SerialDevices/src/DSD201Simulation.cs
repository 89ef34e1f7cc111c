/*
 * Replays DSD201 records from a binary file as if they came from a serial port. A System.Timers
 * timer, or a direct call to Timer_Elapsed, reads up to DSD201RecordLength bytes per tick and
 * passes them through OnDataReceived into the inherited parser. Each record the parser completes
 * raises the base event, which this class forwards through its own RecordReceived. A file must be
 * opened through SimulationFilePath before ticks do anything, and Log must be set before bytes
 * flow, because both this class and the parser write to it. The constructor creates and shows a
 * control dialog.
 */
using System;
using System.Timers;
using System.IO;
using Zenvono.Common;
using LogEntryType = Zenvono.Common.Enums.LogEntryType;

namespace Zenvono.SerialDevices
{
    /// <summary>
    /// Because ISerialDevice is listed again, the interface maps to this class's new RecordReceived
    /// and Dispose. Subscribers and disposers that reach the object through the interface therefore
    /// get these members, not the base ones.
    /// </summary>
    public class DSD201Simulation : DSD201, ISerialDevice
    {
        #region "*** Constants ***"
        /// <summary>
        /// Each tick reads this many bytes, so a file of 80 bytes gives reads of 35, 35 and then
        /// 10.
        /// </summary>
        public const int DSD201RecordLength = 35; //Frame structure + RecordDelimiters = 35 bytes
        #endregion

        #region "*** Instance Variables ***"
        private Timer _timer;
        private string _path;
        private BinaryReader _file;
        private int _interval;
        private dlgDSD_201Simulation _dlg;
        private bool _rollFile;
        public new event RecordReceivedEventHandler RecordReceived;
        #endregion

        #region "*** Constructors ***"
        public DSD201Simulation() : base()
        {
            _timer = null;
            _path = string.Empty;
            _file = null;
            _interval = 5000;
            _dlg = null;
            _rollFile = false;

            // The base parser raises only the base event, and this handler relays it outward.
            base.RecordReceived += new RecordReceivedEventHandler(DSD201Simulation_RecordReceived);

            // The dialog takes this instance and subscribes to its RecordReceived to drive its
            // reading light.
            _dlg = new dlgDSD_201Simulation(this);
            _dlg.Show();
        }

        public new void Dispose()
        {
            if (_timer != null)
            {
                // Disabling first stops new ticks before the reader below is closed; base.Dispose
                // runs last and disposes the port.
                _timer.Enabled = false;
                _timer.Dispose();
            }
            if (_dlg != null)
                _dlg.Dispose();
            if (_file != null)
                _file.Close();
            base.Dispose();
        }
        #endregion

        #region "*** Data Receiving Methods ***"
        private void OnDataReceived(byte[] Data)
        {
            Log.WriteLog(LogEntryType.Comm, "Simulated DSD201 data received [" +
                Utilities.ByteArrayToString(Data, true) + "]");
            // Passes this as the sender, and the bytes join the same buffer that live port data
            // would use.
            base.CommDataArrived(this, new Zenvono.Comm.DataArrivedEventArgs(Data));
        }
        #endregion

        // Records raised by the base class are forwarded through this class's own event.
        private void DSD201Simulation_RecordReceived(object sender, RecordReceivedEventArgs e)
        {
            RecordReceived.Invoke(this, e);
        }


        #region "*** Accessors ***"
        public string SimulationFilePath
        {
            get
            {
                return _path;
            }
            set
            {
                // Setting the current path again does nothing, so the open reader keeps its
                // position.
                if (!_path.Equals(value))
                {
                    // The path is stored before the existence check, so a missing path set twice
                    // throws only the first time.
                    _path = value;
                    if (File.Exists(_path))
                    {
                        if (_file != null)
                        {
                            _file.Close();
                        }
                        // Replacing the reader restarts playback at the file's first byte.
                        _file = new BinaryReader(
                            File.Open(_path, FileMode.Open, FileAccess.Read));
                    }
                    else
                        throw new ArgumentException("Simulation File " +
                            _path + " not found!");
                }
            }
        }

        public int RecordReadInterval
        {
            get
            {
                // Before StartTimer creates the timer, the stored value is reported; after that,
                // the timer's own interval is reported.
                if (_timer == null)
                    return _interval;
                else
                    return (int)_timer.Interval;
            }
            set
            {
                _interval = value;
                if (_timer != null) _timer.Interval = value;
            }
        }

        #endregion

        #region "*** Event Handlers ***"
        /// <summary>
        /// Starts the timer for the DSD201 Simulator
        /// </summary>
        public void StartTimer(bool RollFile)
        {
            if (_timer == null)
            {
                // The timer is created once and reused, so a later StartTimer only re-enables it
                // at its current interval.
                _timer = new Timer(_interval);
                _timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
            }
            _timer.Enabled = true;
            _rollFile = RollFile;
        }


        /// <summary>
        /// Stops the timer for the DSD201 Simulator
        /// </summary>
        public void StopTimer()
        {
            // Relies on StartTimer having created the timer.
            _timer.Enabled = false;
        }

        /// <summary>
        /// Timer tick handler which reads DSD201RecordLength from your file and sends them to OnDataReceieved.  
        /// </summary>
        internal void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_file != null)
            {
                // With a 70-byte file, ticks read bytes 0–34 and 35–69. Position 70 then equals
                // the length, so the next tick sends nothing: it rewinds to 0 when rolling is on
                // and otherwise does nothing.
                int fileSize = (int)_file.BaseStream.Length;
                // Don't try to read (this will throw an EOF exception)
                if (_file.BaseStream.Position < fileSize)
                    OnDataReceived(_file.ReadBytes(DSD201RecordLength));
                else
                {
                    // If we are attempting to read past the end and RollFile is true, we reset the Position
                    if (_rollFile)
                        _file.BaseStream.Position = 0;
                }
            }
        }
        #endregion
    }
}
