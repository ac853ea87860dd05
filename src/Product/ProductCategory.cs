/*
 * Describes one category in Product.Categories: its name and id, a color id, the parent's id and
 * name, and a priority, each written as an XML attribute and data member. Values are stored as
 * set; nothing here keeps ParentName in step with IDProductCategoryParent or orders categories by
 * Priority.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlanix.JalleBex.Product
{
    [DataContract]
    [XmlRoot(ElementName = "ProductCategory", IsNullable = false)]
    public class ProductCategory
    {
       /// <summary>
       /// _name and _parentName start as empty strings, and the int fields default to 0.
       /// </summary>
       private string _name=string.Empty;
       private int _iDProductCategory;
       private int _iDColor;
       /// <summary>
       /// The parent is held only by id and name, not as an object reference, so building a tree
       /// means matching IDProductCategoryParent against other categories' IDProductCategory.
       /// </summary>
       private int _iDProductCategoryParent;
       private int _priority;
       private string _parentName=string.Empty;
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
       [DataMember]
       [XmlAttribute()]
       public int IDProductCategory 
       {
           get
           {
               return this._iDProductCategory;
           }
           set
           {
               this._iDProductCategory = value;
           }
       }
       /// <summary>
       /// IDColor is a plain number, and no lookup is done on it here.
       /// </summary>
       [DataMember]
       [XmlAttribute()]
       public int IDColor 
       {
           get
           {
               return this._iDColor;
           }
           set
           {
               this._iDColor = value;
           }
       }
       [DataMember]
       [XmlAttribute()]
       public int IDProductCategoryParent 
       {
           get
           {
               return this._iDProductCategoryParent;
           }
           set
           {
               this._iDProductCategoryParent = value;
           }
       }
       [DataMember]
       [XmlAttribute()]
       public int Priority 
       {
           get
           {
               return this._priority;
           }
           set
           {
               this._priority = value;
           }
       }
       [DataMember]
       [XmlAttribute()]
       public string ParentName 
       {
           get
           {
               return this._parentName;
           }
           set
           {
               this._parentName = value;
           }
       }
    }
}
