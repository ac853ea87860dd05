using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Lanlanix.JalleBex.Model
{
    /// <summary>
    /// Registers the SQLite provider that the cart database runs on; EF finds this class in the
    /// context's assembly.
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
        }
    }
}
