/*
 * Declares the wire shapes of three remote services for WCF: a reply envelope and an article
 * criterion for the discount service, a reply envelope for the purchase service, and the request
 * and reply of the LifeMiles miles post. DataContractSerializer maps the data contract classes and
 * reads and writes only the members marked DataMember. The LifeMiles pair are message contracts
 * instead. Each carries a single string as its whole body, inside a named wrapper element.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Lanlanix.JalleBex.srv_Discount
{
    [DataContract]
    public class Message
    {
    }

    [DataContract]
    public class ResponseObject
    {
        [DataMember]
        public bool Ok { get; set; }
        [DataMember]
        public Message[] Messages { get; set; }
        [DataMember]
        public object Value { get; set; }
    }

    [DataContract]
    public class Criterio
    {
        [DataMember]
        public InfoArticulo[] ListaArticulos { get; set; }
    }

    [DataContract]
    public class InfoArticulo
    {
        [DataMember]
        public string Articulo { get; set; }
        /// <summary>
        /// The three discounts are nullable, so a discount that a reply leaves out stays null
        /// instead of reading as 0.
        /// </summary>
        [DataMember]
        public float? DescConvenio { get; set; }
        [DataMember]
        public float? DescCorporativo { get; set; }
        [DataMember]
        public float? DescProveedor { get; set; }
    }
}

namespace Lanlanix.JalleBex.srv_Purchase
{
    [DataContract]
    public class Message
    {
    }

    [DataContract]
    public class Factura
    {
    }

    [DataContract]
    public class ResponseObject
    {
        [DataMember]
        public bool Ok { get; set; }
        [DataMember]
        public Message[] Messages { get; set; }
        [DataMember]
        public object Value { get; set; }
    }
}

namespace Lanlanix.JalleBex.srv_LifeMiles
{
    [MessageContract(WrapperName = "postMilesStr", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class postMilesStrRequest
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string pMilesPostingRequest;
    }

    [MessageContract(WrapperName = "postMilesStrResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class postMilesStrResponse
    {
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public string postMilesStrResult;
    }
}
