namespace System.Data.AccessClient
{
    /// <summary>
    /// Wraps a single OleDbCommand and passes every member straight through to it. Disposing this
    /// object disposes only that command, never the connection it uses.
    /// </summary>
    public class AccessCommand : IDbCommand, IDisposable
    {
        private OleDb.OleDbCommand _cmd = null;

        /// <summary>
        /// Create an AccessCommand object
        /// </summary>
        public AccessCommand()
        {
            _cmd = new OleDb.OleDbCommand();
        }

        /// <summary>
        /// Create an AccessCommand object and assign the AccessConnection to it
        /// </summary>
        /// <param name="Connection">AccessConnection to use with the command</param>
        /// <remarks>NOTE: The AccessConnection object can be opened or closed, it does not matter.  This object will handle it.</remarks>
        public AccessCommand(AccessConnection Connection)
        {
            // This takes the inner OleDbConnection of the AccessConnection. If the AccessConnection
            // later switches to another file, its next Open points that same object at the new file.
            _cmd = new OleDb.OleDbCommand
            {
                Connection = Connection.Connection
            };
        }

        /// <summary>
        /// Dispiose of the AccessCommand object
        /// </summary>
        public void Dispose()
        {
            // The command is disposed here, but its connection is left alone. The caller still
            // owns the connection and must dispose it separately.
            if ((_cmd != null)) _cmd.Dispose();
        }

        /// <summary>
        /// Attempts to cancel the execution of a command.
        /// </summary>
        /// <remarks>There is a good chance you will not be able to cancel the command since the database is right here, it is not
        /// located on some other server.
        /// </remarks>
        public void Cancel()
        {
            _cmd.Cancel();
        }

        /// <summary>
		/// Gets or sets the text command to run against the database
		/// </summary>
		/// <value></value>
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

        /// <summary>
		/// Gets or sets the wait time before terminating the attempt to execute a command and generating an error.
		/// </summary>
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
        /// <summary>
		/// Gets or sets a value indicating how the CommandText property is to be interpreted.
		/// </summary>
        public CommandType CommandType
        {
            get
            {
                return _cmd.CommandType;
            }
            set
            {
                _cmd.CommandType = value;
            }
        }

        /// <summary>
        /// Gets / sets the IDbConnection used for this operation
        /// </summary>
        public IDbConnection Connection
        {
            get { return _cmd.Connection; }
            set
            {
                try
                {
                    // The checks compare exact runtime types, so a subclass of either type falls
                    // through to the last branch. A null value throws a NullReferenceException on
                    // GetType.
                    if (typeof(OleDb.OleDbConnection).Equals(value.GetType()))
                        _cmd.Connection = (OleDb.OleDbConnection)value;
                    else if (typeof(AccessConnection).Equals(value.GetType()))
                        _cmd.Connection = ((AccessConnection)value).Connection;
                    else
                    {
						// If the passed AccessConnection is not an OLEDB type, or not an AccessConnection class type, then perhaps
						// the user just set it to a connection string.  Create an OLEDB connection to 
                        if (_cmd.Connection == null) _cmd.Connection = new OleDb.OleDbConnection();
                        // OleDbConnection rejects a new connection string while it is open.
                        // Reassigning this way only works when the command's current connection is
                        // closed.
                        _cmd.Connection.ConnectionString = value.ConnectionString;
                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Creates a new instance of a IDbDataParameter object
        /// </summary>
        /// <returns></returns>
        public IDbDataParameter CreateParameter()
        {
            return _cmd.CreateParameter();
        }

        /// <summary>
        /// Execute a NON-Query command (update, insert, delete)
        /// </summary>
        /// <returns></returns>
        public int ExecuteNonQuery()
        {
            return _cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Execute a select command, returns a IDataReader object
        /// </summary>
        /// <returns></returns>
        public IDataReader ExecuteReader()
        {
            // The connection must already be open. The wrapper does not open it, whatever the
            // constructor remark says.
            return _cmd.ExecuteReader();
        }

        /// <summary>
        /// Execute a select command, returns a IDataReader object
        /// </summary>
        /// <param name="behavior">How should the command behave?</param>
        /// <returns></returns>
        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            return _cmd.ExecuteReader(behavior);
        }

        /// <summary>
        /// Execute the command and return the first value returned
        /// </summary>
        /// <returns></returns>
        public object ExecuteScalar()
        {
            return _cmd.ExecuteScalar();
        }

        /// <summary>
        /// Get the parameters collection
        /// </summary>
        public IDataParameterCollection Parameters
        {
            get
            {
              // The collection belongs to the inner command, so parameters added here go straight
              // to OleDb. OleDb binds them by position, not by name.
              return _cmd.Parameters;
            }
        }

        /// <summary>
        /// Prepeare the command
        /// </summary>
        public void Prepare()
        {
            _cmd.Prepare();
        }

        /// <summary>
        /// Sets or gets the Transaction.  
        /// </summary>
        /// <value>Changes made in a transaction must be performed using a class type of OleDbTransaction.
        /// </value>
        public IDbTransaction Transaction
        {
            get
            {
                return _cmd.Transaction;
            }
            set
            {
                // Any transaction that is not an OleDbTransaction throws InvalidCastException
                // here. A null value is passed through and clears the transaction.
                _cmd.Transaction = (OleDb.OleDbTransaction)value;
            }
        }

        /// <summary>
        ///  	Gets or sets how command results are applied to the DataRow when used by the Update method of the DbDataAdapter.
        /// </summary>
        /// <value>A value that specifies the UpdateRowSource object. </value>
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
    }
}
