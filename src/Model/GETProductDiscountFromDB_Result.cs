/*
 * One row of two nullable decimal discounts, supplier and corporation; null means no value came
 * back.
 */
namespace Lanlanix.JalleBex.Model
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    
    public class GETProductDiscountFromDB_Result
    {
        public Nullable<decimal> SupplierDiscount { get; set; }
        public Nullable<decimal> CorporationDiscount { get; set; }
    }
}
