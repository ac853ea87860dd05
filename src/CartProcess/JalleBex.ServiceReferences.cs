using System;
using System.Configuration;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;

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

    /// <summary>
    /// Client of the miles posting service. .NET has no endpoint configuration, so the client
    /// builds its SOAP 1.2 binding and reads the address from the app setting named like the endpoint.
    /// </summary>
    public class PostMilesProxyPortTypeClient : ClientBase<PostMilesProxyPortType>
    {
        public PostMilesProxyPortTypeClient(string endpointConfigurationName)
            : base(new CustomBinding(new TextMessageEncodingBindingElement(MessageVersion.Soap12, System.Text.Encoding.UTF8), new HttpTransportBindingElement()),
                   new EndpointAddress(ConfigurationManager.AppSettings[endpointConfigurationName]))
        {
        }

        public string postMilesStr(string pMilesPostingRequest)
        {
            return Channel.postMilesStr(new postMilesStrRequest { pMilesPostingRequest = pMilesPostingRequest }).postMilesStrResult;
        }
    }
}
