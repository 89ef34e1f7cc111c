/*
 * Links one cycle report to one log record by holding their two string keys. Equality compares
 * both keys and holds only between exact CycleReportLogRecord instances. Key throws on every read,
 * so this type cannot be used where a business object's Key is read.
 */
using System;

namespace Zenvono.BusinessObjects
{
    public class CycleReportLogRecord : IBusinessObject
    {
        private string _cycleKey = string.Empty;
        private string _logKey = string.Empty;

        public CycleReportLogRecord(string CycleReportKey, string LogRecordKey)
        {
            _cycleKey = CycleReportKey;
            _logKey = LogRecordKey;
        }
        /// <summary>
        /// Leaves both keys empty until the setters run.
        /// </summary>
        public CycleReportLogRecord()
        {
        }

        public string CycleReportKey
        {
            get { return _cycleKey; }
            set { _cycleKey = value; }
        }
        public string LogRecordKey
        {
            get { return _logKey; }
            set { _logKey = value; }
        }

        #region IBusinessObject Members

        public string Key
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        public bool Equals(IBusinessObject BusinessObject)
        {
            bool b = false;

            if (BusinessObject.GetType().Equals(typeof(CycleReportLogRecord)))
                b = ( (this._cycleKey == ((CycleReportLogRecord)BusinessObject).CycleReportKey) && (this._logKey == ((CycleReportLogRecord)BusinessObject).LogRecordKey) );

            return b;
        }

        #endregion

        /// <summary>
        /// Ends with CRLF so several entries can be joined line by line.
        /// </summary>
        public override string ToString()
        {
            return String.Format("CycleReportKey={0} LogRecordKey={1}\r\n", this._cycleKey, this._logKey);
        }
    }
}
