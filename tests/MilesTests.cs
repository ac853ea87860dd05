/*
 * Checks that purchase amounts convert to miles rounding up: 1501 gives 151 rather than 150, and
 * zero gives zero.
 */
using Lanlanix.JalleBex.CartProcess;
using Xunit;

namespace Lanlanix.JalleBex.Tests
{
    public class MilesTests
    {
        [Fact]
        public void ConvertPurchaseAmountToMiles_rounds_up_by_the_configured_factor()
        {
            Assert.Equal(151, CartCheckoutPrilevo.ConvertPurchaseAmountToMiles(1501m));
            Assert.Equal(0, CartCheckoutPrilevo.ConvertPurchaseAmountToMiles(0m));
        }
    }
}
