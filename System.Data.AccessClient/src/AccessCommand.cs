using System;
using System.Data;

namespace System.Data.AccessClient{

	/// <summary>
	/// Access implementation of the .Net IDbCommand interface.
	/// </summary>
	public class AccessCommand : IDbCommand{
	
		private System.Data.OleDb.OleDbCommand _cmd;

		/// <summary>
		/// AccessCommand Empty constructor;
		/// initializes a AccessCommand with its properties.
		/// </summary>
		/// <returns>Void.</returns>
		public AccessCommand() {
			_cmd = new System.Data.OleDb.OleDbCommand();
			// Text is set on the inner command so OleDb treats CommandText as a plain SQL
			// statement.
			_cmd.CommandType = CommandType.Text;
		}

		/// <summary>
		/// AccessCommand base constructor;
		/// Initializes the connection property.
		/// </summary>
		/// <param name="Connection">AccessConnection.</param>
		/// <returns>Void.</returns>
		public AccessCommand(AccessConnection Connection) {
			_cmd = new System.Data.OleDb.OleDbCommand();
			// The cast is to AccessConnection, the same type as the parameter. The command takes
			// the inner OleDbConnection so it shares that connection's state and transactions.
			_cmd.Connection = ((AccessConnection)Connection).OleDbConnection;
		}

		/// <summary>
		/// Releases the resources used by the Command.
		/// </summary>
		/// <returns>Void.</returns>
		public void Dispose(){
			// The null check guards Dispose on a command whose inner OleDbCommand is null.
			if (_cmd != null) _cmd.Dispose();
		}

		/// <summary>
		/// Attempts to cancel the execution of a System.Data.AccessClient.AccessCommand
		/// </summary>
		/// <returns>Void.</returns>
		public void Cancel(){
			_cmd.Cancel();
		}
		
		/// <summary>
		/// Gets or sets the SQL statement, table name or stored procedure to execute at the data source.
		/// </summary>
		/// <returns>The Transact-SQL statement, table name or stored procedure to execute. The default is an empty string.</returns>
		public string CommandText{
			get{ return _cmd.CommandText; }
			set{ _cmd.CommandText = value; }
		}
		
		/// <summary>
		/// Gets or sets the wait time before terminating the attempt to execute a command during the execution and generating an error.
		/// </summary>
		/// <returns>The time in seconds to wait for the command to execute. The default is 30 seconds.</returns>
		public int CommandTimeout{
			get{ return _cmd.CommandTimeout; }
			set{ _cmd.CommandTimeout = value; }
		}
	
		/// <summary>
		/// Gets or sets a value indicating how the System.Data.AccessClient.AccessCommand.CommandText property is to be interpreted.
		/// </summary>
		/// <returns>One of the CommandType values. The default is Text.</returns>
		/// <remarks>Only CommandType.Text is a valid value for a System.Data.AccessClient.AccessCommand</remarks>
		public CommandType CommandType{
			// The getter reports Text regardless of the inner command's setting. The setter only
			// checks the value and never stores it, because Text is the one type allowed.
			get{ return CommandType.Text; }
			set{
				if (value != CommandType.Text) 
					throw new NotSupportedException("AccessCommand supports only Text command type");
			}
		}
	
		/// <summary>
		/// Gets or sets the connection used by this System.Data.AccessClient.AccessCommand.
		/// </summary>
		/// <returns>The connection to the data source. The default value is null.</returns>
		public IDbConnection Connection{
			get{ return _cmd.Connection; }
			set{ 
				try{
					// Type checks compare the value's own type and its direct base type only. A
					// class two levels below OleDbConnection or AccessConnection is therefore
					// refused. A null value fails at GetType before any check runs.
					if (typeof(System.Data.OleDb.OleDbConnection).Equals(value.GetType()) || 
						typeof(System.Data.OleDb.OleDbConnection).Equals(value.GetType().BaseType)){
						_cmd.Connection = (System.Data.OleDb.OleDbConnection)value; 
					} else if (typeof(AccessConnection).Equals(value.GetType()) ||
						typeof(AccessConnection).Equals(value.GetType().BaseType)) {
						// An AccessConnection is unwrapped, so the command runs on its inner
						// OleDbConnection and not on the wrapper.
						_cmd.Connection = ((AccessConnection)value).OleDbConnection;
					} else {
						throw new NotSupportedException("AccessCommand supports only OleDbConnection and AccessConnection types");
					}
				} catch (Exception excp) {
					throw excp;
				}			
			}
		}
	
