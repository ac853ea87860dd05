/*
 * Holds one exchange record: laboratory and code, descriptive and customer-facing texts, a
 * StartDate to EndDate window, a stage number, optional Maximum, Minimum and Points, a mechanics
 * text, and audit stamps. The class has no logic, so callers must keep every rule about these
 * values.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class Exchange
    {
        public int IDExchange { get; set; }
        public string Laboratory { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string CustomerMessage { get; set; }
        /// <summary>
        /// StartDate and EndDate are not nullable, so an unset date reads as DateTime.MinValue, not
        /// null.
        /// </summary>
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public int Stage { get; set; }
        public System.DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateProgId { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public string UpdateUserId { get; set; }
        public string UpdateProgId { get; set; }
        /// <summary>
        /// Null means no limit was given, and nothing here keeps Minimum at or below Maximum.
        /// </summary>
        public Nullable<int> Maximum { get; set; }
        public Nullable<int> Minimum { get; set; }
        public Nullable<int> Points { get; set; }
        public string Mechanics { get; set; }
    }
}
