/*
 * Gives the rest of the program one database session object that both exposes entity sets for LINQ
 * queries and wraps each mapped database routine as a typed C# method. Every wrapper follows the
 * same path: each argument becomes an ObjectParameter, carrying the value when one is given and a
 * typed NULL when it is absent. ObjectContext.ExecuteFunction then runs the import of that name
 * and returns either an affected-row count or a result set, materialized as strings, nullable
 * booleans or result classes. These routine calls run at once and are independent of the change
 * tracker, so entity edits made through the sets are written only by SaveChanges. As DbContext
 * requires, an instance is meant to be short-lived and used from one thread at a time.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Core.Objects;

namespace Lanlanix.JalleBex.Model
{
    /// <summary>
    /// Entity Framework 6 context whose routine wrappers all reach the same underlying
    /// ObjectContext, so calls and set queries made on one instance share its connection and
    /// metadata.
    /// </summary>
    public class PELNEVOCartEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework read the connection string from the application
        /// configuration and throw if that entry is absent, instead of creating one by convention.
        /// That entry must also supply the model metadata, because OnModelCreating refuses to build
        /// the model from code.
        /// </summary>
        public PELNEVOCartEntities()
            : base("name=PELNEVOCartEntities")
        {
        }

        /// <summary>
        /// Reached only if Entity Framework tries to build the model by Code First conventions.
        /// Throwing here stops that, so the context works only when the model comes from the
        /// mapping metadata named by the connection string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Runs the ProcessExchanges import with no parameters. It returns the affected-row count
        /// reported by the database command, not a result set.
        /// </summary>
        public virtual int ProcessExchanges()
        {
            // The cast to IObjectContextAdapter reaches the ObjectContext that DbContext wraps,
            // and that is where function imports can be executed by name. The quoted name must
            // match an import in the model, otherwise ExecuteFunction throws instead of running
            // anything.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ProcessExchanges");
        }
    
        /// <summary>
        /// Returns one string column per row. The six filters pass through untouched, so any of
        /// them can be null and the routine alone decides how a NULL filter affects the rows.
        /// filtertop is only forwarded; no row limit is applied in C#.
        /// </summary>
        public virtual ObjectResult<string> GetAllActiveReducedProductByCategory(Nullable<int> pidshop, Nullable<int> pidshoptype, Nullable<int> piddeliverymethod, Nullable<int> pidproductcategory, Nullable<int> pidproduct, Nullable<int> filtertop)
        {
            // Every parameter below is built the same way. A value yields a parameter that carries
            // it, while null yields a parameter with only a CLR type, which is sent as a typed
            // database NULL. For example, pidshop = 3 sends 3, and pidshop = null sends NULL typed
            // as int. The quoted string, not the C# argument name, is what must match the import's
            // parameter.
            var pidshopParameter = pidshop.HasValue ?
                new ObjectParameter("pidshop", pidshop) :
                new ObjectParameter("pidshop", typeof(int));
    
            var pidshoptypeParameter = pidshoptype.HasValue ?
                new ObjectParameter("pidshoptype", pidshoptype) :
                new ObjectParameter("pidshoptype", typeof(int));
    
            var piddeliverymethodParameter = piddeliverymethod.HasValue ?
                new ObjectParameter("piddeliverymethod", piddeliverymethod) :
                new ObjectParameter("piddeliverymethod", typeof(int));
    
            var pidproductcategoryParameter = pidproductcategory.HasValue ?
                new ObjectParameter("pidproductcategory", pidproductcategory) :
                new ObjectParameter("pidproductcategory", typeof(int));
    
            var pidproductParameter = pidproduct.HasValue ?
                new ObjectParameter("pidproduct", pidproduct) :
                new ObjectParameter("pidproduct", typeof(int));
    
            var filtertopParameter = filtertop.HasValue ?
                new ObjectParameter("filtertop", filtertop) :
                new ObjectParameter("filtertop", typeof(int));
    
            // ObjectResult<string> is backed by an open data reader. It can be enumerated only
            // once, and it should be enumerated or disposed promptly so the connection is
            // released. Copy it with ToList() when the rows are needed more than once.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetAllActiveReducedProductByCategory", pidshopParameter, pidshoptypeParameter, piddeliverymethodParameter, pidproductcategoryParameter, pidproductParameter, filtertopParameter);
        }
    
        /// <summary>
        /// The parameter is typed Int64 in both branches, so a missing id still reaches the routine
        /// as a typed NULL. The string rows come back exactly as produced, with no parsing here.
        /// </summary>
        public virtual ObjectResult<string> GetXMLPurchase(Nullable<long> idpurchase)
        {
            var idpurchaseParameter = idpurchase.HasValue ?
                new ObjectParameter("Idpurchase", idpurchase) :
                new ObjectParameter("Idpurchase", typeof(long));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetXMLPurchase", idpurchaseParameter);
        }
    
        /// <summary>
        /// Both ids are plain strings here, although several other methods take the cart id as a
        /// Guid. The values are sent verbatim, so the caller must format them as the routine
        /// expects. The return value is the affected-row count.
        /// </summary>
        public virtual int UpdateInventoryID(string iDPurchase, string iDCart)
        {
            var iDPurchaseParameter = iDPurchase != null ?
                new ObjectParameter("IDPurchase", iDPurchase) :
                new ObjectParameter("IDPurchase", typeof(string));
    
            var iDCartParameter = iDCart != null ?
                new ObjectParameter("IDCart", iDCart) :
                new ObjectParameter("IDCart", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("UpdateInventoryID", iDPurchaseParameter, iDCartParameter);
        }
    
        /// <summary>
        /// No parameters; each string row comes back as the routine produced it, and the
        /// single-enumeration rule of ObjectResult applies.
        /// </summary>
        public virtual ObjectResult<string> GetAllExchange()
        {
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetAllExchange");
        }
    
        /// <summary>
        /// Rows materialize into GetProductInventory_Result by column name, so every property of
        /// that class needs a same-named column in the routine's output, or materialization throws.
        /// productsSKU and productsQuantity are opaque strings here, and any pairing or delimiter
        /// between the two lists is left to the routine.
        /// </summary>
        public virtual ObjectResult<GetProductInventory_Result> GetProductInventory(Nullable<int> iDShop, Nullable<int> iDAddress, Nullable<int> iDDeliveryMethod, string productsSKU, string productsQuantity, string iDCart)
        {
            var iDShopParameter = iDShop.HasValue ?
                new ObjectParameter("IDShop", iDShop) :
                new ObjectParameter("IDShop", typeof(int));
    
            var iDAddressParameter = iDAddress.HasValue ?
                new ObjectParameter("IDAddress", iDAddress) :
                new ObjectParameter("IDAddress", typeof(int));
    
            var iDDeliveryMethodParameter = iDDeliveryMethod.HasValue ?
                new ObjectParameter("IDDeliveryMethod", iDDeliveryMethod) :
                new ObjectParameter("IDDeliveryMethod", typeof(int));
    
            // Neither list string is validated, trimmed or split. An empty string is sent as an
            // empty value, not as NULL, so the routine can tell "no list" from "empty list".
            var productsSKUParameter = productsSKU != null ?
                new ObjectParameter("ProductsSKU", productsSKU) :
                new ObjectParameter("ProductsSKU", typeof(string));
    
            var productsQuantityParameter = productsQuantity != null ?
                new ObjectParameter("ProductsQuantity", productsQuantity) :
                new ObjectParameter("ProductsQuantity", typeof(string));
    
            var iDCartParameter = iDCart != null ?
                new ObjectParameter("IDCart", iDCart) :
                new ObjectParameter("IDCart", typeof(string));
    
            // Parameters are passed in the same order as they were built above; the result class
            // is the only thing that distinguishes this call from
            // GetProductsInventoryWithoutInventory.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetProductInventory_Result>("GetProductInventory", iDShopParameter, iDAddressParameter, iDDeliveryMethodParameter, productsSKUParameter, productsQuantityParameter, iDCartParameter);
        }
    
        /// <summary>
        /// Forwards a free-text search term and an optional category. No escaping happens in C#
        /// because the term travels as a parameter value rather than being spliced into SQL text.
        /// </summary>
        public virtual ObjectResult<string> PhoneticSearchReducedProduct(string argument, Nullable<int> productcategory)
        {
            var argumentParameter = argument != null ?
                new ObjectParameter("argument", argument) :
                new ObjectParameter("argument", typeof(string));
    
            var productcategoryParameter = productcategory.HasValue ?
                new ObjectParameter("productcategory", productcategory) :
                new ObjectParameter("productcategory", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("PhoneticSearchReducedProduct", argumentParameter, productcategoryParameter);
        }
    
        /// <summary>
        /// Shares the first five parameter names and types with
        /// GetAllActiveReducedProductByCategory. Only the sixth differs: a brands string, forwarded
        /// verbatim, takes the place of the int filtertop.
        /// </summary>
        public virtual ObjectResult<string> GetAllActiveReducedProductByCategoryAndBrand(Nullable<int> pidshop, Nullable<int> pidshoptype, Nullable<int> piddeliverymethod, Nullable<int> pidproductcategory, Nullable<int> pidproduct, string brands)
        {
            var pidshopParameter = pidshop.HasValue ?
                new ObjectParameter("pidshop", pidshop) :
                new ObjectParameter("pidshop", typeof(int));
    
            var pidshoptypeParameter = pidshoptype.HasValue ?
                new ObjectParameter("pidshoptype", pidshoptype) :
                new ObjectParameter("pidshoptype", typeof(int));
    
            var piddeliverymethodParameter = piddeliverymethod.HasValue ?
                new ObjectParameter("piddeliverymethod", piddeliverymethod) :
                new ObjectParameter("piddeliverymethod", typeof(int));
    
            var pidproductcategoryParameter = pidproductcategory.HasValue ?
                new ObjectParameter("pidproductcategory", pidproductcategory) :
                new ObjectParameter("pidproductcategory", typeof(int));
    
            var pidproductParameter = pidproduct.HasValue ?
                new ObjectParameter("pidproduct", pidproduct) :
                new ObjectParameter("pidproduct", typeof(int));
    
            var brandsParameter = brands != null ?
                new ObjectParameter("brands", brands) :
                new ObjectParameter("brands", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetAllActiveReducedProductByCategoryAndBrand", pidshopParameter, pidshoptypeParameter, piddeliverymethodParameter, pidproductcategoryParameter, pidproductParameter, brandsParameter);
        }
    
        /// <summary>
        /// Nothing here checks the coupon, the SKU or the quantity, so a zero or negative quantity
        /// reaches the routine unchanged. The validation outcome comes back as
        /// ValidateAddGiftCertificateCuponToCart_Result rows.
        /// </summary>
        public virtual ObjectResult<ValidateAddGiftCertificateCuponToCart_Result> ValidateAddGiftCertificateCuponToCart(Nullable<System.Guid> idCart, string cupon, string sKU, Nullable<int> iDProduct, Nullable<int> iDAttribute, Nullable<int> quantity)
        {
            // The cart id is a Guid in this method, so a null idCart is sent as a NULL typed Guid
            // rather than as a string NULL.
            var idCartParameter = idCart.HasValue ?
                new ObjectParameter("idCart", idCart) :
                new ObjectParameter("idCart", typeof(System.Guid));
    
            var cuponParameter = cupon != null ?
                new ObjectParameter("cupon", cupon) :
                new ObjectParameter("cupon", typeof(string));
    
            // The parameter is named SKU while the C# argument is sKU; the quoted name is the one
            // the import must declare.
            var sKUParameter = sKU != null ?
                new ObjectParameter("SKU", sKU) :
                new ObjectParameter("SKU", typeof(string));
    
            var iDProductParameter = iDProduct.HasValue ?
                new ObjectParameter("IDProduct", iDProduct) :
                new ObjectParameter("IDProduct", typeof(int));
    
            var iDAttributeParameter = iDAttribute.HasValue ?
                new ObjectParameter("IDAttribute", iDAttribute) :
                new ObjectParameter("IDAttribute", typeof(int));
    
            var quantityParameter = quantity.HasValue ?
                new ObjectParameter("Quantity", quantity) :
                new ObjectParameter("Quantity", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<ValidateAddGiftCertificateCuponToCart_Result>("ValidateAddGiftCertificateCuponToCart", idCartParameter, cuponParameter, sKUParameter, iDProductParameter, iDAttributeParameter, quantityParameter);
        }
    
        /// <summary>
        /// Fetches discount rows for one product under a coupon, scoped to a cart Guid. A null
        /// argument is never short-circuited here; the routine receives NULL and decides the
        /// outcome.
        /// </summary>
        public virtual ObjectResult<GETProductDiscountFromDB_Result> GETProductDiscountFromDB(string coupon, Nullable<int> iDProduct, Nullable<System.Guid> idCart)
        {
            var couponParameter = coupon != null ?
                new ObjectParameter("Coupon", coupon) :
                new ObjectParameter("Coupon", typeof(string));
    
            var iDProductParameter = iDProduct.HasValue ?
                new ObjectParameter("IDProduct", iDProduct) :
                new ObjectParameter("IDProduct", typeof(int));
    
            var idCartParameter = idCart.HasValue ?
                new ObjectParameter("idCart", idCart) :
                new ObjectParameter("idCart", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GETProductDiscountFromDB_Result>("GETProductDiscountFromDB", couponParameter, iDProductParameter, idCartParameter);
        }
    
        /// <summary>
        /// Single string lookup; a null productsSKU is sent as NULL typed as string, and the result
        /// rows are strings.
        /// </summary>
        public virtual ObjectResult<string> GetBoxInventorySkus(string productsSKU)
        {
            var productsSKUParameter = productsSKU != null ?
                new ObjectParameter("ProductsSKU", productsSKU) :
                new ObjectParameter("ProductsSKU", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetBoxInventorySkus", productsSKUParameter);
        }
    
        /// <summary>
        /// Returns the affected-row count. The call runs immediately and bypasses SaveChanges, so
        /// discarding the context does not undo it unless an enclosing transaction is rolled back.
        /// </summary>
        public virtual int DeleteTempData(Nullable<System.Guid> idCart)
        {
            var idCartParameter = idCart.HasValue ?
                new ObjectParameter("idCart", idCart) :
                new ObjectParameter("idCart", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("DeleteTempData", idCartParameter);
        }
    
        /// <summary>
        /// Forwards one SKU string under the parameter name pSKU and returns string rows.
        /// </summary>
        public virtual ObjectResult<string> GetMolecule(string pSKU)
        {
            var pSKUParameter = pSKU != null ?
                new ObjectParameter("pSKU", pSKU) :
                new ObjectParameter("pSKU", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetMolecule", pSKUParameter);
        }
    
        /// <summary>
        /// Takes the same six parameters, names and types as GetProductInventory, but materializes
        /// into GetProductsInventoryWithoutInventory_Result. Each result class must keep matching
        /// its own routine's columns.
        /// </summary>
        public virtual ObjectResult<GetProductsInventoryWithoutInventory_Result> GetProductsInventoryWithoutInventory(Nullable<int> iDShop, Nullable<int> iDAddress, Nullable<int> iDDeliveryMethod, string productsSKU, string productsQuantity, string iDCart)
        {
            var iDShopParameter = iDShop.HasValue ?
                new ObjectParameter("IDShop", iDShop) :
                new ObjectParameter("IDShop", typeof(int));
    
            var iDAddressParameter = iDAddress.HasValue ?
                new ObjectParameter("IDAddress", iDAddress) :
                new ObjectParameter("IDAddress", typeof(int));
    
            var iDDeliveryMethodParameter = iDDeliveryMethod.HasValue ?
                new ObjectParameter("IDDeliveryMethod", iDDeliveryMethod) :
                new ObjectParameter("IDDeliveryMethod", typeof(int));
    
            var productsSKUParameter = productsSKU != null ?
                new ObjectParameter("ProductsSKU", productsSKU) :
                new ObjectParameter("ProductsSKU", typeof(string));
    
            var productsQuantityParameter = productsQuantity != null ?
                new ObjectParameter("ProductsQuantity", productsQuantity) :
                new ObjectParameter("ProductsQuantity", typeof(string));
    
            var iDCartParameter = iDCart != null ?
                new ObjectParameter("IDCart", iDCart) :
                new ObjectParameter("IDCart", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetProductsInventoryWithoutInventory_Result>("GetProductsInventoryWithoutInventory", iDShopParameter, iDAddressParameter, iDDeliveryMethodParameter, productsSKUParameter, productsQuantityParameter, iDCartParameter);
        }
    
        /// <summary>
        /// Same shape as GetXMLPurchase, with one Int64 id and string rows back; only the import
        /// that runs differs.
        /// </summary>
        public virtual ObjectResult<string> GetQualeDexXMLPurchase(Nullable<long> idpurchase)
        {
            var idpurchaseParameter = idpurchase.HasValue ?
                new ObjectParameter("Idpurchase", idpurchase) :
                new ObjectParameter("Idpurchase", typeof(long));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetQualeDexXMLPurchase", idpurchaseParameter);
        }
    
        /// <summary>
        /// Like PhoneticSearchReducedProduct, except that the optional int is sent under the name
        /// ptype instead of productcategory.
        /// </summary>
        public virtual ObjectResult<string> PhoneticSearchReducedProductLink(string argument, Nullable<int> ptype)
        {
            var argumentParameter = argument != null ?
                new ObjectParameter("argument", argument) :
                new ObjectParameter("argument", typeof(string));
    
            var ptypeParameter = ptype.HasValue ?
                new ObjectParameter("ptype", ptype) :
                new ObjectParameter("ptype", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("PhoneticSearchReducedProductLink", argumentParameter, ptypeParameter);
        }
    
        /// <summary>
        /// No paging defaults are applied in C#, so a null page or pagesize reaches the routine as
        /// NULL. For example, page 2 with pagesize 20 is sent exactly as 2 and 20, and any offset
        /// arithmetic is done by the routine.
        /// </summary>
        public virtual ObjectResult<GetRedemptionRules_Result> GetRedemptionRules(string argument, string status, Nullable<int> page, Nullable<int> pagesize)
        {
            var argumentParameter = argument != null ?
                new ObjectParameter("argument", argument) :
                new ObjectParameter("argument", typeof(string));
    
            var statusParameter = status != null ?
                new ObjectParameter("status", status) :
                new ObjectParameter("status", typeof(string));
    
            var pageParameter = page.HasValue ?
                new ObjectParameter("page", page) :
                new ObjectParameter("page", typeof(int));
    
            var pagesizeParameter = pagesize.HasValue ?
                new ObjectParameter("pagesize", pagesize) :
                new ObjectParameter("pagesize", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetRedemptionRules_Result>("GetRedemptionRules", argumentParameter, statusParameter, pageParameter, pagesizeParameter);
        }
    
        /// <summary>
        /// Parameters are identical to PhoneticSearchReducedProduct's, names included; only the
        /// import name differs.
        /// </summary>
        public virtual ObjectResult<string> PhoneticSearchReducedProductAPIS(string argument, Nullable<int> productcategory)
        {
            var argumentParameter = argument != null ?
                new ObjectParameter("argument", argument) :
                new ObjectParameter("argument", typeof(string));
    
            var productcategoryParameter = productcategory.HasValue ?
                new ObjectParameter("productcategory", productcategory) :
                new ObjectParameter("productcategory", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("PhoneticSearchReducedProductAPIS", argumentParameter, productcategoryParameter);
        }
    
        /// <summary>
        /// The score argument nPS is sent under the name NPS with no range check, so any int
        /// reaches the routine unchanged. The return value is the affected-row count.
        /// </summary>
        public virtual int InsertNPSInfo(string userId, string userName, Nullable<int> nPS)
        {
            var userIdParameter = userId != null ?
                new ObjectParameter("UserId", userId) :
                new ObjectParameter("UserId", typeof(string));
    
            var userNameParameter = userName != null ?
                new ObjectParameter("UserName", userName) :
                new ObjectParameter("UserName", typeof(string));
    
            var nPSParameter = nPS.HasValue ?
                new ObjectParameter("NPS", nPS) :
                new ObjectParameter("NPS", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("InsertNPSInfo", userIdParameter, userNameParameter, nPSParameter);
        }
    
        /// <summary>
        /// Six nullable booleans become typed bool parameters, so an unanswered question (null)
        /// stays distinct from an explicit false when it reaches the routine. The two strings are
        /// forwarded verbatim.
        /// </summary>
        public virtual int InsertSatisfactionSurvey(Nullable<bool> reshop, Nullable<bool> recommend, Nullable<bool> findAll, Nullable<bool> ready, Nullable<bool> packagingOk, Nullable<bool> productsOk, string missingProducts, string createProgId)
        {
            var reshopParameter = reshop.HasValue ?
                new ObjectParameter("reshop", reshop) :
                new ObjectParameter("reshop", typeof(bool));
    
            var recommendParameter = recommend.HasValue ?
                new ObjectParameter("recommend", recommend) :
                new ObjectParameter("recommend", typeof(bool));
    
            var findAllParameter = findAll.HasValue ?
                new ObjectParameter("findAll", findAll) :
                new ObjectParameter("findAll", typeof(bool));
    
            var readyParameter = ready.HasValue ?
                new ObjectParameter("ready", ready) :
                new ObjectParameter("ready", typeof(bool));
    
            var packagingOkParameter = packagingOk.HasValue ?
                new ObjectParameter("packagingOk", packagingOk) :
                new ObjectParameter("packagingOk", typeof(bool));
    
            var productsOkParameter = productsOk.HasValue ?
                new ObjectParameter("productsOk", productsOk) :
                new ObjectParameter("productsOk", typeof(bool));
    
            var missingProductsParameter = missingProducts != null ?
                new ObjectParameter("missingProducts", missingProducts) :
                new ObjectParameter("missingProducts", typeof(string));
    
            var createProgIdParameter = createProgId != null ?
                new ObjectParameter("CreateProgId", createProgId) :
                new ObjectParameter("CreateProgId", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("InsertSatisfactionSurvey", reshopParameter, recommendParameter, findAllParameter, readyParameter, packagingOkParameter, productsOkParameter, missingProductsParameter, createProgIdParameter);
        }
    
        /// <summary>
        /// The cart id is a string here, unlike the Guid taken by the discount methods. The address
        /// id is an optional int, and the rows map to GetInventoryShopsPoints_Result by column
        /// name.
        /// </summary>
        public virtual ObjectResult<GetInventoryShopsPoints_Result> GetInventoryShopsPoints(string idCart, Nullable<int> idAddress)
        {
            var idCartParameter = idCart != null ?
                new ObjectParameter("idCart", idCart) :
                new ObjectParameter("idCart", typeof(string));
    
            var idAddressParameter = idAddress.HasValue ?
                new ObjectParameter("idAddress", idAddress) :
                new ObjectParameter("idAddress", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetInventoryShopsPoints_Result>("GetInventoryShopsPoints", idCartParameter, idAddressParameter);
        }
    
        /// <summary>
        /// Keyed by cart Guid and returns string rows; a null idcart is sent as NULL typed Guid.
        /// </summary>
        public virtual ObjectResult<string> GetDiscountXMLPurchase(Nullable<System.Guid> idcart)
        {
            var idcartParameter = idcart.HasValue ?
                new ObjectParameter("idcart", idcart) :
                new ObjectParameter("idcart", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetDiscountXMLPurchase", idcartParameter);
        }
    
        /// <summary>
        /// Returns a single column of nullable booleans. A row holding database NULL materializes
        /// as null rather than false, so callers face three states: true, false and null.
        /// </summary>
        public virtual ObjectResult<Nullable<bool>> CleanExternalDiscount(Nullable<System.Guid> idcart)
        {
            var idcartParameter = idcart.HasValue ?
                new ObjectParameter("idcart", idcart) :
                new ObjectParameter("idcart", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<bool>>("CleanExternalDiscount", idcartParameter);
        }
    
        /// <summary>
        /// The parameter name here is idcartid, not the idcart used by the neighbouring methods;
        /// each quoted name must match its own import exactly.
        /// </summary>
        public virtual int ProcessExternalDiscount(Nullable<System.Guid> idcartid)
        {
            var idcartidParameter = idcartid.HasValue ?
                new ObjectParameter("idcartid", idcartid) :
                new ObjectParameter("idcartid", typeof(System.Guid));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("ProcessExternalDiscount", idcartidParameter);
        }
    
        /// <summary>
        /// Sends a cart id and a response payload, both as strings of any length, and gets nullable
        /// booleans back; null and false stay distinct in the result.
        /// </summary>
        public virtual ObjectResult<Nullable<bool>> DokkaInventoryProcess(string idcart, string response)
        {
            var idcartParameter = idcart != null ?
                new ObjectParameter("idcart", idcart) :
                new ObjectParameter("idcart", typeof(string));
    
            var responseParameter = response != null ?
                new ObjectParameter("response", response) :
                new ObjectParameter("response", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<Nullable<bool>>("DokkaInventoryProcess", idcartParameter, responseParameter);
        }
    
        /// <summary>
        /// One string argument goes in and string rows come back. Any coupon value is produced by
        /// the routine, not by C#.
        /// </summary>
        public virtual ObjectResult<string> GenerateSaveClientCoupon(string argument)
        {
            var argumentParameter = argument != null ?
                new ObjectParameter("argument", argument) :
                new ObjectParameter("argument", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GenerateSaveClientCoupon", argumentParameter);
        }
    
        /// <summary>
        /// The top count is only forwarded, and the cart id is a string. A null top is sent as NULL
        /// typed int, leaving the routine to decide the row count.
        /// </summary>
        public virtual ObjectResult<string> GetRecommendedProductsByIDCart(string idCart, Nullable<int> top)
        {
            var idCartParameter = idCart != null ?
                new ObjectParameter("idCart", idCart) :
                new ObjectParameter("idCart", typeof(string));
    
            var topParameter = top.HasValue ?
                new ObjectParameter("top", top) :
                new ObjectParameter("top", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetRecommendedProductsByIDCart", idCartParameter, topParameter);
        }
    
        /// <summary>
        /// Same parameter shape as GetRecommendedProductsByIDCart, except that the first value is a
        /// free argument string under the name argument instead of a cart id.
        /// </summary>
        public virtual ObjectResult<string> GetRecommendedProductsBySku(string argument, Nullable<int> top)
        {
            var argumentParameter = argument != null ?
                new ObjectParameter("argument", argument) :
                new ObjectParameter("argument", typeof(string));
    
            var topParameter = top.HasValue ?
                new ObjectParameter("top", top) :
                new ObjectParameter("top", typeof(int));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("GetRecommendedProductsBySku", argumentParameter, topParameter);
        }
    
        /// <summary>
        /// Although it is a write-style routine, it is mapped to return string rows rather than an
        /// affected-row count. The rows must be enumerated for the reader to be consumed.
        /// </summary>
        public virtual ObjectResult<string> InsertRecommendedProductLog(string argument)
        {
            var argumentParameter = argument != null ?
                new ObjectParameter("argument", argument) :
                new ObjectParameter("argument", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("InsertRecommendedProductLog", argumentParameter);
        }
    
        /// <summary>
        /// Three string ids are sent verbatim. The call returns the affected-row count and runs at
        /// once, outside SaveChanges.
        /// </summary>
        public virtual int SetRecommendedProductAsCompleted(string iDPurchase, string iDCart, string userID)
        {
            var iDPurchaseParameter = iDPurchase != null ?
                new ObjectParameter("IDPurchase", iDPurchase) :
                new ObjectParameter("IDPurchase", typeof(string));
    
            var iDCartParameter = iDCart != null ?
                new ObjectParameter("IDCart", iDCart) :
                new ObjectParameter("IDCart", typeof(string));
    
            var userIDParameter = userID != null ?
                new ObjectParameter("UserID", userID) :
                new ObjectParameter("UserID", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("SetRecommendedProductAsCompleted", iDPurchaseParameter, iDCartParameter, userIDParameter);
        }
    
        /// <summary>
        /// Replaces the separate SKU and quantity lists of GetProductInventory with a single
        /// ProductsJson string, which is not parsed or validated in C#. Rows map by column name to
        /// GetProductInventoryJSON_Result1.
        /// </summary>
        public virtual ObjectResult<GetProductInventoryJSON_Result1> GetProductInventoryJSON(Nullable<int> iDShop, Nullable<int> iDAddress, Nullable<int> iDDeliveryMethod, string productsJson, string iDCart)
        {
            var iDShopParameter = iDShop.HasValue ?
                new ObjectParameter("IDShop", iDShop) :
                new ObjectParameter("IDShop", typeof(int));
    
            var iDAddressParameter = iDAddress.HasValue ?
                new ObjectParameter("IDAddress", iDAddress) :
                new ObjectParameter("IDAddress", typeof(int));
    
            var iDDeliveryMethodParameter = iDDeliveryMethod.HasValue ?
                new ObjectParameter("IDDeliveryMethod", iDDeliveryMethod) :
                new ObjectParameter("IDDeliveryMethod", typeof(int));
    
            var productsJsonParameter = productsJson != null ?
                new ObjectParameter("ProductsJson", productsJson) :
                new ObjectParameter("ProductsJson", typeof(string));
    
            var iDCartParameter = iDCart != null ?
                new ObjectParameter("IDCart", iDCart) :
                new ObjectParameter("IDCart", typeof(string));
    
            // Five parameters are passed here, one fewer than in GetProductInventory, because the
            // JSON string stands in for both list strings.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<GetProductInventoryJSON_Result1>("GetProductInventoryJSON", iDShopParameter, iDAddressParameter, iDDeliveryMethodParameter, productsJsonParameter, iDCartParameter);
        }
    
        /// <summary>
        /// Sends a cart id and a SKU list, both as strings, and returns string rows produced by the
        /// routine.
        /// </summary>
        public virtual ObjectResult<string> DokkaInventoryRequest(string idcart, string productsSKU)
        {
            var idcartParameter = idcart != null ?
                new ObjectParameter("idcart", idcart) :
                new ObjectParameter("idcart", typeof(string));
    
            var productsSKUParameter = productsSKU != null ?
                new ObjectParameter("ProductsSKU", productsSKU) :
                new ObjectParameter("ProductsSKU", typeof(string));
    
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction<string>("DokkaInventoryRequest", idcartParameter, productsSKUParameter);
        }
    
        /// <summary>
        /// Entity sets exposed for LINQ queries. DbContext assigns these properties during
        /// construction, so they are non-null on a fresh instance, and changes to entities loaded
        /// through them reach the database only through SaveChanges.
        /// </summary>
        public DbSet<Exchange> Exchanges { get; set; }
        public DbSet<TempInventory> TempInventories { get; set; }
        public DbSet<InventoryDetail> InventoryDetails { get; set; }
        public DbSet<TempGiftCertificateProductDiscount> TempGiftCertificateProductDiscounts { get; set; }
        /// <summary>
        /// Like every set here, it is mapped through the model metadata rather than by Code First
        /// conventions, so its table mapping comes from that metadata.
        /// </summary>
        public DbSet<IsoprinosineLanding> IsoprinosineLandings { get; set; }
        public DbSet<IdentificationCard> IdentificationCards { get; set; }
        public DbSet<PurchaseRating> PurchaseRatings { get; set; }
        public DbSet<DeletedProductCartWithoutInventory> DeletedProductCartWithoutInventories { get; set; }
        public DbSet<TempShopInventory> TempShopInventories { get; set; }
        public DbSet<ExternalDiscountResponse> ExternalDiscountResponses { get; set; }
        /// <summary>
        /// The last mapped set; all eleven sets share this context's change tracker, so one
        /// SaveChanges call writes pending changes across all of them together.
        /// </summary>
        public DbSet<UcontactRequestResponse> UcontactRequestResponses { get; set; }
    }
}
