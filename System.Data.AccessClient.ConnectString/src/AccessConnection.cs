/*
 * Wraps a single OleDbConnection behind IDbConnection, passing most members straight through while
 * adding state-aware Open, Close and Dispose. The wrapped connection is shared with AccessCommand
 * through the internal OleDbConnection property, so commands built on this wrapper run on the
 * connection it manages. Objects it creates, such as transactions and commands, are the OleDb
 * types rather than Access wrappers.
 */
using System;
using System.Data;

namespace System.Data.AccessClient
{
	public class AccessConnection : IDbConnection
	{
		public AccessConnection()
		{
            _cnn = new System.Data.OleDb.OleDbConnection();
        }
        public AccessConnection(string ConnectString)
        {
            _cnn = new System.Data.OleDb.OleDbConnection(ConnectString);
        }
        #region IDisposable Members


        /// <summary>
        /// Set by both constructors and shared with AccessCommand through the OleDbConnection
        /// property.
        /// </summary>
        private System.Data.OleDb.OleDbConnection _cnn = null;

        public void Dispose()
        {
            // Closes first when the state is anything other than Closed, then releases the wrapped
            // connection.
            if (_cnn.State != System.Data.ConnectionState.Closed)
                _cnn.Close();
            _cnn.Dispose();
        }
        internal System.Data.OleDb.OleDbConnection OleDbConnection
        {
            get
            {
                return _cnn;
            }
        }

        #endregion
        #region IDbConnection Members

        public IDbTransaction BeginTransaction()
        {
            try
            {
                // Returns an OleDbTransaction, which AccessCommand.Transaction accepts because it
                // casts to that type.
                return _cnn.BeginTransaction();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public IDbTransaction BeginTransaction(System.Data.IsolationLevel il)
        {
            try
            {
                return _cnn.BeginTransaction(il);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void ChangeDatabase(string databaseName)
        {
            throw (new NotSupportedException("AccessConnection does not support ChangeDatabase"));
        }

        public int ConnectionTimeout
        {
            get 
            { 
                try
                {
                    return _cnn.ConnectionTimeout; 
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        public System.Data.IDbCommand CreateCommand()
        {
            try
            {
                // Produces a plain OleDbCommand bound to the wrapped connection, not an
                // AccessCommand.
                return _cnn.CreateCommand();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string Database
        {
            get 
            { 
                try
                {
                    return _cnn.Database;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        public string ConnectionString
        {
            get
            {
                return _cnn.ConnectionString;
            }
            set
            {
                _cnn.ConnectionString = value;
            }
        }

        public void Close()
        {
            // Locks on the wrapped connection object so that concurrent Close calls on this
            // wrapper do not interleave their state check and close.
            lock (_cnn)
            {
                switch (_cnn.State)
                {
                    // Only Open and Broken are closed; Closed and transient states such as
                    // Connecting or Executing are left untouched.
                    case ConnectionState.Open:
                    case ConnectionState.Broken:
                        _cnn.Close();
                        break;
                }
            }
        }

        public virtual void Open()
        {
            try
            {
                if (null == _cnn) _cnn = new System.Data.OleDb.OleDbConnection(ConnectionString);
                // A Broken connection is closed before reopening and a Closed one is simply
                // opened. An Open or transient connection is left as it is, so calling Open twice
                // does not throw.
                switch (_cnn.State)
                {
                    case ConnectionState.Broken:
                        _cnn.Close();
                        _cnn.Open();
                        break;
                    case ConnectionState.Closed:
                        _cnn.Open();
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public ConnectionState State
        {
            get
            {
                try
                {
                    return _cnn.State;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        #endregion
    }
}
