using System;
using System.Data;
using System.Data.AccessClient;

namespace AccessClientExample
{
    /// <summary>
    /// Example: runs one SQL statement through AccessConnection and AccessCommand. The first
    /// argument is the database file's path (the FilePath and SingleFile versions) or a Jet
    /// connection string (System.Data.AccessClient and the ConnectString version); a select prints
    /// its rows, anything else the number of rows it changed.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: AccessClientExample <database path or connection string> <sql>");
                return 2;
            }
            using (AccessConnection connection = new AccessConnection(args[0]))
            {
                connection.Open();
                using (AccessCommand command = new AccessCommand(connection))
                {
                    command.CommandText = args[1];
                    if (!args[1].TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
                    {
                        Console.WriteLine("{0} rows affected", command.ExecuteNonQuery());
                        return 0;
                    }
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        string[] fields = new string[reader.FieldCount];
                        for (int i = 0; i < fields.Length; i++) fields[i] = reader.GetName(i);
                        Console.WriteLine(string.Join("\t", fields));
                        while (reader.Read())
                        {
                            for (int i = 0; i < fields.Length; i++) fields[i] = Convert.ToString(reader.GetValue(i));
                            Console.WriteLine(string.Join("\t", fields));
                        }
                    }
                }
            }
            return 0;
        }
    }
}
