/*
 * Returns a mapper's Data as a list of business objects when its runtime type is exactly one of
 * three list types, and null for any other type.
 */
using System;
using System.Collections.Generic;

namespace Zenvono.BusinessObjects
{
    public class DataMapCaster
    {
        public static List<IBusinessObject> Cast(IDataMapper Data)
        {
            object result = Data.Data;
            List<IBusinessObject> list = null;

            // GetType on a null Data throws; CycleReportDataMapper returns null until its Reader
            // is set.
            Type type = result.GetType();
            if (type.Equals(typeof(List<IBusinessObject>)))
                list = (List<IBusinessObject>)result;
            else if (type.Equals(typeof(DeviceRecordList)))
                list = (DeviceRecordList)result;
            else if (type.Equals(typeof(CycleReportList)))
                list = (CycleReportList)result;

            return list;
        }
    }
}
