/*
 * Turns the rows of an OLE DB reader into device record objects. Assigning the Reader property
 * reads every remaining row and picks a record class from its RecordType column. It then copies
 * the known columns onto that record and appends it to one list, which both
 * BusinessObjectCollection and Data return. Dispose empties that list.
 */
using System.Data;
using System.Collections.Generic;
using System.Data.OleDb;
using Zenvono.Data;
using Zenvono.Common;

namespace Zenvono.BusinessObjects
{
	public class LogRecordDataMapper : IDataMapper, System.IDisposable
	{
		#region Fields
		/// <summary>
		/// Grows with each assignment of Reader, since rows are appended and never replaced; only
		/// Dispose empties it.
		/// </summary>
		private List<IBusinessObject> _list = new DeviceRecordList();
		#endregion

		#region Constructors
		public LogRecordDataMapper()
		{			
		}
		#endregion

		#region Public Methods & Properties
		public List<IBusinessObject> BusinessObjectCollection
		{
			get
			{
				return _list;
			}
		}	        

        /// <summary>
        /// Write-only: the assignment does all the reading, advancing the given reader to its end
        /// without closing it.
        /// </summary>
        public OleDbDataReader Reader
		{
			set
			{
                // Holds the lowercased name of the column being copied, so the error message can
                // name the field that failed to convert.
                string currentField = string.Empty;
                try
                {
                    while (value.Read())
                    {
                        IDeviceRecord deviceRecord = null;

                        // Enum.Parse here is case-sensitive and needs an exact member name; an
                        // unknown name throws, as does the string cast on a null column, and
                        // either ends reading through the catch below.
                        DeviceRecordTypes recordType = (DeviceRecordTypes)System.Enum.Parse
                            (typeof(DeviceRecordTypes), (string)value["RecordType"]);
                        // For example, RecordType "CycleEnd" yields a DSD201EventRecord, while any
                        // type outside the three listed yields a TimestampedHeaderRecord.
                        switch (recordType)
                        {
                            case DeviceRecordTypes.CycleStart:
                            case DeviceRecordTypes.CycleEnd:
                            case DeviceRecordTypes.LogRecord:
                                deviceRecord = new DSD201EventRecord();
                                break;
                            default:
                                deviceRecord = new TimestampedHeaderRecord();
                                break;
                        }

                        for (int i = 0; i < value.FieldCount; i++)
                        {
                            // Null columns are skipped, so the matching property keeps whatever
                            // value the new record starts with.
                            if (!value.IsDBNull(i))
                            {
                                // Lowercasing makes the column match independent of the case the
                                // query uses.
                                currentField = value.GetName(i).ToLower();
                                switch (currentField)
                                {
                                    case "machineid":
                                        ((DeviceRecord)deviceRecord).MachineID = value.GetInt32(i);
                                        break;
                                    case "station":
                                        ((DeviceRecord)deviceRecord).Station = value.GetString(i);
                                        break;
                                    case "recordtype":
                                        ((DeviceRecord)deviceRecord).RecordType = recordType;
                                        break;
                                    case "isalarm":
                                        ((DeviceRecord)deviceRecord).IsAlarm = value.GetBoolean(i);
                                        break;
                                    case "lognumber":
                                        ((DeviceRecord)deviceRecord).LogNumber = value.GetInt32(i);
                                        break;
                                    case "text":
                                        ((DeviceRecord)deviceRecord).Text = value.GetString(i);
                                        break;
                                    // Program and Data are set through the concrete class chosen
                                    // above; a non-null column that doesn't belong to that class
                                    // makes the cast throw, which stops the loop.
                                    case "program":
                                        ((DSD201EventRecord)deviceRecord).Program = value.GetInt16(i);
                                        break;
                                    case "data":
                                        ((TimestampedHeaderRecord)deviceRecord).Data = value.GetString(i);
                                        break;
                                    case "timestamp":
                                        ((ITimestampedDeviceRecord)deviceRecord).Timestamp = value.GetDateTime(i);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }

                        // A row is added only after all its columns are copied, so a row that
                        // fails midway never reaches the list while earlier rows stay.
                        _list.Add((DeviceRecord)deviceRecord);
                    }
                }
                catch (System.Exception e)
                {
                    string errorMessage = "LogRecordDataMapper.Reader error. ";
                    if (!currentField.Equals(string.Empty))
                        errorMessage = errorMessage + " Casting field [" + currentField + "] ";
                    errorMessage += " Ex: ";
                    // The exception is logged and swallowed, so the caller sees only a list that
                    // may hold fewer rows than the reader had.
                    ErrorHandler.GetInstance().LogException(errorMessage, e);
				}
			}
		}

		/// <summary>
		/// Clears the list rather than dropping it, so the same mapper can be filled again.
		/// </summary>
		public void Dispose()
		{
			if (_list != null)
				_list.Clear();
		}

        /// <summary>
        /// Returns the same list as BusinessObjectCollection, typed as object.
        /// </summary>
        public object Data
        {
            get { return _list; }
        }
		#endregion		
	}
}
