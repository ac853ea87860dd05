/*
 * Rebuilds the cart test database from the schema script so that each test starts from empty
 * tables. Tests run one at a time because every class shares this one file.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanlanix.JalleBex.Tests
{
    /// <summary>A new cart database from the schema.</summary>
    public class Database
    {
        public const string File = "cart-test.db";

        public Database()
        {
            // Pools are cleared first so that no pooled connection still holds the file open when
            // it is deleted.
            SQLiteConnection.ClearAllPools();
            System.IO.File.Delete(File);
            DALCart.CartDb.Execute(System.IO.File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Model", "PELNEVOCart.sql")));
        }
    }
}
