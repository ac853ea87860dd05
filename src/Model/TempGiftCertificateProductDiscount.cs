/*
 * Holds three nullable discount values for one item within a cart, identified by IDCart, along
 * with creation stamps.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class TempGiftCertificateProductDiscount
    {
        public long IDTempGiftCertificate { get; set; }
        public string Articulo { get; set; }
        /// <summary>
        /// A null discount is distinct from a zero discount, so callers must decide how to treat a
        /// missing value.
        /// </summary>
        public Nullable<decimal> DescCorporativo { get; set; }
        public Nullable<decimal> DescProveedor { get; set; }
        public Nullable<decimal> DescConvenio { get; set; }
        public System.DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateProgId { get; set; }
        public string IDCart { get; set; }
    }
}
