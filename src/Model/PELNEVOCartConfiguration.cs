using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Lanlanix.JalleBex.Model
{
    /// <summary>
    /// Registers the SQLite provider that the cart database runs on; EF finds this class in the
    /// context's assembly. The procedures read and write JSON, so each connection loads the JSON
    /// functions that SQLite's interop library carries as an extension.
    /// </summary>
    public class PELNEVOCartConfiguration : DbConfiguration
    {
        public PELNEVOCartConfiguration()
        {
            var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", services);
            SetProviderServices("System.Data.SQLite.EF6", services);
            SQLiteConnection.Changed += (sender, e) =>
            {
                if (e.EventType != SQLiteConnectionEventType.Opened)
                    return;
                var connection = (SQLiteConnection)sender;
                connection.EnableExtensions(true);
                connection.LoadExtension(Process.GetCurrentProcess().Modules.Cast<ProcessModule>()
                    .First(m => m.ModuleName.StartsWith("SQLite.Interop")).FileName, "sqlite3_json_init");
            };
        }
    }
}
