/*
 * Pairs a product type id with a name for Product.ProductTypes, and both values are written as XML
 * attributes and data members.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlanix.JalleBex.Product
{
    [DataContract]
    [XmlRoot(ElementName = "ProductByProductType", IsNullable = true)]
    public class ProductByProductType
    {
       /// <summary>
       /// The id is a byte, so it can hold only 0 to 255. _name starts as null, unlike the
       /// empty-string defaults in the other product classes.
       /// </summary>
       private byte _iDProductType;
       private string _name;

       [DataMember]
       [XmlAttribute()]
       public byte IDProductType
       {
           get
           {
               return this._iDProductType;
           }
           set
           {
               this._iDProductType = value;
           }
       }
       [DataMember]
       [XmlAttribute()]
       public string Name
       {
           get
           {
               return this._name;
           }
           set
           {
               this._name = value;
           }
       }
    }
}
