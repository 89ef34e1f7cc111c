using System;
using System.Collections.Generic;
using System.Text;
using System.Data.OleDb;
using Zenvono.Common;

namespace Zenvono.BusinessObjects
{
    /// <summary>
    /// This class defines the DataMapper for the join tables, for example CycleReportLog.
    /// </summary>
    public class JoinTableMapper : IBusinessObjectDataMapper
    {
        #region IBusinessObjectDataMapper implementation

        /// <summary>
        /// This is the dynamic business object collection returned by the DataMapper.
        /// </summary>
        public List<IBusinessObject> BusinessObjectCollection
        {
            get { return this._list; }
        }

        #endregion IBusinessObjectDataMapper implementation

        #region IDataMapper implementation

        /// <summary>
        /// Reader feeds DataMapper data from calls to the Database.
        /// Each row read is mapped into the object's collection.
        /// </summary>
        public OleDbDataReader Reader
        {
            set
            {
                try
                {
                    // Each assignment appends to the list, so rows from an earlier reader are
                    // kept.
                    while (value.Read())
                    {
                        CycleReportLogRecord oCycleReportLogRecord = new CycleReportLogRecord();
                        // Column 0 is the cycle report key and column 1 the log record key;
                        // GetString throws on DBNull.
                        oCycleReportLogRecord.CycleReportKey = value.GetString(0);
                        oCycleReportLogRecord.LogRecordKey   = value.GetString(1);
                        _list.Add(oCycleReportLogRecord);
                    }
                }
                catch (Exception Error)
                {
                    // Rows read before a failure stay in the list, so the result can be partial.
                    ErrorHandler.GetInstance().LogException("JoinTableMapper.Reader error: ", Error);
                }
            }
        }

        /// <summary>
        /// Empties the same list that Data and BusinessObjectCollection return.
        /// </summary>
        public void Dispose()
        {
            if (_list != null)
                this._list.Clear();          
        }

        /// <summary>
        /// Returns the collection of business objects read by the DataMapper.
        /// </summary>
        public object Data
        {
            get
            {
                return this._list;
            }
        }

        #endregion IDataMapper implementation

        /// <summary>
        /// Created with the mapper, so the collection is empty rather than null, even before Reader
        /// is set.
        /// </summary>
        private List<IBusinessObject> _list = new List<IBusinessObject>();
    }
}
