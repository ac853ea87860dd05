/*
 * One inventory row with the same seven properties as the JSON inventory result types but no
 * LocalCartProductId, so mapping it into them leaves that property null.
 */
namespace Lanlanix.JalleBex.Model
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    
    public class GetProductInventory_Result
    {
        public string ProductSKU { get; set; }
        public Nullable<int> ProductTotalQuantity { get; set; }
        public Nullable<bool> AllInSameShop { get; set; }
        public Nullable<bool> ThereIsInventory { get; set; }
        public Nullable<bool> DeliveryInOneHour { get; set; }
        public string InventoryDetail { get; set; }
        public Nullable<int> InventoryQuantity { get; set; }
    }
}
