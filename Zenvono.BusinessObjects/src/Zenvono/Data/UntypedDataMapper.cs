/*
 * Copies OLE DB reader rows into an ArrayList without knowing their shape: each row becomes an
 * array of column name/value DictionaryEntry pairs, and the constructor flag decides whether read
 * errors are logged and swallowed or rethrown.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using Zenvono.Common;
namespace Zenvono.Data
{
	public class UntypedDataMapper
	{

		private ArrayList _list = null;
		private bool _consumeErrors = false;

		public UntypedDataMapper(bool ConsumeErrors)
		{
			_consumeErrors = ConsumeErrors;
		}

		/// <summary>
		/// Stays null until Reader has been assigned once.
		/// </summary>
		public ArrayList Data
		{
			get
			{
				return _list;
			}
		}
		public OleDbDataReader Reader
		{
			set
			{				
				// Created on first use and kept, so later assignments append to earlier rows.
				if (_list == null)
					_list = new ArrayList();
                try
                {
                    while (value.Read())
                    {
                        DictionaryEntry[] aRecord = new DictionaryEntry[value.FieldCount];

                        for (int i = 0; i < value.FieldCount; i++)
                        {
                            // Null columns are stored as DBNull.Value rather than skipped.
                            aRecord[i] = new DictionaryEntry(value.GetName(i), value.GetValue(i));
                        }
                        _list.Add(aRecord);
                    }
                }
                catch (Exception err)
                {
                    if (_consumeErrors == true)
                    {
                        ErrorHandler.GetInstance().LogException("UntypedDataMapper.Reader error: ", err);
                    }
                    else
                    {
                        // Rows read before the failure remain in the list.
                        throw;
                    }

                }
			}
		}

		public void Dispose()
		{
			if (_list != null)
				_list.Clear();
		}
	}
}
