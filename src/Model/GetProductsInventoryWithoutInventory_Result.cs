/*
 * Carries one inventory row for a product SKU, with its total and inventory quantities, shop and
 * one-hour delivery flags, and a detail text. Every value-type field is nullable, so null is
 * distinct from zero or false.
 */
namespace Lanlanix.JalleBex.Model
{
    public partial class GetProductsInventoryWithoutInventory_Result
    {
        public string ProductSKU { get; set; }
        public int? ProductTotalQuantity { get; set; }
        public bool? AllInSameShop { get; set; }
        public bool? ThereIsInventory { get; set; }
        public bool? DeliveryInOneHour { get; set; }
        public string InventoryDetail { get; set; }
        public int? InventoryQuantity { get; set; }
    }
}
