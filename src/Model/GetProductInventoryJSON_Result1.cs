/*
 * Has the same eight properties, names and types as GetProductInventoryJSON_Result, so a value of
 * one maps onto the other property by property; it adds no behavior of its own.
 */
namespace Lanlanix.JalleBex.Model
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    
    public class GetProductInventoryJSON_Result1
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
