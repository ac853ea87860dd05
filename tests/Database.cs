using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanlanix.JalleBex.Tests
{
    /// <summary>A new cart database from the schema for each test class, and plain SQL on it.</summary>
    public class Database
    {
        public const string File = "cart-test.db";

        public Database()
        {
            SQLiteConnection.ClearAllPools();
            System.IO.File.Delete(File);
            Execute(System.IO.File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Model", "PELNEVOCart.sql")));
        }

        public static int Execute(string sql, params object[] values)
        {
            using (var connection = new SQLiteConnection("data source=" + File + ";BinaryGUID=False"))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteNonQuery();
            }
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (var connection = new SQLiteConnection("data source=" + File + ";BinaryGUID=False"))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }
    }
}
