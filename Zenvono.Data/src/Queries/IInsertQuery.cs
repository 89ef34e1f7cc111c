/*
 * Contract for a query that runs an insert and exposes its operation ID.
 */
using System.Data.AccessClient;
using System.Data.SqlClient;
using Zenvono.Common;

namespace Zenvono.Data.Queries
{
	public interface IInsertQuery
	{
		void Insert();
		long DataOperationID { get;}
	}
}
