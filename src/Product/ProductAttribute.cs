/*
 * Describes one entry of Product.ProductAttributes: a name and description, the price it adds, its
 * own taxed and discounted prices, an id, a SKU, promotion texts and availability. Like Product,
 * it is a data contract whose properties are written as XML attributes, and every property is a
 * plain field wrapper except IsAvailable. As a root element it is named ProductCategory, the same
 * name that the ProductCategory class uses.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlanix.JalleBex.Product
{
    [DataContract]
    [XmlRoot(ElementName = "ProductCategory", IsNullable = true)]
    public class ProductAttribute
    {
       /// <summary>
       /// The text fields start empty (_sku as ""), so unset text reads as an empty string, not
       /// null.
       /// </summary>
       private string _name=string.Empty;
       /// <summary>
       /// AddedPrice is only stored; nothing here adds it to a product price or to PriceWithTaxes.
       /// </summary>
       private decimal _addedPrice;
       private decimal _priceWithTaxes;
       private decimal _priceWithDiscount;
       private decimal _taxes;
       private int _iDProductAttribute;
       /// <summary>
       /// Both availability flags default to false, so a new attribute reads as unavailable until
       /// both are set true.
       /// </summary>
       private bool _isShopAvailable;
       private bool _isAvailable;
       private string _sku="";
       private string _promotionDescription = string.Empty;
       private string _dynamic = string.Empty;
       private string _description = string.Empty;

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
        public decimal AddedPrice 
        {
            get
            {
                return this._addedPrice;
            }
            set
            {
                this._addedPrice = value;
            }
        }
        /// <summary>
        /// With _isAvailable true and IsShopAvailable false, this reads false, and a serialized
        /// copy stores that false in its own flag.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public bool IsAvailable 
        {
            get
            {
                // Reading this folds IsShopAvailable in; the stored flag is left as it was set.
                return this._isAvailable && this.IsShopAvailable;
            }
            set
            {
                this._isAvailable = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public decimal PriceWithTaxes 
        {
            get
            {
                return this._priceWithTaxes;
            }
            set
            {
                this._priceWithTaxes = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public decimal Taxes 
        {
            get
            {
                return this._taxes;
            }
            set
            {
                this._taxes = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public int IDProductAttribute 
        {
            get
            {
                return this._iDProductAttribute;
            }
            set
            {
                this._iDProductAttribute = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public bool IsShopAvailable 
        {
            get
            {
                return this._isShopAvailable;
            }
            set
            {
                this._isShopAvailable = value;
            }
        }
        /// <summary>
        /// PriceWithDiscount, PriceWithTaxes and Taxes are independent stored values; none of them
        /// is computed from another in this class.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public decimal PriceWithDiscount
        {
            get
            {
                return this._priceWithDiscount;
            }
            set
            {
                this._priceWithDiscount = value;
            }
        }
        /// <summary>
        /// SKU is not checked against the owning Product's SKU.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public string SKU
        {
            get
            {
                return this._sku;
            }
            set
            {
                this._sku = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public string PromotionDescription
        {
            get
            {
                return this._promotionDescription;
            }
            set
            {
                this._promotionDescription = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public string Dynamic
        {
            get
            {
                return this._dynamic;
            }
            set
            {
                this._dynamic = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }
    }
}
