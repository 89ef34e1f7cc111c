/*
 * Holds the cycle report join as constants: baseSQL, then a where filter, then joinSQL, which
 * starts with and.
 */
namespace Zenvono.Data.Queries
{
	internal struct sqlHelper
	{
		internal const string baseSQL = @" select CR.*, LR.*  from   CycleReports CR, CycleReportLogRecords CRLR, LogRecords LR";
		internal const string joinSQL = @" and    CR.[Key] = CRLR.CycleReportKey and    CRLR.LogRecordKey = LR.[Key] order by CR.[Key]";
	}
}
