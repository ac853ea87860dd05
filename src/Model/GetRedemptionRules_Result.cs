/*
 * Carries one redemption rule row with an id, a name, a mechanics text and a total size, and any
 * of these may be null.
 */
namespace Lanlanix.JalleBex.Model
{
    public partial class GetRedemptionRules_Result
    {
        public int? IDRule { get; set; }
        public string EcommerceMechanics { get; set; }
        public string RuleName { get; set; }
        public int? TotalSize { get; set; }
    }
}
