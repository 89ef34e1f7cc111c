using System;
using System.Data;

namespace System.Data.AccessClient {

	/// <summary>
	/// Access implementation of the .Net IDbConnection interface.
	/// </summary>
	public class AccessConnection : IDbConnection {

		private System.Data.OleDb.OleDbConnection _cnn;

		/// <summary>
		/// AccessConnection constructor;
		/// initializes a new (not open) AccessConnection.
		/// </summary>
		/// <returns>Void.</returns>
		public AccessConnection() {
			_cnn = new System.Data.OleDb.OleDbConnection();
		}

		/// <summary>
		/// AccessConnection constructor;
		/// Initializes the ConnectionString property but does not open the connection.
		/// </summary>
		/// <param name="ConnectString">String containing an OLE-DB connection string.</param>
		/// <returns>Void.</returns>
		public AccessConnection(string ConnectString) {
			_cnn = new System.Data.OleDb.OleDbConnection(ConnectString);
		}

		/// <summary>
		/// Closes the connection if needed and releases its resources.
		/// </summary>
		public void Dispose() {
			// The connection is closed first if it is not already Closed. The OleDbConnection is
			// then disposed, so this wrapper should not be used afterwards.
			if (_cnn.State != ConnectionState.Closed) _cnn.Close();
			_cnn.Dispose();
		}
		
		/// <summary>
		/// OleDbConnection to use it in AccessCommand.
		/// </summary>
		internal System.Data.OleDb.OleDbConnection OleDbConnection{
			// AccessCommand reads this to attach its inner OleDbCommand to the same physical
			// connection as this wrapper.
			get{ return _cnn; }
		}

		/// <summary>
		/// Starts a database transaction.
		/// </summary>
		/// <returns>An IDbTransaction that represents the Access data connection transaction in progress.</returns>
		public IDbTransaction BeginTransaction() {
			try {
				// The transaction comes straight from OleDb, so a command that joins it must be
				// given this same OleDbTransaction.
				return _cnn.BeginTransaction();
			} catch (Exception excp) {
				throw excp;
			}

		}
	
		/// <summary>
		/// Starts a database transaction with the specified isolation level.
		/// </summary>
		/// <returns>An IDbTransaction that represents the Access data connection transaction in progress.</returns>
		public IDbTransaction BeginTransaction(IsolationLevel il) {
			try {
				return _cnn.BeginTransaction(il);
			} catch (Exception excp) {
				throw excp;
			}
		}

		/// <summary>
		/// Raises a NotSupportedException.
		/// Unsupported method.
		/// </summary>
		/// <param name="databaseName">Name of database.</param>
		/// <returns>Void.</returns>
		public void ChangeDatabase(string databaseName) {
			// Each connection is bound to the single database file named in its connection string.
			// Reaching another file needs a new connection.
			throw new NotSupportedException("AccessConnection does not support ChangeDatabase");
		}

		/// <summary>
		/// Gets the time to wait while trying to establish a connection before terminating the attempt and generating an error.
		/// </summary>
		/// <returns>The time (in seconds) to wait for a connection to open.</returns>
		public int ConnectionTimeout{
			get{
				try  {
					return _cnn.ConnectionTimeout;
				} catch (Exception excp) {
					throw excp;
				}
			}
		}

		/// <summary>
		/// Creates and returns a command associated with the Access connection as an IDbCommand object.
		/// </summary>
		/// <returns>An IDbCommand object.</returns>
		public IDbCommand CreateCommand() {
			try {
				return  _cnn.CreateCommand();
			} catch (Exception excp) {
				throw excp;
			}
		}

		/// <summary>
		/// Gets the name of the database associated with the connection.
		/// </summary>
		/// <returns>The name of database associated with the connection.</returns>
		public string Database{
			get{
				try{
					return _cnn.Database;
				} catch (Exception excp) {
					throw excp;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the string used to open the Access database.
		/// </summary>
		/// <returns>The OLE-DB connection string.</returns>
		public string ConnectionString{
			get{
				return _cnn.ConnectionString;
			}
			set{
				// Setting this only changes the wrapped OleDbConnection, which in ADO.NET accepts
				// a new string only while the connection is closed.
				_cnn.ConnectionString = value;
			}
		}

		/// <summary>
		/// Closes the connection to the database.
		/// </summary>
		/// <remarks>This is the preferred method for closing connections to Access data.</remarks>
		public void Close() {
			// The lock is taken on the wrapped OleDbConnection, so two threads calling Close on
			// the same wrapper cannot both read the state and close at once. Only Open and Broken
			// connections are closed; other states are left as they are.
			lock (_cnn) {
				switch (_cnn.State) {
					case ConnectionState.Open:
					case ConnectionState.Broken:
					{
						_cnn.Close();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Open of the connection to the Access database based on the connection properties and behaviors specified
		/// in the ConnectionString. A database connection with the property and behavior settings specified.
		/// </summary>
		/// <remarks>Use the Open method when you are ready to open a connection to the database as specified in the ConnectionString property.</remarks>
		public virtual void Open() {
			try {
				if (_cnn == null) _cnn = new System.Data.OleDb.OleDbConnection(this.ConnectionString);
				// Open does nothing on a connection that is already open, connecting, executing or
				// fetching, so calling it more than once is harmless.
				switch (_cnn.State) {
					case ConnectionState.Closed:
					{
						_cnn.Open();
						break;
					}
					case ConnectionState.Broken:
						{
							// A Broken connection has to be closed before it can be opened again,
							// so it is closed and then reopened on the same connection string.
							_cnn.Close();
							_cnn.Open();
							break;
						}
					default:
					{
						break;
					}
				}
			} catch (Exception excp) {
				throw excp;
			}
		}

		/// <summary>
		/// Gets the state of the Access connection.
		/// </summary>
		/// <returns>A bitwise combination of the ConnectionState values. The default is Closed.</returns>
		public ConnectionState State{
			get{ 
				try{
					return _cnn.State;
				} catch (Exception excp) {
					throw excp;	
				}
			}
		}
    
	}
}
