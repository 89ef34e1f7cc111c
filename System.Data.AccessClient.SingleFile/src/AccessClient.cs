/*
 * Wraps the OLE DB classes so that an Access database file can be used through the generic
 * IDbConnection and IDbCommand interfaces. AccessConnection stores a resolved file path and builds
 * its own connection string from that path. When Open is called, it creates its inner
 * OleDbConnection or points it at the current path. AccessCommand forwards most members to an
 * inner OleDbCommand. It takes its connection either from a bare OleDbConnection or by unwrapping
 * an AccessConnection. The path is set through the constructor, DatabaseFilePath or
 * ChangeDatabase, and is read each time the connection string is built.
 */
using System;
using System.Data;
using System.IO;
using System.Data.OleDb;

namespace System.Data.AccessClient
{
    /// <summary>
    /// Holds one OleDbCommand for its whole life, and CommandType is the only member that does not
    /// forward to it.
    /// </summary>
    public class AccessCommand : IDbCommand
    {
        private OleDbCommand _cmd = null;
        public AccessCommand() { _cmd = new OleDbCommand(); }

        /// <summary>
        /// Binds the command to the wrapper's current inner OleDbConnection and does not keep a
        /// reference to the wrapper itself.
        /// </summary>
        public AccessCommand(AccessConnection Connection)
        {
            _cmd = new OleDbCommand();
            _cmd.Connection = Connection.Connection;
        }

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
                // This always reports Text. The setter throws for any other type.
                return CommandType.Text;
            }
            set
            {
                if (value != CommandType.Text)
                    throw new NotSupportedException("AccessCommand supports only Text command type");
            }
        }

        public IDbConnection Connection
        {
            // Returns the inner OleDbConnection, so a command given an AccessConnection reports
            // the unwrapped object rather than the wrapper.
            get
            {
                return _cmd.Connection;
            }
            set
            {
                try
                {
                    // Compares exact runtime types, so a class derived from either accepted type
                    // falls through to the NotSupportedException branch.
                    if (typeof(OleDbConnection).Equals(value.GetType()))
                        _cmd.Connection = (OleDbConnection)value;
                    else if (typeof(AccessConnection).Equals(value.GetType()))
                        _cmd.Connection = ((AccessConnection)value).Connection;
                    else
                        throw new NotSupportedException("AccessCommand supports only OleDbConnection and AccessConnection types");
                }
                catch (Exception ex) { throw ex; }
            }
        }

        public IDbDataParameter CreateParameter()
        {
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
            get
            {
                return _cmd.Parameters;
            }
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
                // The cast accepts transactions from AccessConnection.BeginTransaction, because
                // that method hands back the inner OleDbConnection's own transaction. Any other
                // IDbTransaction type fails the cast.
                _cmd.Transaction = (OleDbTransaction)value;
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

        #region IDisposable Members

        public void Dispose()
        {
            if (_cmd != null)
                _cmd.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// Builds its connection string only from the stored file path, and the string cannot be set
    /// from outside.
    /// </summary>
    public class AccessConnection : IDbConnection
    {
        private string _dbPath = string.Empty;
        private OleDbConnection _cnn = null;

        public AccessConnection() { _cnn = new OleDbConnection(); }

        public AccessConnection(string DatabaseFilePath)
        {
            // The path must be validated and stored first, because the ConnectionString read on
            // the next line is built from DatabaseFilePath.
            this.DatabaseFilePath = DatabaseFilePath;
            _cnn = new OleDbConnection(this.ConnectionString);
        }

        #region IDbConnection Members

        public string DatabaseFilePath
        {
            get
            {
                // Held already resolved; empty until a path is set.
                return _dbPath;
            }
            set
            {
                try
                {
                    // Relative paths resolve against the process's current directory. The
                    // existence check runs before anything is stored, so a missing file leaves the
                    // old path and connection untouched.
                    string fullPath = Path.GetFullPath(value);
                    if (!File.Exists(fullPath))
                        throw new FileNotFoundException("Database file not found", value);

                    // Only a change to a different file disposes the current connection; the next
                    // Open points the same object at the new file. Setting the same resolved path
                    // again leaves an open connection as it is.
                    if (!_dbPath.Equals(fullPath) && _cnn != null)
                        this.DisposeConnection();

                    _dbPath = fullPath;
                }
                catch (Exception ex) { throw ex; }
            }
        }

        public bool IsOpen()
        {
            try
            {
                // Counts only the Open state as open, and checks _cnn for null before reading
                // State.
                return _cnn != null && _cnn.State == ConnectionState.Open;
            }
            catch (Exception ex) { throw ex; }
        }

        private void OpenConnection()
        {
            try
            {
                // Compares the live string with a freshly built one, so a path change made since
                // the last Open is applied before opening. An unchanged string is not reassigned.
                if (_cnn == null)
                    _cnn = new OleDbConnection(this.ConnectionString);
                else if (_cnn.ConnectionString != this.ConnectionString)
                    _cnn.ConnectionString = this.ConnectionString;
                // Skips opening when the connection is already open, so repeated Open calls do
                // nothing.
                if (_cnn.State != ConnectionState.Open)
                    _cnn.Open();
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Closes the connection when it is not already Closed, then disposes it. _cnn keeps its
        /// reference afterwards, so OpenConnection reuses this object instead of creating a new
        /// one.
        /// </summary>
        private void DisposeConnection()
        {
            if (_cnn.State != ConnectionState.Closed)
                _cnn.Close();
            _cnn.Dispose();
        }

        internal OleDbConnection Connection
        {
            get
            {
                return _cnn;
            }
        }

        public IDbTransaction BeginTransaction()
        {
            try
            {
                return _cnn.BeginTransaction();
            }
            catch (Exception ex) { throw ex; }
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            try
            {
                return _cnn.BeginTransaction(il);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Treats the name as a file path, with the same existence check and reconnect rule as
        /// DatabaseFilePath.
        /// </summary>
        public void ChangeDatabase(string databaseName)
        {
            this.DatabaseFilePath = databaseName;
        }

        public int ConnectionTimeout
        {
            get
            {
                try
                {
                    return _cnn.ConnectionTimeout;
                }
                catch (Exception ex) { throw ex; }
            }
        }

        /// <summary>
        /// Returns a plain OleDbCommand from the inner connection rather than an AccessCommand, so
        /// AccessCommand's Text-only rule does not apply to it.
        /// </summary>
        public IDbCommand CreateCommand()
        {
            try
            {
                return _cnn.CreateCommand();
            }
            catch (Exception ex) { throw ex; }
        }

        public string Database
        {
            get
            {
                try
                {
                    return _cnn.Database;
                }
                catch (Exception ex) { throw ex; }
            }
        }

        public string ConnectionString
        {
            get
            {
                // Rebuilt on every read from the resolved path, with a fixed provider and a fixed
                // admin user. Changing DatabaseFilePath therefore changes this string immediately,
                // before any Open.
                return string.Format("Provider={1};Data Source={0};User Id=admin;Password=;", this.DatabaseFilePath, "Microsoft.Jet.OLEDB.4.0");
            }
            set
            {
                throw new NotSupportedException("AccessConnection does not allow direct set of the ConnectionString");
            }
        }

        /// <summary>
        /// Closes the connection but keeps the inner object, so Open can reopen it with whatever
        /// path is current at that time.
        /// </summary>
        public void Close()
        {
            _cnn.Close();
        }

        public void Open()
        {
            this.OpenConnection();
        }

        public ConnectionState State
        {
            get
            {
                try
                {
                    return _cnn.State;
                }
                catch (Exception ex) { throw ex; }
            }
        }	
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes and disposes the inner connection, while the object keeps its reference to it.
        /// </summary>
        public void Dispose()
        {
            this.DisposeConnection();
        }

        #endregion
    }
}
