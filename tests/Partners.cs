using System;
using Lanlanix.JalleBex.Stubs;
using Xunit;

namespace Lanlanix.JalleBex.Tests
{
    /// <summary>The partner stand-ins, started once for the tests that reach them.</summary>
    public sealed class Partners : IDisposable
    {
        readonly PartnerServers servers = new PartnerServers();

        public void Dispose() { servers.Dispose(); }
    }

    [CollectionDefinition("Partners")]
    public class PartnersCollection : ICollectionFixture<Partners> { }
}
