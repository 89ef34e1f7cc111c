/*
 * Exposes an OleDbCommand through IDbCommand by forwarding nearly every member to one wrapped
 * instance created in the constructor. A connection can be given either as an AccessConnection,
 * which is unwrapped through its internal OleDbConnection property, or as a raw OleDbConnection.
 * Only the Text command type is accepted. Readers, parameters, transactions and connections handed
 * back are the underlying OleDb objects rather than wrappers.
 */
using System;
using System.Data;

namespace System.Data.AccessClient
{
	public class AccessCommand : IDbCommand
	{
        /// <summary>
        /// Created by both constructors, so the forwarding members rely on it being non-null.
        /// </summary>
        private System.Data.OleDb.OleDbCommand _cmd = null;
		public AccessCommand()
		{
            _cmd = new System.Data.OleDb.OleDbCommand();
            _cmd.CommandType = System.Data.CommandType.Text;
		}
        public AccessCommand(AccessConnection Connection)
        {
            _cmd = new System.Data.OleDb.OleDbCommand();
            // Takes the wrapped OleDbConnection, so commands run on the same physical connection
            // that the AccessConnection opens and closes.
            _cmd.Connection = Connection.OleDbConnection;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (_cmd != null) _cmd.Dispose();
        }

        #endregion

        #region IDbCommand Members

        public void Cancel()
        {
            _cmd.Cancel();
        }

        public string CommandText
        {
            get
            {
                return _cmd.CommandText;
            }
            set
            {
                _cmd.CommandText = value;
            }
        }

        public int CommandTimeout
        {
            get
            {
                return _cmd.CommandTimeout;
            }
            set
            {
                _cmd.CommandTimeout = value;
            }
        }

        public CommandType CommandType
        {
            get
            {
                // Reports Text whatever the wrapped command holds; the setter only validates and
                // does not forward anything to the wrapped command.
                return System.Data.CommandType.Text;
            }
            set
            {
                if (value != System.Data.CommandType.Text)
                    throw new NotSupportedException("AccessCommand supports only Text command type");
            }
        }

        public IDbConnection Connection
        {
            get
            {
                // Returns the wrapped OleDbConnection, not the AccessConnection that may have been
                // assigned.
                return _cmd.Connection;
            }
            set
            {
                try
                {
                    // Matches the exact type or its immediate base type only, so a class two
                    // levels below AccessConnection is rejected. A null value fails at GetType,
                    // and the catch below rethrows it.
                    bool b = !typeof(System.Data.OleDb.OleDbConnection).Equals(value.GetType()) && !typeof(System.Data.OleDb.OleDbConnection).Equals(value.GetType().BaseType);
                    if (!b)
                        _cmd.Connection = (System.Data.OleDb.OleDbConnection)value;
                    else
                    {
                        b = !typeof(AccessConnection).Equals(value.GetType()) && !typeof(AccessConnection).Equals(value.GetType().BaseType);
                        if (!b)
                            _cmd.Connection = ((AccessConnection)value).OleDbConnection;
                        else
                            throw new NotSupportedException("AccessCommand supports only OleDbConnection and AccessConnection types");
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        public IDbDataParameter CreateParameter()
        {
            // The new OleDbParameter is not added to Parameters; callers add it themselves, in the
            // positional order OleDb uses for ? placeholders.
            return _cmd.CreateParameter();
        }

        public int ExecuteNonQuery()
        {
            return _cmd.ExecuteNonQuery(); 
        }

        public IDataReader ExecuteReader()
        {
            return _cmd.ExecuteReader();
        }

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            return _cmd.ExecuteReader(behavior);
        }

        public object ExecuteScalar()
        {
            return _cmd.ExecuteScalar();
        }

        public IDataParameterCollection Parameters
        {
            get { return _cmd.Parameters; }
        }

        public void Prepare()
        {
            _cmd.Prepare();
        }

        public IDbTransaction Transaction
        {
            get
            {
                return _cmd.Transaction;
            }
            set
            {
                // A transaction from AccessConnection.BeginTransaction is already an
                // OleDbTransaction, so the cast succeeds. Any other IDbTransaction raises
                // InvalidCastException, while null clears the transaction.
                _cmd.Transaction = (System.Data.OleDb.OleDbTransaction)value;
            }
        }

        public UpdateRowSource UpdatedRowSource
        {
            get
            {
                return _cmd.UpdatedRowSource;
            }
            set
            {
                _cmd.UpdatedRowSource = value;
            }
        }

        #endregion
    }
}