		/// <summary>
		/// Create a new instance of an System.Data.IDbDataParameter object. 
		/// Use the System.Data.AccessClient.AccessCommand.CreateParameter to create a System.Data.IDbDataParameter object.
		/// </summary>
		/// <returns>A System.Data.IDbDataParameter object.</returns>
		public IDbDataParameter CreateParameter() {
			// The parameter belongs to the inner OleDbCommand but is not added to Parameters. The
			// caller has to add it.
			return _cmd.CreateParameter();
		}

		/// <summary>
		/// Executes a Transact-SQL statement against the connection and Update, Insert, or Delete statements.
		/// </summary>
		/// <returns>The number of rows affected.</returns>
		public int ExecuteNonQuery() {
			return _cmd.ExecuteNonQuery();
		}
	  
		/// <summary>
		/// Sends the System.Data.AccessClient.AccessCommand.CommandText to the System.Data.AccessClient.AccessConnection and builds a
		/// System.Data.IDataReader.
		/// </summary>
		/// <returns>A System.Data.IDataReader object.</returns>
		public IDataReader ExecuteReader() {
			return _cmd.ExecuteReader();
		}
	  
		/// <summary>
		/// Sends the System.Data.AccessClient.AccessCommand.CommandText to the connection and builds a System.Data.IDataReader using
		/// one of the CommandBehavior values.
		/// </summary>
		/// <param name="behavior">One of the CommandBehavior values.</param>
		/// <returns>A System.Data.IDataReader object.</returns>
		public IDataReader ExecuteReader(CommandBehavior behavior) {
			// With CommandBehavior.CloseConnection, closing the reader also closes the shared
			// OleDbConnection under the AccessConnection.
			return _cmd.ExecuteReader(behavior);
		}
	  
		/// <summary>
		/// Executes the query, and returns the first column of the first row in the result set 
		/// returned by the query. Additional columns are ignored.
		/// </summary>
		/// <remarks>
		/// Use the ExecuteScalar method to retrieve a single value (for example, an aggregate value) from a database.
		/// </remarks>
		public object ExecuteScalar() {
			return _cmd.ExecuteScalar();
		}
	  
		/// <summary>
		/// Gets the parameter collection of the command.
		/// </summary>
		/// <returns>The parameters of the SQL statement or stored procedure. The default is an empty collection.</returns>
		public IDataParameterCollection Parameters{
			// OleDb binds parameters by position, not by name, so they must be added in the order
			// their placeholders appear in CommandText.
			get{ return _cmd.Parameters; }
		}

		/// <summary>
		/// Creates a Prepared (or compiled) version of the command on the data source
		/// </summary>
		/// <returns>Void.</returns>
		public void Prepare() {
			_cmd.Prepare();
		}

		/// <summary>
		/// Gets or sets the transaction within which the System.Data.AccessClient.AccessCommand executes.
		/// </summary>
		/// <returns>The transaction. The default value is null.</returns>
		public IDbTransaction Transaction {
			get { return _cmd.Transaction; }
			// Only an OleDbTransaction can be stored here. Any other IDbTransaction fails the cast
			// with InvalidCastException. Null passes through and clears the transaction.
			set { _cmd.Transaction =  (System.Data.OleDb.OleDbTransaction) value;; }
		}

		/// <summary>
		/// Gets or sets how command results are applied to the System.Data.DataRow when used by the
		/// Update method of a data adapter.
		/// </summary>
		/// <returns>One of the System.Data.UpdateRowSource values. The default is Both unless the command is
		///  automatically generated. Then the default is None.</returns>
		public UpdateRowSource UpdatedRowSource{
			get{ return _cmd.UpdatedRowSource; }
			set { _cmd.UpdatedRowSource = value; }
		}

	}
}
