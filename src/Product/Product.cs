/*
 * Describes a catalog product as a data contract that is also XML-serializable, carrying prices,
 * availability flags, purchase limits and nested lists of categories, attributes, images and
 * types. Its list-returning methods each open a PELNEVOCartEntities context for one call, take the
 * first string the database routine yields, and pass it to XMLManager.LoadCartByXML to build the
 * result, returning an empty list when no XML comes back. The recommendation methods return that
 * first string unchanged and log failures through ErrorHandler, returning an empty string instead
 * of throwing. No method reads the instance's own fields, so a blank Product is enough to call
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Lanlanix.Shared.Utilities;
using BLEcommerce.Config.Error;
using Lanlanix.JalleBex.Model;

namespace Lanlanix.JalleBex.Product
{
    /// <summary>
    /// With XmlSerializer, the properties marked XmlAttribute become attributes of the Product
    /// element, while the four list properties become child elements.
    /// </summary>
    [DataContract]
    [XmlRoot(ElementName = "Product", IsNullable = false)]
    public class Product
    {
        /// <summary>
        /// The four list fields start as empty lists, so a new Product exposes non-null collections
        /// until a setter assigns null.
        /// </summary>
        private List<ProductCategory> _categories = new List<ProductCategory>();
        /// <summary>
        /// The string fields start empty (_sku as ""), so unset text reads as an empty string, not
        /// null.
        /// </summary>
        private string _name = string.Empty;
        private string _uRL = string.Empty;

        /// <summary>
        /// The price fields are stored independently: nothing in this class derives PriceWithTaxes,
        /// Taxes or PriceWithDiscount from BasePrice or PercentDiscountRate, so they agree only if
        /// whoever sets them makes them agree.
        /// </summary>
        private decimal _basePrice;
        private decimal _priceWithTaxes;
        private decimal _taxes;
        private int _iDProduct;
        /// <summary>
        /// All three availability fields default to false, so a new Product reads as unavailable
        /// until every one of them is set true.
        /// </summary>
        private bool _isAvailable;
        private bool _isCurrentlyTimeAvailable;
        private bool _isShopAvailable;
        private decimal _priceWithDiscount;
        
        private List<ProductAttribute> _productAttributes = new List<ProductAttribute>();
        private List<ImageFile> _productImages = new List<ImageFile>();
        private List<ProductByProductType> _productTypes = new List<ProductByProductType>();
        private int _iDProductBrand;
        private decimal _percentDiscountRate;
        private string _sku="";
        private decimal _globalRate;
        private int _votesQuantity;
        private string _promotionDescription = string.Empty;
        private string _dynamic = string.Empty;
        /// <summary>
        /// Both limits default to 0 and are never compared with each other or enforced in this
        /// class.
        /// </summary>
        private int _MaxToPurchase;
        private int _minToPurchase;
		private bool _isRecipeRequired;
        private bool _ShowDiscount;
        private bool _notForSale;
        private bool _isFlashSale;
        private bool _appliesToCombo;

        [DataMember]
        [XmlAttribute()]
        public decimal BasePrice
        {
            get
            {
                return this._basePrice;
            }
            set
            {
                this._basePrice = value;
            }
        }

        /// <summary>
        /// The setter stores the caller's list reference without copying it, so later changes to
        /// that list show up in this Product.
        /// </summary>
        [DataMember]
        public List<ProductCategory> Categories
        {
            get
            {
                return this._categories;
            }
            set
            {
                this._categories = value;
            }
        }
        
        [DataMember]
        [XmlAttribute()]
        public int IDProduct
        {
            get
            {
                return this._iDProduct;
            }
            set
            {
                this._iDProduct = value;
            }
        }
        /// <summary>
        /// Because the getter returns the combined value and the setter stores whatever it
        /// receives, a serialize-then-deserialize round trip writes the combined value back. For
        /// example, with _isAvailable true, time true and shop false, the property reads false and
        /// the copy stores false in its own flag.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public bool IsAvailable
        {
            get
            {
                // Reading this folds IsCurrentlyTimeAvailable and IsShopAvailable in; the stored
                // flag is left as it was set.
                return this._isAvailable && this.IsCurrentlyTimeAvailable && this.IsShopAvailable;
            }
            set
            {
                this._isAvailable = value;
            }
        }
        /// <summary>
        /// This flag and IsShopAvailable both feed IsAvailable; if either one is false, IsAvailable
        /// reads false whatever its own stored flag holds.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public bool IsCurrentlyTimeAvailable
        {
            get
            {
                return this._isCurrentlyTimeAvailable;
            }
            set
            {
                this._isCurrentlyTimeAvailable = value;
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
        public List<ProductAttribute> ProductAttributes
        {
            get
            {
                return this._productAttributes;
            }
            set
            {
                this._productAttributes = value;
            }
        }        
        [DataMember]
        public List<ImageFile> ProductImages
        {
            get
            {
                return this._productImages;
            }
            set
            {
                this._productImages = value;
            }
        }
        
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
        public List<ProductByProductType> ProductTypes
        {
            get
            {
                return this._productTypes;
            }
            set
            {
                this._productTypes = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public int IDProductBrand
        {
            get
            {
                return this._iDProductBrand;
            }
            set
            {
                this._iDProductBrand = value;
            }
        }
        /// <summary>
        /// The rate is stored as given; nothing here checks its range or applies it to a price.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public decimal PercentDiscountRate
        {
            get
            {
                return this._percentDiscountRate;
            }
            set
            {
                this._percentDiscountRate = value;
            }
        }
        /// <summary>
        /// SKU starts as "" rather than null, and its format is not checked.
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
        /// <summary>
        /// GlobalRate is a stored value; it is not recomputed from VotesQuantity here.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public decimal GlobalRate
        {
            get
            {
                return this._globalRate;
            }
            set
            {
                this._globalRate = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public int VotesQuantity
        {
            get
            {
                return this._votesQuantity;
            }
            set
            {
                this._votesQuantity = value;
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
        public string URL
        {
            get
            {
                return this._uRL;
            }
            set
            {
                this._uRL = value;
            }
        }
        /// <summary>
        /// A MinToPurchase above MaxToPurchase is not rejected.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public int MaxToPurchase
        {
            get
            {
                return this._MaxToPurchase;
            }
            set
            {
                this._MaxToPurchase = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public int MinToPurchase
        {
            get
            {
                return this._minToPurchase;
            }
            set
            {
                this._minToPurchase = value;
            }
        }
        /// <summary>
        /// IsRecipeRequired is only stored; neither IsAvailable nor the query methods read it.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public bool IsRecipeRequired
        {
            get
            {
                return this._isRecipeRequired;
            }
            set
            {
                this._isRecipeRequired = value;
            }
        }

        /// <summary>
        /// ShowDiscount does not gate PriceWithDiscount or PercentDiscountRate; both return their
        /// values whatever this flag holds.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public bool ShowDiscount
        {
            get
            {
                return this._ShowDiscount;
            }
            set
            {
                this._ShowDiscount = value;
            }
        }

        /// <summary>
        /// IsAvailable does not read NotForSale, so a product can report available and not for sale
        /// at the same time.
        /// </summary>
        [DataMember]
        [XmlAttribute()]
        public bool NotForSale
        {
            get
            {
                return this._notForSale;
            }
            set
            {
                this._notForSale = value;
            }
        }
        [DataMember]
        [XmlAttribute()]
        public bool IsFlashSale
        {
            get
            {
                return this._isFlashSale;
            }
            set
            {
                this._isFlashSale = value;
            }
        }

        [DataMember]
        [XmlAttribute()]
        public bool AppliesToCombo
        {
            get
            {
                return this._appliesToCombo;
            }
            set
            {
                this._appliesToCombo = value;
            }
        }
        /// <summary>
        /// Passes shop, a fixed 0, delivery method, category, product and FilterTop to
        /// GetAllActiveReducedProductByCategory in that order; with all defaults, every filter
        /// argument is 0.
        /// </summary>
        public List<Product> GetAllReducedProductsByFilter(short pIDProductCategory = 0, int pIdShop = 0, int pIdDeliveryMethod = 0, int pIdProduct = 0, int FilterTop = 0)
        {
            try
            {
                using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
                {
                    // FirstOrDefault yields null when the routine returns no rows, and both null
                    // and "" lead to an empty list.
                    string xmlReturn = cartContext.GetAllActiveReducedProductByCategory(pIdShop, 0, pIdDeliveryMethod, pIDProductCategory, pIdProduct, FilterTop).FirstOrDefault();
                    if (xmlReturn != null && xmlReturn != "")
                    {
                        return XMLManager.LoadCartByXML<List<Product>>(xmlReturn);
                    }
                    else
                    {
                        return new List<Product>();
                    }
                }
            }
            catch (Exception ex)
            {
                // By this point the using block has already disposed of the context, and the
                // exception goes on to the caller without being logged.
                throw ex;
            }
        }
        /// <summary>
        /// Follows the same flow as GetAllReducedProductsByFilter, except that the last argument is
        /// the brands string, passed as given, and no row-limit argument is sent.
        /// </summary>
        public List<Product> GetAllActiveReducedProductByCategoryAndBrand(string brands, short pIDProductCategory = 0, int pIdShop = 0, int pIdDeliveryMethod = 0, int pIdProduct = 0)
        {
            try
            {
                using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
                {
                    string xmlReturn = cartContext.GetAllActiveReducedProductByCategoryAndBrand(pIdShop, 0, pIdDeliveryMethod, pIDProductCategory, pIdProduct, brands).FirstOrDefault();
                    // As in GetAllReducedProductsByFilter, both null and "" give an empty list.
                    if (xmlReturn != null && xmlReturn != "")
                    {
                        return XMLManager.LoadCartByXML<List<Product>>(xmlReturn);
                    }
                    else
                    {
                        return new List<Product>();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception reaches the caller unlogged, as in GetAllReducedProductsByFilter.
                throw ex;
            }
        }
        /// <summary>
        /// There is no try/catch, so database and deserialization errors reach the caller. An empty
        /// string is passed on to LoadCartByXML, and only null short-circuits to an empty list.
        /// </summary>
        public List<Product> GetProductsByPhoneticSearch(string argument, int ProductCategory = 0)
        {
            using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
            {
                string xmlReturn = cartContext.PhoneticSearchReducedProduct(argument, ProductCategory).FirstOrDefault();
                if (xmlReturn != null)
                {
                    return XMLManager.LoadCartByXML<List<Product>>(xmlReturn);
                }
                else
                {
                    return new List<Product>();
                }
            }
        }
        /// <summary>
        /// Follows the same flow as GetProductsByPhoneticSearch, but against
        /// PhoneticSearchReducedProductLink and with pType as the second argument.
        /// </summary>
        public List<Product> PhoneticSearchReducedProductLink(string argument, int pType = 0)
        {
            using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
            {
                string xmlReturn = cartContext.PhoneticSearchReducedProductLink(argument, pType).FirstOrDefault();
                if (xmlReturn != null)
                {
                    return XMLManager.LoadCartByXML<List<Product>>(xmlReturn);
                }
                else
                {
                    return new List<Product>();
                }
            }
        }
        /// <summary>
        /// Uses the same null-only check, but the list's element type is BLCart.Product.Product
        /// rather than this class.
        /// </summary>
        public List<BLCart.Product.Product> GetMolecule(string pSKU)
        {
            using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
            {
                string xmlReturn = cartContext.GetMolecule(pSKU).FirstOrDefault();
                if (xmlReturn != null)
                {
                    return XMLManager.LoadCartByXML<List<BLCart.Product.Product>>(xmlReturn);
                }
                else
                {
                    return new List<BLCart.Product.Product>();
                }
            }
        }

        /// <summary>
        /// Returns the first row's string, or "" when that row is "" or when any step throws.
        /// </summary>
        public string GetRecommendedProductsBySku(string argument, int? top)
        {
            string responseXML = "";
            try
            {
                using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
                {
                    // ToList reads every row while the context is still open, though only the
                    // first row is used.
                    List<string> tmpResponseXML = cartContext.GetRecommendedProductsBySku(argument, top).ToList();
                    if (tmpResponseXML != null && tmpResponseXML[0]!="")
                    {
                        responseXML = tmpResponseXML[0];
                    }
                }
                return responseXML;
            }
            catch (Exception ex)
            {
                // Writes two log entries: a new exception naming the method and its arguments,
                // then the original exception. For argument "ABC" and top 5, the first message
                // ends with "ABC | 5"; a null top leaves "ABC | ".
                ErrorHandler eh = new ErrorHandler();
                Exception ex2 = new Exception("Error al GetRecommendedProductsBySku: " + argument + " | " + top);
                eh.ErrorLog(ex2);
                eh.ErrorLog(ex);
                return responseXML;
            }
        }
        /// <summary>
        /// Follows the same flow as GetRecommendedProductsBySku, with a cart id as the argument;
        /// its log message names GetRecommendedProductsByIDCart.
        /// </summary>
        public string GetRecommendedProductsByIDCart(string argument, int? top)
        {
            string responseXML = "";
            try
            {
                using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
                {
                    // As in the SKU variant, every row is read before the context closes, and only
                    // the first is kept.
                    List<string> tmpResponseXML = cartContext.GetRecommendedProductsByIDCart(argument, top).ToList();
                    if (tmpResponseXML != null && tmpResponseXML[0]!="")
                    {
                        responseXML = tmpResponseXML[0];
                    }
                }
                return responseXML;
            }
            catch (Exception ex)
            {
                ErrorHandler eh = new ErrorHandler();
                Exception ex2 = new Exception("Error al GetRecommendedProductsByIDCart: " + argument + " | " + top);
                eh.ErrorLog(ex2);
                eh.ErrorLog(ex);
                return responseXML;
            }
        }
        /// <summary>
        /// Returns the routine's first row string, or "" on failure, logging the argument the same
        /// way the two recommendation readers do.
        /// </summary>
        public string InsertRecommendedProductLog(string argument)
        {
            string responseXML = "";
            try
            {
                using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
                {
                    List<string> tmpResponseXML = cartContext.InsertRecommendedProductLog(argument).ToList();
                    if (tmpResponseXML != null && tmpResponseXML[0] != "")
                    {
                        responseXML = tmpResponseXML[0];
                    }
                }
                
                return responseXML;
            }
            catch (Exception ex)
            {
                ErrorHandler eh = new ErrorHandler();
                Exception ex2 = new Exception("Error al InsertRecommendedProductLog: " + argument);
                eh.ErrorLog(ex2);
                eh.ErrorLog(ex);
                return responseXML;
            }
        }
        /// <summary>
        /// Being static, it needs no Product instance. The purchase id reaches the routine as text
        /// via ToString, so 42 becomes "42". The result is true only when the returned count is
        /// above 0, and any exception is logged and yields false.
        /// </summary>
        public static bool SetRecommendedProductAsCompleted(long IDPurchase, string IDCart, string userID)
        {
            int count = 0;
            try
            {
                using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
                {
                    count = cartContext.SetRecommendedProductAsCompleted(IDPurchase.ToString(), IDCart, userID);
                }
                return count > 0;
            }
            catch (Exception ex)
            {
                ErrorHandler eh = new ErrorHandler();
                eh.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same flow as GetProductsByPhoneticSearch, but against
        /// PhoneticSearchReducedProductAPIS.
        /// </summary>
        public List<Product> GetProductsByPhoneticSearchAPIS(string argument, int ProductCategory = 0)
        {
            using (PELNEVOCartEntities cartContext = new PELNEVOCartEntities())
            {
                string xmlReturn = cartContext.PhoneticSearchReducedProductAPIS(argument, ProductCategory).FirstOrDefault();
                if (xmlReturn != null)
                {
                    return XMLManager.LoadCartByXML<List<Product>>(xmlReturn);
                }
                else
                {
                    return new List<Product>();
                }
            }
        }
    }
}
