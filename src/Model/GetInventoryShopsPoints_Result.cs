/*
 * One row with a shop Alias, an optional Latitude and Longitude as nullable doubles, and Points
 * and URL as plain text.
 */
namespace Lanlanix.JalleBex.Model
{
    using System;
    using System.Data.Entity.Core.Objects.DataClasses;
    
    public class GetInventoryShopsPoints_Result
    {
        public string Alias { get; set; }
        public Nullable<double> Latitude { get; set; }
        public Nullable<double> Longitude { get; set; }
        public string Points { get; set; }
        public string URL { get; set; }
    }
}
