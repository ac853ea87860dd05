/*
 * Holds one record, keyed by a 64-bit id, that ties a client, a cart and a product SKU to a
 * requested Quantity and a StockQuantity, along with creation audit fields.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public class DeletedProductCartWithoutInventory
    {

        public System.Int64 IDDeletedProductCartWithoutInventory { get; set; }

        public int IDClient { get; set; }

        public string ProductSku { get; set; }

        public int Quantity { get; set; }

        public int StockQuantity { get; set; }

        public string IDCart { get; set; }

        public System.DateTime CreateDate { get; set; }

        public string CreateUserId { get; set; }

        public string CreateProgId { get; set; }

        /// <summary>
        /// The last four properties are nullable, so a stored null stays distinct from false or
        /// from a date.
        /// </summary>
        public Nullable<bool> SendNotification { get; set; }

        public Nullable<int> MaximumNoticePeriod { get; set; }

        public Nullable<bool> CheckDL { get; set; }

        public Nullable<System.DateTime> DateToDL { get; set; }
    }
}
