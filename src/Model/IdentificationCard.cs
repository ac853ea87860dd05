/*
 * Records an identification value with audit stamps. CreateDate is not nullable and defaults to
 * DateTime.MinValue, while a null UpdateDate marks a record with no update stamp.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class IdentificationCard
    {
        public string Identification { get; set; }
        public System.DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateProgId { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public string UpdateUserId { get; set; }
        public string UpdateProgId { get; set; }
    }
}
