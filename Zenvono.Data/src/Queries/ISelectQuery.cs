/*
 * Contract for a select query taking an untyped parameter object and exposing an operation ID.
 */
using Zenvono.Common;
using Zenvono.BusinessObjects;

namespace Zenvono.Data.Queries
{
	public interface ISelectQuery
	{
		void Select(object Parameters);
		long DataOperationID { get;}
	}
}
