/*
 * One inventory row keyed by ProductSKU, with nullable total and inventory quantities, three
 * nullable yes/no flags, InventoryDetail text and an optional LocalCartProductId; each null stays
 * distinct from zero or false.
 */
namespace Lanlanix.JalleBex.Model
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    
    public class GetProductInventoryJSON_Result
    {
        public string ProductSKU { get; set; }
        public Nullable<int> ProductTotalQuantity { get; set; }
        public Nullable<bool> AllInSameShop { get; set; }
        public Nullable<bool> ThereIsInventory { get; set; }
        public Nullable<bool> DeliveryInOneHour { get; set; }
        public string InventoryDetail { get; set; }
        public Nullable<int> InventoryQuantity { get; set; }
        public Nullable<int> LocalCartProductId { get; set; }
    }
}
