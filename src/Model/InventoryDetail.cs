/*
 * Links a product SKU to a string identifier and a detail text, plus a nullable one-hour delivery
 * flag and create and update audit stamps.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class InventoryDetail
    {
        public string IDInventoryDetail { get; set; }
        /// <summary>
        /// The detail is kept as raw text, and nothing in this class parses or checks its content.
        /// </summary>
        public string XMLDetail { get; set; }
        public string ProductSKU { get; set; }
        public System.DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateProgId { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public string UpdateUserId { get; set; }
        public string UpdateProgId { get; set; }
        public bool? DeliveryInOneHour { get; set; }
    }
}
