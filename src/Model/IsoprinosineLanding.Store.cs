using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class IsoprinosineLanding
    {
        /// <summary>
        /// PickupHour as the store keeps it: SQLite has no time type, so the hour is stored as text.
        /// </summary>
        public string PickupHourText
        {
            get { return PickupHour?.ToString(); }
            set { PickupHour = value == null ? (TimeSpan?)null : TimeSpan.Parse(value); }
        }
    }
}
