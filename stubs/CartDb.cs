// Part of the stand-in for the maker's base cart engine: the engine keeps its purchases in the
// same cart database as the project, so the stand-in opens that database from the project's
// connection string.
using System;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.Data.SQLite;

namespace DALCart
{
    public static class CartDb
    {
        public static SQLiteConnection Open()
        {
            var ef = new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings["PELNEVOCartEntities"].ConnectionString);
            var connection = new SQLiteConnection(ef.ProviderConnectionString);
            connection.Open();
            return connection;
        }

        public static int Execute(string sql, params object[] values)
        {
            return Run(command => command.ExecuteNonQuery(), sql, values);
        }

        public static object Scalar(string sql, params object[] values)
        {
            return Run(command => command.ExecuteScalar(), sql, values);
        }

        /// <summary>Runs the SQL with its values bound as @p0, @p1, ...</summary>
        static T Run<T>(Func<SQLiteCommand, T> run, string sql, object[] values)
        {
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                return run(command);
            }
        }
    }
}
