/*
 * A named list of business objects that DataMapCaster recognises by its exact type.
 */
using System.Collections.Generic;

namespace Zenvono.BusinessObjects
{
	public class CycleReportList : List<IBusinessObject>
	{
	}
}
