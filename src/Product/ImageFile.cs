using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlanix.JalleBex.Product
{
    /// <summary>
    /// Image of a product or an exchange, read from the XML the procedures return.
    /// </summary>
    [DataContract]
    [XmlRoot(ElementName = "ImageFile", IsNullable = false)]
    public class ImageFile
    {
        [DataMember]
        [XmlAttribute()]
        public string URL { get; set; }
    }
}
