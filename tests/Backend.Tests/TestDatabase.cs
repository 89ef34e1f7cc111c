using System;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>
    /// Makes an empty reporting database from Zenvono.Data/Reporting.sql.
    /// </summary>
    public static class TestDatabase
    {
        public static string Create()
        {
            string path = Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N") + ".db");
            string schema = File.ReadAllText(Path.Combine(RepositoryRoot, "Zenvono.Data", "Reporting.sql"));
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = schema;
                    command.ExecuteNonQuery();
                }
            }
            return path;
        }

        /// <summary>
        /// The database that Zenvono.Data's shared Connection opens: TextSettings is loaded once a
        /// process, from a settings folder whose default file names this database.
        /// </summary>
        public static readonly string Shared;
        public static readonly string SettingsFolder;

        static TestDatabase()
        {
            Shared = Create();
            SettingsFolder = Path.Combine(Path.GetTempPath(), "backend-settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SettingsFolder);
            File.WriteAllLines(Path.Combine(SettingsFolder, "Tests.default.text.setting"), new[]
            {
                "DataºGeneralºDataSourceº" + ConnectionString(Shared) + "º",
                "ApplicationºGeneralºWidthº10º",
                "SerialºGeneralºActiveCommPortsºCOM1,COM2º",
                "SerialºGeneralºCOM1Settingsº9600,N,8,1º",
                "SerialºGeneralºCOM2Settingsº9600,N,8,1º",
            });
            Zenvono.Common.TextSettings.GetInstance().Load(SettingsFolder, "Tests");
        }

        /// <summary>
        /// Loads the shared database and settings (the static constructor) before a test uses them.
        /// </summary>
        public static void Prepare()
        {
        }

        /// <summary>
        /// Runs SQL on the shared database, binding values to its ? parameters in order, and
        /// returns the first column of the first row.
        /// </summary>
        public static object Scalar(string sql, params object[] values)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Shared))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    foreach (object value in values)
                        command.Parameters.Add(new SqliteParameter { Value = value });
                    return command.ExecuteScalar();
                }
            }
        }

        public static string ConnectionString(string path)
        {
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path;
        }

        public static string RepositoryRoot
        {
            get
            {
                string folder = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(folder, "Backend.sln")))
                    folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
                return folder;
            }
        }
    }
}
