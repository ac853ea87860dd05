/*
 * Tests NPS request validation, which returns only the first failing code, and the saving of a
 * score into NPSInfo. The class fixture builds the database once for all tests in this class
 * rather than once per test.
 */
using Lanlanix.JalleBex.NPS;
using DALCart;
using Xunit;

namespace Lanlanix.JalleBex.Tests
{
    public class NPSTests : IClassFixture<Database>
    {
        [Theory]
        [InlineData(null, 5, "CODNPS001")]
        [InlineData("1 23456789", 5, "CODNPS002")]
        [InlineData("123_456789", 5, "CODNPS003")]
        [InlineData("12345", 5, "CODNPS004")]
        [InlineData("1-2345-6789", -1, "CODNPS005")]
        public void ValidateRequest_returns_the_first_failing_code(string userId, int value, string code)
        {
            // The cases run in order: a null user ID, an ID with a space, one with an underscore,
            // a five-character ID, then a valid hyphenated ID with a negative score. Each yields a
            // single code.
            Assert.Equal(new[] { code }, NPS.NPS.ValidateRequest(new NPS.NPS { UserId = userId, Npsvalue = value }));
        }

        [Fact]
        public void ValidateRequest_accepts_a_hyphenated_id()
        {
            Assert.Empty(NPS.NPS.ValidateRequest(new NPS.NPS { UserId = "1-2345-6789", Npsvalue = 9 }));
        }

        [Fact]
        public void SaveNPS_stores_the_score()
        {
            Assert.True(NPS.NPS.SaveNPS(new NPS.NPS { UserId = "112345678", Npsvalue = 9 }));
            // The saved row holds "N/A" as the user name.
            Assert.Equal(9, System.Convert.ToInt32(CartDb.Scalar("SELECT NPS FROM NPSInfo WHERE UserId = '112345678' AND UserName = 'N/A'")));
        }
    }
}
