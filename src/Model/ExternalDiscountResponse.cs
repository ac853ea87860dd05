/*
 * Records the request and response text for one cart, keyed by a Guid cart id, with the response
 * also held as XML and creation audit fields.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public class ExternalDiscountResponse
    {
        public System.Guid IDCart { get; set; }
        public string Request { get; set; }
        public string Response { get; set; }
        public string ResponseXML { get; set; }
        public System.DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateProgId { get; set; }
    }
}
