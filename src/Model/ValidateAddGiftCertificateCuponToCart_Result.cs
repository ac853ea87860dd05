/*
 * Returns a cart coupon check: a code, the total after discount, the discount itself, a minimum
 * purchase amount and a display flag, and each numeric or flag value may be null.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class ValidateAddGiftCertificateCuponToCart_Result
    {
        public string CODE { get; set; }
        public Nullable<decimal> TotalWithDiscount { get; set; }
        public Nullable<decimal> Discount { get; set; }
        public Nullable<decimal> MinPurchaseAmount { get; set; }
        public Nullable<bool> DisplayDiscount { get; set; }
    }
}
