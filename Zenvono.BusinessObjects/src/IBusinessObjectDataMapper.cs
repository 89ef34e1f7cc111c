/*
 * Defines mapper contracts: assigning an OLE DB reader feeds a disposable mapper, which exposes
 * the results as Data or as a business-object list.
 */
using System;
using System.Collections.Generic;
using System.Data; // This is for the Data Reader

namespace Zenvono.BusinessObjects
{
    public interface IDataMapper : IDisposable
    {
        object Data { get; }
        System.Data.OleDb.OleDbDataReader Reader { set; }
    }

    public interface IBusinessObjectDataMapper : IDataMapper
    {
        List<IBusinessObject> BusinessObjectCollection { get; }

   }
}
