/*
 * Stores a customer's rating of one purchase, tied to a user identification, a source and an
 * invoice number. It holds separate purchase and shipping scores, two free-text comments and audit
 * stamps.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class PurchaseRating
    {
        public long IDPurchaseRating { get; set; }
        public string UserIdentification { get; set; }
        public string Source { get; set; }
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// Both ratings are plain ints with no range enforced here, and an unset rating reads as 0.
        /// </summary>
        public int PurchaseRating1 { get; set; }
        public int ShippingRating { get; set; }
        public System.DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateProgId { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public string UpdateUserId { get; set; }
        public string UpdateProgId { get; set; }
        public string Comment { get; set; }
        public string CommentNewProducts { get; set; }
    }
}
