using System.IO;

namespace System.Data.AccessClient
{
    /// <summary>
    /// Wraps one OleDbConnection to a local database file. The connection string is always built
    /// from the validated file path and can never be set directly.
    /// </summary>
    public class AccessConnection : IDbConnection, IDisposable
    {
        private string _dbPath = string.Empty;
        private OleDb.OleDbConnection _cnn = null;

        /// <summary>
        /// Create an empty AccessConnection instance.
        /// </summary>
        public AccessConnection()
        {
            _cnn = new OleDb.OleDbConnection();
        }

        /// <summary>
        /// Create an AccessConnection instance and initialize its path
        /// </summary>
        /// <param name="DatabaseFilePath">Path of the Access database to which to connect</param>
        public AccessConnection(string DatabaseFilePath)
        {
            // This setter runs while _cnn is still null, so nothing is disposed yet. A missing
            // file throws before any connection is created.
            this.DatabaseFilePath = DatabaseFilePath;
            _cnn = new OleDb.OleDbConnection(ConnectionString);
        }

        /// <summary>
        /// Dispose of the Connection instance
        /// </summary>
        public void Dispose()
        {
            DisposeConnection();
        }
        private void DisposeConnection()
        {
            // Only a connection that is not already Closed gets closed, so the connection is
            // always shut before its resources are released.
            if ((_cnn.State != ConnectionState.Closed)) _cnn.Close();
            _cnn.Dispose();
        }

        /// <summary>
        /// Gets or sets the OleDb database file path
        /// </summary>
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
                    string fullPath = Path.GetFullPath(value);
                    // The existence check comes before any change. A missing file therefore leaves
                    // the current path and connection untouched.
                    if (!File.Exists(fullPath)) throw new FileNotFoundException("Database file not found", value);
                    // Setting the same path again keeps the current connection as it is. A
                    // different path closes and disposes it; the next Open points the same object
                    // at the new path.
                    if ((!_dbPath.Equals(fullPath) && (_cnn != null))) DisposeConnection();
                    _dbPath = fullPath;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Check if the connection is open or closed
        /// </summary>
        /// <returns></returns>
        public bool IsOpen()
        {
            try
            {
                if ((_cnn == null)) return false;
                // States such as Connecting or Broken count as not open.
                if ((_cnn.State == ConnectionState.Open))
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void OpenConnection()
        {
            try
            {
                // A new connection is built from the current path when none exists. Otherwise the
                // existing object, which commands made earlier share, takes the current path.
                if (_cnn == null)
                    _cnn = new OleDb.OleDbConnection(ConnectionString);
                else if (_cnn.ConnectionString != ConnectionString)
                    _cnn.ConnectionString = ConnectionString;
                // Calling Open on a connection that is already open does nothing, so Open can be
                // called repeatedly.
                if (_cnn.State != ConnectionState.Open)
                    _cnn.Open();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// AccessCommand uses this to reach the underlying OleDb connection. Callers outside the
        /// assembly only see the IDbConnection members.
        /// </summary>
        internal OleDb.OleDbConnection Connection
        {
            get
            {
                return _cnn;
            }
        }

        /// <summary>
        /// Begin a transaction with the default isolation level.
        /// </summary>
        /// <returns></returns>
        public IDbTransaction BeginTransaction()
        {
            try
            {
                // OleDb needs the connection to be open before a transaction can begin. Commands
                // that use the transaction must be assigned to it explicitly.
                return _cnn.BeginTransaction();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// /// Begin a transaction with the specified isolation level.
        /// </summary>
        /// <param name="il">the isolation level to use for the new transaction.</param>
        /// <returns></returns>
        public IDbTransaction BeginTransaction(IsolationLevel il)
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

        /// <summary>
        /// Change the file path of the currently selected database
        /// </summary>
        /// <param name="databaseName">Path of the database file to select</param>
        public void ChangeDatabase(string databaseName)
        {
            // The argument is a file path, not a database name. It goes through the same existence
            // check and connection switch as DatabaseFilePath.
            DatabaseFilePath = databaseName;
        }

        /// <summary>
        /// Gets or sets the wait time (in seconds) before terminating the attempt to make a connection and generating an error.
        /// </summary>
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

        /// <summary>
        /// Creates and returns an IDbCommand object associated with the Connection
        /// </summary>
        /// <returns></returns>
        public IDbCommand CreateCommand()
        {
            try
            {
                return _cnn.CreateCommand();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Get the path of the current database.
        /// </summary>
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

        /// <summary>
        /// Get the OleDb connection string for this access database
        /// </summary>
        /// <value></value>
        public string ConnectionString
        {
            get
            {
                // The string is rebuilt from DatabaseFilePath on every read, so it always reflects
                // the current file. For example, the path C:\db\a.mdb gives Data
                // Source=C:\db\a.mdb.
                return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};User Id=admin;Password=;", DatabaseFilePath);
            }
            set
            {
                // Not supported at this time.
                throw new NotSupportedException("AccessConnection does not allow direct set of the ConnectionString");
            }
        }

        /// <summary>
        /// Close the database connection
        /// </summary>
        public void Close()
        {
            // Close does not dispose the connection, so a later Open reuses the same object.
            _cnn.Close();
        }

        /// <summary>
        /// Open the database connection
        /// </summary>
        public void Open()
        {
            OpenConnection();
        }

        /// <summary>
        /// Gets a string that describes the state of the connection
        /// </summary>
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
    }
}
