// Stand-in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0), which Mono does not implement.
// Only the members the project calls; the work is handed to Mono.Data.Sqlite. It keeps the Jet
// behaviour the project relies on: Data Source names an existing database file, #date# literals,
// Alias.Column names for columns that share a name, and ? parameters bound in order.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        private string _connectionString = string.Empty;
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public OleDbConnection() { }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                    throw new InvalidOperationException("The connection is open.");
                _connectionString = value ?? string.Empty;
            }
        }

        public override string Database { get { return DataSource; } }

        /// <summary>
        /// The Data Source key of the connection string; the other keys are ignored.
        /// </summary>
        public override string DataSource
        {
            get
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = _connectionString;
                object source;
                return builder.TryGetValue("Data Source", out source) ? Convert.ToString(source) : string.Empty;
            }
        }

        /// <summary>
        /// Fixed at 15 here, whatever the connection string says; the real OleDbConnection reads
        /// its Connect Timeout key and falls back to 15 only when it is absent.
        /// </summary>
        public override int ConnectionTimeout { get { return 15; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A missing file fails to open, as Jet refuses a missing .mdb.
        /// </summary>
        public override void Open()
        {
            string path = Path.GetFullPath(DataSource);
            if (!File.Exists(path))
                throw new OleDbException("Could not find file '" + path + "'.");
            Inner.ConnectionString = "Data Source=" + path + ";Version=3;FailIfMissing=True";
            Inner.Open();
            using (SqliteCommand pragma = Inner.CreateCommand())
            {
                // Qualified column names, so a reader can tell CR.MachineID from LR.MachineID.
                pragma.CommandText = "PRAGMA short_column_names=0; PRAGMA full_column_names=1;";
                pragma.ExecuteNonQuery();
            }
        }

        public override void Close()
        {
            Inner.Close();
        }

        public new OleDbTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.Unspecified);
        }

        public new OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            // SQLite has one isolation level; Jet's default serves every caller here.
            return new OleDbTransaction(this, Inner.BeginTransaction());
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return BeginTransaction(isolationLevel);
        }

        public new OleDbCommand CreateCommand()
        {
            OleDbCommand command = new OleDbCommand();
            command.Connection = this;
            return command;
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbTransaction : DbTransaction
    {
        private readonly OleDbConnection _connection;
        internal readonly SqliteTransaction Inner;

        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        protected override DbConnection DbConnection { get { return _connection; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbException : DbException
    {
        public OleDbException(string message) : base(message) { }
    }

    public sealed class OleDbCommand : DbCommand
    {
        private readonly SqliteCommand _inner = new SqliteCommand();
        private OleDbConnection _connection;
        private OleDbTransaction _transaction;

        public override string CommandText { get; set; } = string.Empty;
        public override int CommandTimeout { get; set; } = 30;
        /// <summary>
        /// Stored but never read by Ready, so StoredProcedure or TableDirect text goes to SQLite as
        /// plain SQL, whereas the real OleDbCommand acts on the command type.
        /// </summary>
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;

        public new OleDbConnection Connection
        {
            get { return _connection; }
            set { _connection = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (OleDbConnection)value; }
        }

        public new OleDbTransaction Transaction
        {
            get { return _transaction; }
            set { _transaction = value; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set { _transaction = (OleDbTransaction)value; }
        }

        /// <summary>
        /// The parameters are SqliteParameter objects from the inner command, not OleDbParameter,
        /// and there is no typed Parameters property as on the real OleDbCommand, so casts to
        /// OleDbParameter fail.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection { get { return _inner.Parameters; } }

        protected override DbParameter CreateDbParameter()
        {
            return _inner.CreateParameter();
        }

        public override void Cancel() { _inner.Cancel(); }
        /// <summary>
        /// Does nothing in this stub; the real OleDbCommand prepares the statement on the provider.
        /// </summary>
        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            // SQL errors come out of SQLite as SqliteException, where the real provider raises
            // OleDbException.
            return Ready().ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return Ready().ExecuteScalar();
        }

        public new OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            return new OleDbDataReader(Ready().ExecuteReader(behavior));
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        private SqliteCommand Ready()
        {
            // Only the connection is checked here. The real OleDbCommand also throws when the
            // connection has a pending transaction and the command's Transaction is not set to it;
            // in this stub such a command just runs.
            if (_connection == null || _connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The command needs an open connection.");
            _inner.Connection = _connection.Inner;
            _inner.Transaction = _transaction == null ? null : _transaction.Inner;
            _inner.CommandText = JetDates(CommandText);
            _inner.CommandTimeout = CommandTimeout;
            return _inner;
        }

        /// <summary>
        /// Rewrites Jet's #date# literals as the text SQLite stores for a DateTime, reading them in
        /// US month/day order as Jet does; a # inside a quoted string or a [name] stays.
        /// </summary>
        internal static string JetDates(string sql)
        {
            StringBuilder result = new StringBuilder(sql.Length);
            char close = '\0';
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (close != '\0')
                {
                    if (c == close) close = '\0';
                    result.Append(c);
                }
                else if (c == '"' || c == '\'') { close = c; result.Append(c); }
                else if (c == '[') { close = ']'; result.Append(c); }
                else if (c == '#' && sql.IndexOf('#', i + 1) > i)
                {
                    int end = sql.IndexOf('#', i + 1);
                    DateTime date = DateTime.Parse(sql.Substring(i + 1, end - i - 1), CultureInfo.InvariantCulture);
                    result.Append('\'').Append(date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('\'');
                    i = end;
                }
                else result.Append(c);
            }
            return result.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly SqliteDataReader _inner;
        private string[] _names;

        internal OleDbDataReader(SqliteDataReader inner)
        {
            _inner = inner;
        }

        /// <summary>
        /// Column names as Jet gives them: Alias.Column where two columns share a name, the plain
        /// name everywhere else.
        /// </summary>
        private string[] Names
        {
            get
            {
                if (_names != null) return _names;
                string[] full = new string[_inner.FieldCount];
                Dictionary<string, int> count = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < full.Length; i++)
                {
                    full[i] = _inner.GetName(i);
                    string plain = Plain(full[i]);
                    count[plain] = count.ContainsKey(plain) ? count[plain] + 1 : 1;
                }
                _names = new string[full.Length];
                for (int i = 0; i < full.Length; i++)
                    _names[i] = count[Plain(full[i])] > 1 ? full[i] : Plain(full[i]);
                return _names;
            }
        }

        private static string Plain(string name)
        {
            int dot = name.LastIndexOf('.');
            return dot > 0 && name.IndexOf('(') < 0 ? name.Substring(dot + 1) : name;
        }

        public override string GetName(int ordinal) { return Names[ordinal]; }

        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < Names.Length; i++)
                if (string.Equals(Names[i], name, StringComparison.OrdinalIgnoreCase)) return i;
            throw new IndexOutOfRangeException(name);
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return _inner.FieldCount; } }
        public override bool HasRows { get { return _inner.HasRows; } }
        public override bool IsClosed { get { return _inner.IsClosed; } }
        public override int RecordsAffected { get { return _inner.RecordsAffected; } }

        public override bool Read() { return _inner.Read(); }
        public override bool NextResult() { return _inner.NextResult(); }
        public override void Close() { _inner.Close(); }
        public override bool IsDBNull(int ordinal) { return _inner.IsDBNull(ordinal); }
        public override object GetValue(int ordinal) { return _inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return _inner.GetValues(values); }
        public override string GetDataTypeName(int ordinal) { return _inner.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return _inner.GetFieldType(ordinal); }
        /// <summary>
        /// The typed getters convert the value with Convert, so GetString on a number gives its
        /// text and GetInt32 on numeric text parses it. The real OleDbDataReader throws
        /// InvalidCastException when the column's type does not match.
        /// </summary>
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override Guid GetGuid(int ordinal) { return _inner.GetGuid(ordinal); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override Collections.IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
