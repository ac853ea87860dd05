/*
 * Looks up product inventory for a cart through stored procedures and external HTTP services, and
 * shapes the results into serializable response types. Most database lookups follow one pattern:
 * open a PELNEVOCartEntities context, often inside a TransactionScope with a 360-second command
 * timeout, map each row to an InventoryResponse and unpack its XML detail column into
 * InventoryDetail objects. A second group builds a request string from the database, posts JSON to
 * configured services and passes a reply to a stored procedure, each as an independent static
 * call. Temporary per-cart data is removed by two delete methods. Failures are logged through
 * ErrorHandler using the IDSourceApp setting; some methods rethrow, others return an empty or
 * false value.
 */
using Lanlanix.JalleBex.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lanlanix.Shared.Request;


using Lanlanix.Shared.Utilities;
using System.Configuration;
using System.Runtime.Serialization;
using System.Net;
using System.Xml.Serialization;
using BLEcommerce.Config.Error;
using Lanlanix.BLCart.Setting;
using System.Transactions;
using Lanlanix.Shared;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Lanlanix.JalleBex.Inventory
{
    #region InventoryController

    /// <summary>
    /// Holds one inventory result per SKU row returned by a procedure. All members are nullable, so
    /// a row with no value for a column stays null instead of becoming false or zero.
    /// LocalCartProductId is filled only by GetProductInventoryJSON, and none of the methods here
    /// set NoComboForShop.
    /// </summary>
    [DataContract]
    public class InventoryResponse
    {
        string _sku;
        bool? _thereIsInventory;
        bool? _deliveryInOneHour;
        int? _IDProduct;
        int? _productTotalQuantity;
        bool? _allInSameShop;
        List<InventoryDetail> _inventoryDetailList;
        int? _inventoryQuantity;
        int? _localCartProductId;
        bool? _noComboForShop;

        [DataMember]
        public string Sku
        {
            get { return _sku; }
            set { _sku = value; }
        }

        [DataMember]
        public bool? ThereIsInventory
        {
            get { return _thereIsInventory; }
            set { _thereIsInventory = value; }
        }

        [DataMember]
        public bool? DeliveryInOneHour
        {
            get { return _deliveryInOneHour; }
            set { _deliveryInOneHour = value; }
        }

        [DataMember]
        public int? IDProduct
        {
            get { return _IDProduct; }
            set { _IDProduct = value; }
        }

        [DataMember]
        public int? ProductTotalQuantity
        {
            get { return _productTotalQuantity; }
            set { _productTotalQuantity = value; }
        }

        [DataMember]
        public bool? AllInSameShop
        {
            get { return _allInSameShop; }
            set { _allInSameShop = value; }
        }

        [DataMember]
        public List<InventoryDetail> InventoryDetailList
        {
            get { return _inventoryDetailList; }
            set { _inventoryDetailList = value; }
        }

        [DataMember]
        public int? InventoryQuantity
        {
            get { return _inventoryQuantity; }
            set { _inventoryQuantity = value; }
        }

        [DataMember]
        public int? LocalCartProductId
        {
            get { return _localCartProductId; }
            set { _localCartProductId = value; }
        }

        [DataMember]
        public bool? NoComboForShop
        {
            get { return _noComboForShop; }
            set { _noComboForShop = value; }
        }

        /// <summary>
        /// Passes SKUs and quantities as two strings straight to the GetProductInventory procedure,
        /// along with shop, address, delivery method and cart. It returns one InventoryResponse per
        /// row, in procedure order. The strings are not parsed or checked here, so their format is
        /// whatever the procedure expects.
        /// </summary>
        public static List<InventoryResponse> GetProductInventory(int IDShop, int IDClientAddress, int IDDeliveryMethod, string ProductsSKU, string ProductsQuantity, string IDCart)
        {
            List<InventoryResponse> _inventoryResponse = new List<InventoryResponse>();

            try
            {
                

                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {
                    // Rows are read and mapped inside the scope, and Complete runs only after the
                    // whole loop succeeds. An exception anywhere in the loop disposes the scope
                    // without Complete, which rolls back whatever the procedure did.
                    using (TransactionScope _Tc = new TransactionScope())
                    {

                ((IObjectContextAdapter)_db).ObjectContext.CommandTimeout = 360;

                // The command timeout set just above is in seconds, so this call may run for up to
                // six minutes before failing.
                var _queryResult = _db.GetProductInventory(IDShop, IDClientAddress, IDDeliveryMethod, ProductsSKU, ProductsQuantity, IDCart);


                    

                foreach (var _inventory in _queryResult)
                {
                    // InventoryDetail is an XML column that is deserialized only when non-null, so
                    // InventoryDetailList is null, not empty, for rows without detail.
                    _inventoryResponse.Add(new InventoryResponse
                    {
                        Sku = _inventory.ProductSKU,

                        AllInSameShop = _inventory.AllInSameShop,

                        ProductTotalQuantity = _inventory.ProductTotalQuantity,

                        ThereIsInventory = _inventory.ThereIsInventory,

                        DeliveryInOneHour = _inventory.DeliveryInOneHour,

                        InventoryQuantity = _inventory.InventoryQuantity,

                        InventoryDetailList = _inventory.InventoryDetail != null ? XMLManager.LoadCartByXML<List<InventoryDetail>>(_inventory.InventoryDetail) : null


                    });
 
                }

                        _Tc.Complete();
                    }
                }

                return _inventoryResponse;


            }
            catch (Exception _ex)
            {

                //LOG exception
                Exception _exception = new Exception("Error sp ineventario- " +
                                                   "Request: " + IDShop.ToString() + " , " + IDClientAddress.ToString() + " , " +
                                                            IDDeliveryMethod.ToString() + " , " + ProductsSKU + " , " + ProductsQuantity + " , " + IDCart, _ex);



                // Logs a wrapper whose message records every request parameter and whose inner
                // exception is the original. The source-app ID is read from the IDSourceApp app
                // setting; if that setting is missing or not a valid short, short.Parse throws
                // here, and that exception reaches the caller in place of the original.
                new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));




                // The caller receives the original exception, not the wrapper.
                throw _ex;
            }
        }

        /// <summary>
        /// Obtiene inventario con cantidad en formato JSON
        /// </summary>
        public static List<InventoryResponse> GetProductInventoryJSON(int IDShop, int IDClientAddress, int IDDeliveryMethod, string ProductsJson, string IDCart)
        {

            // Follows the same flow as GetProductInventory, but products arrive as one JSON string
            // for the GetProductInventoryJSON procedure, and each row also fills
            // LocalCartProductId. Error logging and rethrow follow the same pattern.
            List<InventoryResponse> _inventories = new List<InventoryResponse>();

            try
            {

                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {
                    using (TransactionScope _Tc = new TransactionScope())
                    {



                        ((IObjectContextAdapter)_db).ObjectContext.CommandTimeout = 360;

                        var _queryResult = _db.GetProductInventoryJSON(IDShop, IDClientAddress, IDDeliveryMethod, ProductsJson, IDCart);

                        foreach (var _inventory in _queryResult)
                        {

                            InventoryResponse _inventoryResponse = new InventoryResponse();

                            _inventoryResponse.Sku = _inventory.ProductSKU;

                            _inventoryResponse.AllInSameShop = _inventory.AllInSameShop;

                            _inventoryResponse.ProductTotalQuantity = _inventory.ProductTotalQuantity;

                            _inventoryResponse.ThereIsInventory = _inventory.ThereIsInventory;

                            _inventoryResponse.DeliveryInOneHour = _inventory.DeliveryInOneHour;

                            _inventoryResponse.InventoryQuantity = _inventory.InventoryQuantity;

                            _inventoryResponse.LocalCartProductId = _inventory.LocalCartProductId;

                            _inventoryResponse.InventoryDetailList = _inventory.InventoryDetail != null ? XMLManager.LoadCartByXML<List<InventoryDetail>>(_inventory.InventoryDetail) : null;

                            _inventories.Add(_inventoryResponse);


                        }

                        _Tc.Complete();

                    }
                }

                return _inventories;


            }
            catch (Exception _ex)
            {

                //LOG exception
                Exception _exception = new Exception("Error sp ineventario- " +
                                                   "Request: " + IDShop.ToString() + " , " + IDClientAddress.ToString() + " , " +
                                                            IDDeliveryMethod.ToString() + " , " + ProductsJson + " , "+ IDCart, _ex);



                new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));




                throw _ex;
            }
        }

        /// <summary>
        /// Uses the same parameters, transaction, timeout and mapping as GetProductInventory but
        /// calls the GetProductsInventoryWithoutInventory procedure. Its error log holds only the
        /// fixed message and inner exception, with no request parameters.
        /// </summary>
        public static List<InventoryResponse> GetProductsInventoryWithoutInventory(int IDShop, int IDClientAddress, int IDDeliveryMethod, string ProductsSKU, string ProductsQuantity, string IDCart)
        {
            List<InventoryResponse> _inventoryResponse = new List<InventoryResponse>();

            try
            {

                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {
                    using (TransactionScope _Tc = new TransactionScope())
                    {

                        ((IObjectContextAdapter)_db).ObjectContext.CommandTimeout = 360;

                        var _queryResult = _db.GetProductsInventoryWithoutInventory(IDShop, IDClientAddress, IDDeliveryMethod, ProductsSKU, ProductsQuantity, IDCart);


                        foreach (var _inventory in _queryResult)
                        {
                            _inventoryResponse.Add(new InventoryResponse
                            {
                                Sku = _inventory.ProductSKU,

                                AllInSameShop = _inventory.AllInSameShop,

                                ProductTotalQuantity = _inventory.ProductTotalQuantity,

                                ThereIsInventory = _inventory.ThereIsInventory,

                                DeliveryInOneHour = _inventory.DeliveryInOneHour,

                                InventoryQuantity = _inventory.InventoryQuantity,

                                InventoryDetailList = _inventory.InventoryDetail != null ? XMLManager.LoadCartByXML<List<InventoryDetail>>(_inventory.InventoryDetail) : null


                            });

                        }

                        _Tc.Complete();
                    }
                }

                return _inventoryResponse;


            }
            catch (Exception _ex)
            {

                //LOG exception
                Exception _exception = new Exception("Error sp ineventario", _ex);

                new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));




                throw _ex;
            }
        }

        /// <summary>
        /// Loads every TempInventories row whose IDCart equals the argument, marks each one for
        /// removal and saves once. SaveChanges returns the number of affected rows, so the result
        /// is true only when at least one row was deleted; a cart with no rows gives false rather
        /// than an error. No TransactionScope is used, and SaveChanges applies the deletions in its
        /// own transaction.
        /// </summary>
        public static bool DeleteProductInventotyByIDCart(string IDCart)
        {
            int _response = 0;
            try
            {
                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {



                    var _tempInventories = (from d in _db.TempInventories
                                             where d.IDCart == IDCart
                                             select d);

                    

                    foreach (var _tempInventory in _tempInventories)
                    {
                        _db.TempInventories.Remove(_tempInventory);

                    }

                    // Enviar
                    _response = _db.SaveChanges();



                }

                return _response > 0;

            }
            catch (Exception _ex)
            {
                throw _ex;
            }
        }

        /// <summary>
        /// A variant of GetProductInventory that passes an empty string as the cart ID and uses no
        /// TransactionScope and the default command timeout. It leaves InventoryQuantity unset and
        /// passes the detail column to XMLManager.Deserialize as is, including when it is null.
        /// </summary>
        public static List<InventoryResponse> GetProductInventoryII(int IDShop, int IDClientAddress, int IDDeliveryMethod, string ProductsSKU, string ProductsQuantity)
        {
            List<InventoryResponse> _inventoryResponse = new List<InventoryResponse>();

            try
            {
                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {


                    var _queryResult = _db.GetProductInventory(IDShop, IDClientAddress, IDDeliveryMethod, ProductsSKU, ProductsQuantity, "");

                    foreach (var _inventory in _queryResult)
                    {
                        _inventoryResponse.Add(new InventoryResponse
                        {
                            Sku = _inventory.ProductSKU,
                            AllInSameShop = _inventory.AllInSameShop,
                            ProductTotalQuantity = _inventory.ProductTotalQuantity,
                            ThereIsInventory = _inventory.ThereIsInventory,
                            DeliveryInOneHour = _inventory.DeliveryInOneHour,


                            InventoryDetailList =
                                                XMLManager.Deserialize<List<InventoryDetail>>
                                                (_inventory.InventoryDetail)


                        });

                    }
                }

                return _inventoryResponse;


            }
            catch (Exception _ex)
            {
                throw _ex;
            }

        }




        /// <summary>
        /// Calls GetBoxInventorySkus and keeps only the last value of the result set, overwriting
        /// earlier ones; with no rows it returns an empty string. For example, rows "A" then "B"
        /// give "B".
        /// </summary>
        public static string GetBoxInventorySkus(string ProductsSKU)
        {
            string SKUs = "";

            try
            {
                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {


                    

                    var _queryResult = _db.GetBoxInventorySkus(ProductsSKU);

                    foreach (var _sku in _queryResult)
                    {
                        SKUs = _sku;
                    }
                }

                return SKUs;


            }
            catch (Exception _ex)
            {
                throw _ex;
            }
        }

        /// <summary>
        /// Reads the procedure rows into a list with ToList before Complete. It then converts them
        /// to InventoryShopsResponse by a serialize-then-deserialize round trip through
        /// ResponseObject, instead of copying fields one by one.
        /// </summary>
        public static List<InventoryShopsResponse> GetInventoryShopsPoints(string IDCart, int IDClientAddress)
        {

            List<InventoryShopsResponse> _inventoryShops = new List<InventoryShopsResponse>();

            try
            {

                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {
                    using (TransactionScope _tc = new TransactionScope())
                    {

                        ((IObjectContextAdapter)_db).ObjectContext.CommandTimeout = 360;

                        var _shops = _db.GetInventoryShopsPoints(IDCart, IDClientAddress).ToList();

                        _tc.Complete();

                        // An empty result skips the round trip and returns the empty list created
                        // at the start.
                        if (_shops != null && _shops.Count > 0)
                        {
                            _inventoryShops = ResponseObject.Deserialize<List<InventoryShopsResponse>>(ResponseObject.Serialize<List<GetInventoryShopsPoints_Result>>(_shops));
                        }
                    }
                }

                return _inventoryShops;


            }
            catch (Exception _ex)
            {

                //LOG exception
                Exception _exception = new Exception("Error sp ineventario", _ex);

                new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));


                throw _ex;
            }
        }


        /// <summary>
        /// Calls the DeleteTempData procedure for the cart. The result is true whenever the call
        /// completes without throwing, however many rows it touched. Failures are logged and turned
        /// into false instead of being passed on.
        /// </summary>
        public static bool DeleteTempData(Guid IDCart)
        {

            bool deleted = true;

            try
            {

                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {

                    _db.DeleteTempData(IDCart);

                }

                return deleted;


            }
            catch (Exception _ex)
            {

                new ErrorHandler().ErrorLog(_ex, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));

                deleted = false;

                return deleted;
            }
        }



        /// <summary>
        /// Posts the request string as UTF-8 JSON to the URL in Settings.DokkaInventoryURLService
        /// and returns the raw response text. Success is judged by a plain substring test for
        /// "Ok":true, so a body formatted as "Ok": true, with a space, counts as a failure. Any
        /// failure, including an HTTP error that WebClient throws, is logged and yields an empty
        /// string, so callers must treat "" as no answer.
        /// </summary>
        public static string GetDokkaInventory(string request)
        {
            string result = "";
            try
            {

                string url = Settings.DokkaInventoryURLService;

                System.Net.WebClient _WebClient = new System.Net.WebClient();

                _WebClient.Headers["Content-type"] = "application/json";

                _WebClient.Encoding = System.Text.Encoding.UTF8;

                result = _WebClient.UploadString(url, "POST", request);

                if (!result.Contains("\"Ok\":true"))
                {
                    Exception _exception = new Exception("Error al consultar descuento | request: " + request + " | result: " + result, null);

                    new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                    result = "";
                }

            }
            catch (Exception ex)
            {

                // Logs a message holding the request with no inner exception, then logs the caught
                // exception separately, which gives two log entries per failure.
                Exception _exception = new Exception("Error al consultar descuento |  " + request, null);

                new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));

                new ErrorHandler().ErrorLog(ex, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));

                result = "";
            }

            return result;
        }

        /// <summary>
        /// Asks the DokkaInventoryRequest procedure to build the request body for a cart and its
        /// SKUs. If the procedure returns several rows, the last one wins, and no rows give an
        /// empty string. Unlike the HTTP calls, database errors here are logged and rethrown.
        /// </summary>
        public static string GetDokkaInventoryRequest(string IDCart, string ProductsSKU)
        {

            string request = "";

            try
            {
                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {
                    var _queryResult = _db.DokkaInventoryRequest(IDCart, ProductsSKU);

                    foreach (var _request in _queryResult)
                    {
                        request = _request;

                    }
                }

                return request;


            }
            catch (Exception _ex)
            {

                //LOG exception
                Exception _exception = new Exception("Error sp DokkaInventoryRequest | IDCart: " + IDCart + " | SKUs: " + ProductsSKU, _ex);

                new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));




                throw _ex;
            }
        }

        /// <summary>
        /// Uses the same post-and-check pattern as GetDokkaInventory, against
        /// Settings.InventoryUrlByChain. It returns the response text when it contains "Ok":true
        /// and an empty string otherwise, logging both request and response when the answer is
        /// rejected.
        /// </summary>
        public static string GetInventoryByChain(string request)
        {
            string result = "";
            try
            {

                string url = Settings.InventoryUrlByChain;

                System.Net.WebClient _WebClient = new System.Net.WebClient();

                _WebClient.Headers["Content-type"] = "application/json";

                _WebClient.Encoding = System.Text.Encoding.UTF8;

                result = _WebClient.UploadString(url, "POST", request);

                if (!result.Contains("\"Ok\":true"))
                {
                    Exception _exception = new Exception("Error al consultar inventario por cadena | request: " + request + " | result: " + result, null);

                    new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                    result = "";
                }

            }
            catch (Exception ex)
            {

                Exception _exception = new Exception("Error al consultar inventario por cadena |  " + request, null);

                new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));

                new ErrorHandler().ErrorLog(ex, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));

                result = "";
            }

            return result;
        }

        /// <summary>
        /// Passes the cart ID and response text to the DokkaInventoryProcess procedure inside a
        /// transaction and returns the Value of the first row. The default is true, so a procedure
        /// that returns no rows reports success. Any exception is logged and returned as false, and
        /// the transaction is then not completed.
        /// </summary>
        public static bool SaveDokkaResponse(string IDCart, string response)
        {
            bool success = true;
            try
            {

                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {

                    using (TransactionScope _Tc = new TransactionScope())
                    {

                        ((IObjectContextAdapter)_db).ObjectContext.CommandTimeout = 360;

                        var _success = _db.DokkaInventoryProcess(IDCart, response).ToList();


                        if (_success != null && _success.Count() > 0)
                        {
                            success = _success[0].Value;
                        }


                        _Tc.Complete();
                    }



                }

                return success;


            }
            catch (Exception _ex)
            {

                //LOG exception
                Exception _exception = new Exception("Error sp DokkaInventoryProcess | IDCart: " + IDCart + " | response: " + response, _ex);

                new ErrorHandler().ErrorLog(_exception, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));

                return false;
            }

        }


    }

    //Response for API
    public class ApiInventoryResponse
    {
        public string ShopCode { get; set; }

        [DataMember]
        public string ShopName { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public Int32 UnitsQuantity { get; set; }

        [DataMember]
        public Int32 BoxesQuantity { get; set; }

    }

    /// <summary>
    /// Target type of the round trip in GetInventoryShopsPoints. Because that conversion serializes
    /// one type and deserializes into this one, the property names here are what connect it to the
    /// procedure's result members. Points is kept as text, not a number.
    /// </summary>
    public class InventoryShopsResponse
    {
        public string Alias { get; set; }
        public float Latitude { get; set; }
        public float Longitude { get; set; }
        public string Points { get; set; }
        public string URL { get; set; }
    }

    /// <summary>
    /// Data-contract shape for a Google Distance Matrix JSON reply. Member names are lowercase so
    /// they equal the JSON keys, because a DataMember without a Name uses the member name as it is.
    /// rows holds one GoogleApiRow per origin, each with one element per destination.
    /// </summary>
    [DataContract]
    public class GoogleApiResponse
    {
        [DataMember]
        public List<string> destination_addresses { get; set; }
        [DataMember]
        public List<string> origin_addresses { get; set; }
        [DataMember]
        public List<GoogleApiRow> rows { get; set; }
        [DataMember]
        public string status { get; set; }
    }

    /// <summary>
    /// Pairs a display text with its numeric value; the same type is used for both distance and
    /// duration.
    /// </summary>
    [DataContract]
    public class GoogleApiListObject
    {
        [DataMember]
        public string text { get; set; }
        [DataMember]
        public int value { get; set; }
    }

    /// <summary>
    /// This status belongs to one origin-destination pair and is separate from the top-level status
    /// of GoogleApiResponse.
    /// </summary>
    [DataContract]
    public class GoogleApiElement
    {
        [DataMember]
        public GoogleApiListObject distance { get; set; }
        [DataMember]
        public GoogleApiListObject duration { get; set; }
        [DataMember]
        public string status { get; set; }
    }

    [DataContract]
    public class GoogleApiRow
    {
        [DataMember]
        public List<GoogleApiElement> elements { get; set; }
    }

    /// <summary>
    /// Request carrier holding the same values the inventory lookups above take as parameters:
    /// shop, delivery method, address and cart. Products are given either as Skus plus Quantities
    /// strings or as ProductsJson.
    /// </summary>
    [DataContract]
    public class SearchInventory
    {
        int _iDShop;

        [DataMember]
        public int IDShop
        {
            get { return _iDShop; }
            set { _iDShop = value; }
        }
        
        string _skus;

        [DataMember]
        public string Skus
        {
            get { return _skus; }
            set { _skus = value; }
        }

        int _quantity;
        
        int _iDDeliveryMethod;

        [DataMember]
        public int IDDeliveryMethod
        {
            get { return _iDDeliveryMethod; }
            set { _iDDeliveryMethod = value; }
        }
        
        int _iDAddress;

        [DataMember]
        public int IDAddress
        {
            get { return _iDAddress; }
            set { _iDAddress = value; }
        }

        string _quantities;

        [DataMember]
        public string Quantities
        {
            get { return _quantities; }
            set { _quantities = value; }
        }

        string _iDCart;

        [DataMember]
        public string IDCart
        {
            get { return _iDCart; }
            set { _iDCart = value; }
        }

        string _productsJson;

        [DataMember]
        public string ProductsJson
        {
            get { return _productsJson; }
            set { _productsJson = value; }
        }


    }

    #endregion

}
