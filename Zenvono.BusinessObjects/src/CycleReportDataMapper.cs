/*
 * Turns rows from an OleDb reader into CycleReport objects. Each row carries report columns plus
 * the columns of one device record, and the Reader setter builds a fresh report and record from
 * every row. Consecutive rows whose report Key matches are folded into one report through
 * AddRecord, so rows of one cycle must arrive next to each other. Results gather in one list that
 * BusinessObjectCollection and Data both expose and that Dispose clears. Any exception is logged
 * and swallowed, and the reports completed before it stay in the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

using Zenvono.Common;
using Zenvono.Common.Enums;

namespace Zenvono.BusinessObjects
{
	public class CycleReportDataMapper : IDataMapper
	{
		/// <summary>
		/// Null until Reader is first assigned; later assignments append to the same list.
		/// </summary>
		private List<IBusinessObject> _list = null;
		
		public List<IBusinessObject> BusinessObjectCollection
		{
			get { return _list; }
		}

		public OleDbDataReader Reader  
		{
			set 
			{
				if (_list == null) _list = new List<IBusinessObject>();
				CycleReport current = null;
				
				try
				{
                    while (value.Read())
					{
						// A new report is built for every row, but it only supplies the key. Once
						// the row joins an existing report, only the row's record is kept.
						CycleReport report = new CycleReport();

						IDeviceRecord cycleRecord = null;
						// The RecordType column text must name a DeviceRecordTypes member.
						// Otherwise Enum.Parse throws and the catch ends the read.
						DeviceRecordTypes type = (DeviceRecordTypes)Enum.Parse(typeof(DeviceRecordTypes), (string)value["RecordType"]);
						switch (type)
						{
							case DeviceRecordTypes.CycleStart:
							case DeviceRecordTypes.CycleEnd:
							case DeviceRecordTypes.LogRecord:
								cycleRecord = new DSD201EventRecord();
								break;
							case DeviceRecordTypes.CycleCount:
							case DeviceRecordTypes.OperatorID:
							case DeviceRecordTypes.PatientID:
							case DeviceRecordTypes.PhysicianID:
							case DeviceRecordTypes.ScopeID:
							case DeviceRecordTypes.SSGRatio:
							// Unlisted types also land here, so every type other than start, end
							// and log gets a timestamped header record.
							default:
								cycleRecord = new TimestampedHeaderRecord();
								break;
						}
						
						for (int i = 0; i < value.FieldCount; i++)
						{
                            // Null columns are skipped, leaving defaults such as zero IDs or empty
                            // strings.
                            if (!value.IsDBNull(i))
                            {
                                // Column names are matched in lower case. The two cr-prefixed
                                // columns fill both the report and the record.
                                switch (value.GetName(i).ToLower())
                                {
                                    //  CYCLEREPORT
                                    case "cr.machineid":    //CycleReport.MachineID
                                        report.MachineID = value.GetInt32(i);
										//			    	Note: DeviceRecord.MachineID and CycleReport.MachineID are the same column
										((DeviceRecord)cycleRecord).MachineID = report.MachineID;
                                        break;
                                    case "cr.station":      //CycleReport.Station
                                        report.Station = value.GetString(i);
										//			   		Note: DeviceRecord.Station and CycleReport.Station are the same column
										((DeviceRecord)cycleRecord).Station = report.Station;
                        	            break;
                                    case "starttimestamp":
                                        report.StartTimestamp = value.GetDateTime(i);
                                        break;
                                    case "endtimestamp":
                                        report.EndTimestamp = value.GetDateTime(i);
                                        break;
                                    case "cyclecount":
                                        report.CycleCount = value.GetInt16(i);
                                        break;
                                    case "disinfectantcyclecount":
                                        report.DisinfectantCycleCount = value.GetInt16(i);
                                        break;
                                    case "operatorid":
                                        report.OperatorID = value.GetInt32(i);
                                        break;
                                    case "patientid":
                                        report.PatientID = value.GetInt32(i);
                                        break;
                                    case "physicianid":
                                        report.PhysicianID = value.GetInt32(i);
                                        break;
                                    case "scopeid":
                                        report.ScopeID = value.GetInt32(i);
                                        break;
                                    case "ssgratio":
                                        report.SSGRatio = value.GetString(i);
                                        break;

                                    // CYCLERECORD
                                    case "recordtype":
                                        ((DeviceRecord)cycleRecord).RecordType = type;
                                        break;
                                    case "isalarm":
                                        ((DeviceRecord)cycleRecord).IsAlarm = value.GetBoolean(i);
                                        break;
                                    case "lognumber":
                                        ((DeviceRecord)cycleRecord).LogNumber = value.GetInt32(i);
                                        break;
                                    case "text":
                                        ((DeviceRecord)cycleRecord).Text = value.GetString(i);
                                        break;
                                    // The program and data casts depend on the record class chosen
                                    // above. A program value on a header row, or a data value on
                                    // an event row, throws and stops the read.
                                    case "program":
                                        ((DSD201EventRecord)cycleRecord).Program = value.GetInt16(i);
                                        break;
                                    case "data":
                                        ((TimestampedHeaderRecord)cycleRecord).Data = value.GetString(i);
                                        break;
                                    case "timestamp":
                                        ((ITimestampedDeviceRecord)cycleRecord).Timestamp = value.GetDateTime(i);
                                        break;
                                }
                            }
						}

						// The first row opens the current report.
						if (current == null)
							current = report;
						
                        // Key is recomputed on each comparison. AddRecord can change the current
                        // report's start or end timestamp from start and end records, which
                        // changes the Key that later rows are compared with.
                        if (report.Key.Equals(current.Key))
                            current.AddRecord((DeviceRecord)cycleRecord);
						else
						{
							// A different key closes the current report and starts a new one from
							// this row.
							_list.Add(current);
							current = report;
							current.AddRecord((DeviceRecord)cycleRecord);
						}
					}
					
					// The last open report is added here, because the loop adds a report only when
					// a later row replaces it. If the read throws, this step is skipped and that
					// report is not added.
					if (current != null && !_list.Contains(current))
						_list.Add(current);
				}
				catch (Exception e)
				{
                    ErrorHandler.GetInstance().LogException("CycleReportDataMapper.Reader error: ", e);

				}
			}
		}

        /// <summary>
        /// Empties the shared list without setting it to null, so Data afterwards returns an empty
        /// list.
        /// </summary>
        public void Dispose()
        {
            if (_list != null)
            _list.Clear();
        }
        public object Data
        {
            get { return _list; }
        }
    }
}
