/*
 * Contract for a query that runs an update and exposes its operation ID.
 */
using System.Data.AccessClient;
using System.Data.SqlClient;
using Zenvono.Common;

namespace Zenvono.Data.Queries
{
	public interface IUpdateQuery
	{
		void Update();
		long DataOperationID { get;}
	}
}
