/*
 * Synchronously reads the link rows of one cycle report key through a JoinTableMapper and returns
 * the mapped objects, or returns null after logging any failure.
 */
using System;
using System.Collections.Generic;

using Zenvono.Common;
using Zenvono.Common.Logging;
using Zenvono.Common.Enums;
using Zenvono.BusinessObjects;
using Zenvono.Data;

namespace Zenvono.Data.Queries
{
	public class SelectCycleReportLogRecords : SynchronousExecute
	{
		public List<IBusinessObject> Select(string CycleReportKey)
		{
			string sSQLStatement = string.Empty;
			List<IBusinessObject> retvalue = null;

			sSQLStatement = sSQLStatement + " select * from CycleReportLogRecords ";
			sSQLStatement = sSQLStatement + " where  CycleReportKey=";
			sSQLStatement = sSQLStatement + QuoteText(CycleReportKey);

			try
			{
				JoinTableMapper mapper = new JoinTableMapper();
				// The cast picks the IDataMapper overload, which returns a business object list.
				// The base class casts the mapper again to IBusinessObjectDataMapper, so a mapper
				// lacking that interface fails here and this method returns null.
				retvalue = Select(sSQLStatement, (IDataMapper)mapper);
			}
			catch (Exception e)
			{
				ErrorHandler.GetInstance().LogException("SelectCycleReportLogRecords", e);
				retvalue = null;
			}
			return retvalue;
		}

		private static string QuoteText(object value)
		{
			string quote = Constants.DoubleQuote.ToString();
			return quote + Convert.ToString(value).Replace(quote, quote + quote) + quote;
		}
	}
}
