/*
 * Exercises the AccessConnection and AccessCommand client against the database that
 * TestDatabase.Create makes for each Open call. The tests cover a row inserted with positional ?
 * parameters and read back by ordinal and by name, a committed and a rolled-back transaction on
 * one connection, and a command that refuses a connection of another type. The assertions on
 * single rows and on a count of 1 rely on CycleReportLogRecords being empty in that database.
 */
using System;
using System.Data;
using System.Data.AccessClient;
using Xunit;

namespace Backend.Tests
{
    public class AccessClientTests
    {
        private static AccessConnection Open()
        {
            AccessConnection connection = new AccessConnection(TestDatabase.ConnectionString(TestDatabase.Create()));
            connection.Open();
            return connection;
        }

        /// <summary>
        /// A null transaction, the default, leaves the command outside any transaction;
        /// TransactionCommitsOrRollsBack passes one so that its insert belongs to it.
        /// </summary>
        private static int Execute(AccessConnection connection, string sql, IDbTransaction transaction = null)
        {
            using (AccessCommand command = new AccessCommand(connection))
            {
                command.CommandText = sql;
                command.Transaction = transaction;
                return command.ExecuteNonQuery();
            }
        }

        private static object Scalar(AccessConnection connection, string sql)
        {
            using (AccessCommand command = new AccessCommand(connection))
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void InsertsAndReadsBackARow()
        {
            using (AccessConnection connection = Open())
            {
                using (AccessCommand command = new AccessCommand(connection))
                {
                    command.CommandText = "insert into CycleReportLogRecords (CycleReportKey, LogRecordKey) values (?, ?)";
                    // The ? markers are bound by position, so adding "report" then "log" fills
                    // CycleReportKey then LogRecordKey.
                    foreach (string value in new[] { "report", "log" })
                    {
                        IDbDataParameter parameter = command.CreateParameter();
                        parameter.Value = value;
                        command.Parameters.Add(parameter);
                    }
                    Assert.Equal(1, command.ExecuteNonQuery());
                }
                using (AccessCommand command = new AccessCommand())
                {
                    command.Connection = connection;
                    command.CommandText = "select * from CycleReportLogRecords";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        Assert.Equal("report", reader.GetString(0));
                        // Reading by name checks that select * gives plain column names that the
                        // indexer can find.
                        Assert.Equal("log", reader["LogRecordKey"]);
                        Assert.False(reader.Read());
                    }
                }
            }
        }

        [Fact]
        public void TransactionCommitsOrRollsBack()
        {
            using (AccessConnection connection = Open())
            {
                IDbTransaction kept = connection.BeginTransaction();
                Execute(connection, "insert into CycleReportLogRecords values (\"a\", \"1\")", kept);
                kept.Commit();
                IDbTransaction undone = connection.BeginTransaction(IsolationLevel.ReadCommitted);
                Execute(connection, "insert into CycleReportLogRecords values (\"b\", \"2\")", undone);
                undone.Rollback();

                // A count of 1 holding "a" shows that the commit kept the first insert and the
                // rollback dropped the second; Convert.ToInt64 absorbs whatever integer type
                // count(*) comes back as.
                Assert.Equal(1L, Convert.ToInt64(Scalar(connection, "select count(*) from CycleReportLogRecords")));
                Assert.Equal("a", Scalar(connection, "select CycleReportKey from CycleReportLogRecords"));
            }
        }

        [Fact]
        public void CommandRefusesAnotherConnectionType()
        {
            using (AccessCommand command = new AccessCommand())
            {
                // Assigning a SqliteConnection must throw, so the command's Connection setter
                // accepts only its own connection type.
                Assert.Throws<NotSupportedException>(() => command.Connection = new Mono.Data.Sqlite.SqliteConnection());
            }
        }
    }
}
