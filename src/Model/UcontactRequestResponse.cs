/*
 * Logs a data payload as text with a type label, an optional client id and creation stamps.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class UcontactRequestResponse
    {
        public long IDUcontactRequestResponse { get; set; }
        public Nullable<long> IDClient { get; set; }
        public string Data { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// CreateDate is nullable here, so a row can have no creation time.
        /// </summary>
        public Nullable<System.DateTime> CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateProgID { get; set; }
    }
}
