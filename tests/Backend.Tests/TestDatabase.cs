using System;
using System.IO;
using Mono.Data.Sqlite;

namespace Backend.Tests
{
    /// <summary>
    /// Makes an empty reporting database from 008_ZenvonoData/Reporting.sql.
    /// </summary>
    public static class TestDatabase
    {
        public static string Create()
        {
            string path = Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N") + ".db");
            string schema = File.ReadAllText(Path.Combine(RepositoryRoot, "008_ZenvonoData", "Reporting.sql"));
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
