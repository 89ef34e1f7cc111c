/*
 * Asynchronously selects the cycle reports of one machine and station, joined to their log
 * records. The argument is a string holding the machine number followed by one station letter.
 */
using System;

using Zenvono.Common;
using Zenvono.BusinessObjects;
using Zenvono.Data;

namespace Zenvono.Data.Queries
{
	public class SelectCycleReportsByMachineStation : AsynchronousExecute, ISelectQuery
	{
		public void Select(object MachineIDStationString)
		{
			string Station = string.Empty;
			int MachineID = 0;

			// Only a trailing upper-case B selects station B, and any other last character,
			// including b, selects A. Example: 12B gives machine 12 and station B, while 12A gives
			// 12 and A.
			if (((string)MachineIDStationString).EndsWith("B") == true)
				Station = "B";
			else
				Station = "A";

			// The last character is always dropped, so a one-character argument leaves an empty
			// string and Convert.ToInt32 throws.
			string sNewMachineID = ((string)MachineIDStationString).Substring(0, ((string)MachineIDStationString).Length - 1);

			MachineID = Convert.ToInt32(sNewMachineID);

			string sSQLStatement = " select CR.*, LR.* ";
			sSQLStatement = sSQLStatement + " from ";
			sSQLStatement = sSQLStatement + "	CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR ";
			sSQLStatement = sSQLStatement + " where ";
			sSQLStatement = sSQLStatement + " CR.MachineID = " + MachineID.ToString();
			sSQLStatement = sSQLStatement + " and    CR.Station   = " + Constants.DoubleQuote + Station + Constants.DoubleQuote;
			sSQLStatement = sSQLStatement + " and    CR.[Key] = CRLR.CycleReportKey ";
			sSQLStatement = sSQLStatement + " and    CRLR.LogRecordKey = LR.[Key] ";
			sSQLStatement = sSQLStatement + " order by CR.[Key]";

			Select(sSQLStatement, new CycleReportDataMapper());
		}
	}
}
