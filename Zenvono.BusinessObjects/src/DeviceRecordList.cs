using System.Collections.Generic;

namespace Zenvono.BusinessObjects
{
	public class DeviceRecordList : List<IBusinessObject>
	{
	}
}
