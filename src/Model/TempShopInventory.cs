/*
 * Holds one shop entry for a cart: an alias, a distance in both text and numeric form, a duration
 * text and creation stamps.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class TempShopInventory
    {
        public long IDTempShopInventory { get; set; }
        public string Alias { get; set; }
        /// <summary>
        /// The text and numeric distances are stored separately, and nothing keeps them consistent.
        /// </summary>
        public string DistanceText { get; set; }
        public double Distance { get; set; }
        public string Duration { get; set; }
        public System.DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateProgId { get; set; }
        public string IDCart { get; set; }
    }
}
