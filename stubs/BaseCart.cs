// Stand-in for the maker's base cart engine (carts, addresses, shops, purchases, clients), which
// no registry serves. It is plain: shops and clients live in lists that the caller fills, and
// purchases are rows of the cart database's Purchase and PurchaseDetail tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using BLEcommerce.Config.Error;
using Lanlanix.BLCart.Cart.Client.ClientAddress;
using Lanlanix.BLCart.Cart.Purchase;
using Lanlanix.BLCart.Client;
using Lanlanix.BLCart.Setting;
using Lanlanix.Shared.Maps;
using Lanlanix.Shared.Utilities.Emails;

namespace Lanlanix.BLCart.Cart
{
    public class CartClient
    {
        public int IdClient { get; set; }
    }

    public class CartProduct
    {
        public string SKU { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
    }

    public class CartPaymentMethod
    {
        public int IdPaymentMethod { get; set; }
    }

    public class CartPurchaseInfo
    {
        public CartAddress Address { get; set; }
        public CartPaymentMethod CartPaymentMethod { get; set; } = new CartPaymentMethod();
        public bool PurchaseEmailSended { get; set; }
        public bool PurchaseRegistered { get; set; }
        public string OrderId { get; set; }
        public string Status { get; set; }
        public string CouponApplied { get; set; }
        public decimal Discount { get; set; }
        public List<string> GiftCertificateCouponList { get; set; } = new List<string>();
        public decimal TotalWithDiscount { get; set; }
    }

    public class SurveyPurchaseRating
    {
        public string InvoiceNumber { get; set; }
        public int PurchaseRating { get; set; }
        public int ShippingRating { get; set; }
        public string UserIdentification { get; set; }
        public string Source { get; set; }
        public string Comment { get; set; }
        public string CommentNewProducts { get; set; }
    }

    [XmlRoot(ElementName = "LanlanixCart", IsNullable = false)]
    public class Cart
    {
        /// <summary>Carts as last written by UpdateCartToDB, by cart id.</summary>
        public static Dictionary<Guid, Cart> Saved = new Dictionary<Guid, Cart>();

        public Guid IdCart { get; set; }
        public CartClient Client { get; set; } = new CartClient();
        public List<CartProduct> Products { get; set; } = new List<CartProduct>();
        public List<string> Messages { get; set; } = new List<string>();
        public List<string> Coupons { get; set; } = new List<string>();

        public static string getCartXML(Cart cart)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(cart.GetType()).Serialize(writer, cart);
                return writer.ToString();
            }
        }

        public static T LoadCartByXML<T>(string xml)
        {
            return Lanlanix.Shared.Utilities.XMLManager.LoadCartByXML<T>(xml);
        }

        public bool UpdateCartToDB()
        {
            Saved[IdCart] = this;
            return true;
        }

        public void UpdatePurchaseStatus(long idPurchase, int status)
        {
            DALCart.CartDb.Execute("UPDATE Purchase SET Status = @p0 WHERE IDPurchase = @p1", status, idPurchase);
        }

        /// <summary>Addresses copied on pick-up orders: the ToGoBcc app setting.</summary>
        public static string ReturnBccToGo()
        {
            return System.Configuration.ConfigurationManager.AppSettings["ToGoBcc"] ?? "";
        }

        /// <summary>Adds a coupon to a saved cart; an empty coupon removes the cart's coupons.</summary>
        public static bool AddOrDeleteCuponToCartWithCertificate(Guid idCart, string coupon, int action, int idProduct)
        {
            if (!Saved.TryGetValue(idCart, out Cart cart))
                return false;
            if (string.IsNullOrEmpty(coupon))
                cart.Coupons.Clear();
            else
                cart.Coupons.Add(coupon);
            return true;
        }
    }

    [XmlRoot(ElementName = "LanlanixCart", IsNullable = false)]
    public class CartWithNoMerchantNotification : Cart
    {
        protected long _idPurchase;
        protected bool _isValid = true;
        protected CartPurchaseInfo _purchaseInfo = new CartPurchaseInfo();
        protected CartAddress _addedAddress;

        public long IDPurchase { get; set; }
        public CartPurchaseInfo PurchaseInfo { get { return _purchaseInfo; } set { _purchaseInfo = value; } }
        public string Issues { get; set; }
        public string Attachment { get; set; }
        public string CustomerReference { get; set; }
        [XmlIgnore]
        public ClientFullEntity MyUser { get; set; }

        /// <summary>A cart is valid with a client, an address and at least one product; the verdict is kept in _isValid.</summary>
        public bool IsValid
        {
            get { return _isValid = Client != null && Client.IdClient > 0 && _purchaseInfo.Address != null && Products.Count > 0; }
            set { _isValid = value; }
        }

        /// <summary>ADDVAL0002 when the address's shop is closed for its delivery method.</summary>
        public List<string> ValidateAddress(CartAddress address)
        {
            var result = new List<string>();
            var shop = Lanlanix.BLCart.Shop.Shop.Shops.FirstOrDefault(s => s.IDShop == address.IdShop);
            if (shop == null || !shop.OpenDeliveryMethods.Contains(address.IdDeliveryMethod))
                result.Add("ADDVAL0002");
            return result;
        }

        public virtual bool AddReplaceClientAddress(CartAddress address)
        {
            _purchaseInfo.Address = address;
            return true;
        }

        public virtual void Checkout(bool pSendEmail) { RegisterPurchase(pSendEmail); }

        public virtual void FACCheckout(bool pSendEmail) { RegisterPurchase(pSendEmail); }

        public virtual void PowerTranzCheckout(bool pSendEmail) { RegisterPurchase(pSendEmail); }

        /// <summary>Saves the purchase of a valid cart and loads its buyer; CARTVAL0029 otherwise.</summary>
        void RegisterPurchase(bool pSendEmail)
        {
            if (!IsValid)
            {
                Messages.Add("CARTVAL0029");
                return;
            }
            _idPurchase = SavePurchase(0) ?? 0;
            if (_idPurchase == 0)
            {
                _purchaseInfo.PurchaseRegistered = false;
                Messages.Add("CARTVAL0030");
                return;
            }
            var purchase = PurchaseManager.getPurchaseIdByID(_idPurchase);
            _purchaseInfo.OrderId = purchase.InvoiceNumber;
            _purchaseInfo.Status = purchase.PurchaseStatu.Name;
            MyUser = new ClientFullEntity().GetClientById(Client.IdClient);
            if (pSendEmail)
                _purchaseInfo.PurchaseEmailSended = SendEmail();
        }

        /// <summary>Writes the purchase and its lines, marks it registered and returns its id.</summary>
        public long? SavePurchase(int status)
        {
            var client = new ClientFullEntity().GetClientById(Client.IdClient);
            var address = _purchaseInfo.Address;
            decimal total = Products.Sum(p => p.Price * p.Quantity) - _purchaseInfo.Discount;
            _purchaseInfo.TotalWithDiscount = total;
            long id = (long)DALCart.CartDb.Scalar(
                "INSERT INTO Purchase (IDCart, IDClient, Status, Total, Nombre, Apellido1, Identificacion, Correo, Telefono, Direccion, Provincia, Canton, Distrito, Entrega, SucursalVenta) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14); SELECT last_insert_rowid();",
                IdCart.ToString(), Client.IdClient, status, total, client?.Name, client?.LastName, client?.Identification, client?.Email, client?.Phone,
                address?.Address, address?.IdAddressProvince, address?.IdAddressCanton, address?.IdAddressDistrict,
                address == null ? null : PurchaseManager.getDeliveryMethodName(address.IdDeliveryMethod), address?.IdShop.ToString());
            DALCart.CartDb.Execute("UPDATE Purchase SET InvoiceNumber = @p0 WHERE IDPurchase = @p1", "FA" + id.ToString("D8"), id);
            for (int i = 0; i < Products.Count; i++)
                DALCart.CartDb.Execute("INSERT INTO PurchaseDetail (IDPurchase, NumLinea, Articulo, Cantidad, Precio) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    id, i + 1, Products[i].SKU, Products[i].Quantity, Products[i].Price);
            _purchaseInfo.PurchaseRegistered = true;
            return id;
        }

        /// <summary>Marks the purchase as rolled back with the given reason.</summary>
        public void PurchaseRollback(long idPurchase, int idClient, int reason)
        {
            DALCart.CartDb.Execute("UPDATE Purchase SET RollbackCode = @p0, Status = -1 WHERE IDPurchase = @p1 AND IDClient = @p2", reason, idPurchase, idClient);
        }

        /// <summary>Marks the purchase's coupon and gift certificates as used.</summary>
        public void ProcessCouponApplication(long idPurchase)
        {
            var coupons = new List<string>(_purchaseInfo.GiftCertificateCouponList);
            if (!string.IsNullOrEmpty(_purchaseInfo.CouponApplied))
                coupons.Add(_purchaseInfo.CouponApplied);
            DALCart.CartDb.Execute("UPDATE Purchase SET CouponsUsed = @p0 WHERE IDPurchase = @p1", string.Join(";", coupons), idPurchase);
        }

        /// <summary>The purchase summary used in every purchase e-mail.</summary>
        public void generateHtml(ref Emails email)
        {
            var body = new StringBuilder("<html><body><h1>" + _purchaseInfo.OrderId + "</h1><table>");
            foreach (var p in Products)
                body.Append("<tr><td>" + p.SKU + "</td><td>" + p.Quantity + "</td><td>" + p.Price + "</td></tr>");
            body.Append("<tr style=\"[[DISCOUNTDISPLAY]]\"><td>Descuento</td><td>" + _purchaseInfo.Discount + "</td></tr>");
            body.Append("<tr><td>Total</td><td>" + _purchaseInfo.TotalWithDiscount + "</td></tr></table>[[PROMOTIONTEXT]]</body></html>");
            email.Body = body.ToString();
        }

        public virtual bool SendEmail()
        {
            var email = new Emails();
            generateHtml(ref email);
            email.To.Add(MyUser.Email);
            return Send(email, "Orden " + _purchaseInfo.OrderId);
        }

        /// <summary>Tells the shop (MerchantEmail app setting) about an order that did not reach the ERP.</summary>
        public bool NotMerchantSendedNotification()
        {
            var email = new Emails { Body = Attachment };
            email.To.Add(System.Configuration.ConfigurationManager.AppSettings["MerchantEmail"]);
            return Send(email, "Orden no enviada " + _purchaseInfo.OrderId);
        }

        static bool Send(Emails email, string subject)
        {
            email.From = Settings.EmailFrom;
            email.Subject = subject;
            email.Smtp = Settings.SMTP;
            email.Port = Settings.SmtpPort;
            email.IsHtml = true;
            return email.sendEmail();
        }
    }
}

namespace Lanlanix.BLCart.Cart.Client.ClientAddress
{
    public class CartAddress
    {
        /// <summary>Saved addresses, by their new id.</summary>
        public static Dictionary<int, CartAddress> Saved = new Dictionary<int, CartAddress>();

        public int IdAddress { get; set; }
        public int IdClient { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public int IdShop { get; set; }
        public int IdDeliveryMethod { get; set; }
        public int IdDeliveryArea { get; set; }
        public int IdAddressProvince { get; set; }
        public int IdAddressCanton { get; set; }
        public int IdAddressDistrict { get; set; }
        public MapPoint MapPoints { get; set; }
        public bool ToSave { get; set; }
        public bool IsOpen { get; set; }
        public int TableNumber { get; set; }
        public string DeliveryMethodName { get; set; }

        public bool saveAddress()
        {
            IdAddress = Saved.Count + 1;
            Saved[IdAddress] = this;
            return true;
        }
    }

    public class NearestShopAndDeliveryAreaResult
    {
        public int IDShop { get; set; }
        public int IDDeliveryArea { get; set; }

        /// <summary>The nearest home-delivery shop whose range (km) covers the point; IDShop 0 when none does.</summary>
        public static NearestShopAndDeliveryAreaResult GetNearestShopAndDeliveryArea(MapPoint point)
        {
            var best = Lanlanix.BLCart.Shop.Shop.Shops
                .Select(s => new { Shop = s, Km = Distance(point, s) })
                .Where(s => s.Km <= s.Shop.DeliveryRangeKm)
                .OrderBy(s => s.Km).FirstOrDefault();
            return best == null ? new NearestShopAndDeliveryAreaResult()
                : new NearestShopAndDeliveryAreaResult { IDShop = best.Shop.IDShop, IDDeliveryArea = best.Shop.IDDeliveryArea };
        }

        public static NearestShopAndDeliveryAreaResult GetNearestShopAndDeliveryAreaByProvinceCantonDistrict(int province, int canton, int district)
        {
            var shop = Lanlanix.BLCart.Shop.Shop.Shops.FirstOrDefault(s => s.IdAddressProvince == province && s.IdAddressCanton == canton && s.IdAddressDistrict == district);
            return shop == null ? new NearestShopAndDeliveryAreaResult()
                : new NearestShopAndDeliveryAreaResult { IDShop = shop.IDShop, IDDeliveryArea = shop.IDDeliveryArea };
        }

        static double Distance(MapPoint p, Lanlanix.BLCart.Shop.Shop s)
        {
            double rad = Math.PI / 180, lat1 = p.Latitude.Value * rad, lat2 = s.Latitude * rad;
            double dLat = lat2 - lat1, dLon = (s.Longitude - p.Longitude.Value) * rad;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }
    }
}

namespace Lanlanix.BLCart.Shop
{
    public class Shop
    {
        /// <summary>The shops the engine knows.</summary>
        public static List<Shop> Shops = new List<Shop>();

        public int IDShop { get; set; }
        public int IDDeliveryArea { get; set; }
        public int Type { get; set; }
        public List<int> OpenDeliveryMethods { get; set; } = new List<int>();
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double DeliveryRangeKm { get; set; }
        public int IdAddressProvince { get; set; }
        public int IdAddressCanton { get; set; }
        public int IdAddressDistrict { get; set; }

        /// <summary>The other shops of the delivery area that serve the delivery method.</summary>
        public static List<Shop> GetAvailableShopsFromSameDeliveryArea(int idShop, int idDeliveryMethod, int idDeliveryArea)
        {
            return Shops.Where(s => s.IDShop != idShop && s.IDDeliveryArea == idDeliveryArea && s.OpenDeliveryMethods.Contains(idDeliveryMethod)).ToList();
        }

        /// <summary>Open for the delivery method, and in the delivery area unless that is 0.</summary>
        public static bool CheckShopAvailability(int idShop, int idDeliveryMethod, int idDeliveryArea)
        {
            return Shops.Any(s => s.IDShop == idShop && s.OpenDeliveryMethods.Contains(idDeliveryMethod) && (idDeliveryArea == 0 || s.IDDeliveryArea == idDeliveryArea));
        }

        public static bool CheckShopType(int idShop, int type)
        {
            return Shops.Any(s => s.IDShop == idShop && s.Type == type);
        }
    }
}

namespace Lanlanix.BLCart.Cart.Purchase
{
    public static class PurchaseManager
    {
        public enum PurchaseFlags { EMAIL_SEND, PATAGONIA_INVENTORY_CHECK }

        /// <summary>Card processor records kept for each purchase.</summary>
        public static List<object> ProcessorRecords = new List<object>();

        public static void UpdateFlags(PurchaseFlags flag, long idPurchase, bool value)
        {
            string column = flag == PurchaseFlags.EMAIL_SEND ? "EmailSend" : "InventoryCheck";
            DALCart.CartDb.Execute("UPDATE Purchase SET " + column + " = @p0 WHERE IDPurchase = @p1", value, idPurchase);
        }

        public static string getDeliveryMethodName(int idDeliveryMethod)
        {
            return System.Configuration.ConfigurationManager.AppSettings["DeliveryMethodName" + idDeliveryMethod] ?? idDeliveryMethod.ToString();
        }

        public static DALCart.Purchase.Purchase getPurchaseIdByID(long idPurchase)
        {
            using (var context = new DALCart.Purchase.LanlanixBaseCartEntitiesCartPurchase())
                return context.Purchases.FirstOrDefault(p => p.IDPurchase == idPurchase);
        }

        public static void saveCredomaticRequest(Credomatic.Credomaticpurchase request, long idPurchase)
        {
            ProcessorRecords.Add(request);
        }

        public static void saveCredomaticResponse(Credomatic.CredomaticResponse response, long idPurchase, string progId, string userId)
        {
            ProcessorRecords.Add(response);
        }
    }
}

namespace Lanlanix.BLCart.Cart.Purchase.PaymentMethod.Miles
{
    [XmlRoot("Envelope")]
    public class Envelope
    {
        /// <summary>Miles requests and responses kept for each purchase: (purchase, type, XML).</summary>
        public static List<Tuple<long, string, string>> Payments = new List<Tuple<long, string, string>>();

        public Header Header { get; set; }
        public Body Body { get; set; }

        public static bool SaveMilesPayment(string xml, string type, long idPurchase)
        {
            Payments.Add(Tuple.Create(idPurchase, type, xml));
            return true;
        }
    }

    public class Header
    {
        public string username { get; set; }
        public string password { get; set; }
    }

    public class Body
    {
        public PostingRequest PostingRequest { get; set; }
    }

    public class PostingRequest
    {
        public string partner_code { get; set; }
        public string member_id { get; set; }
        public int posting_amount { get; set; }
        public int posting_equivalent { get; set; }
        public string session { get; set; }
        public string transaction_desc { get; set; }
        public string transaction_type { get; set; }
        public string transaction_id { get; set; }
    }
}

namespace Lanlanix.BLCart.Purchase
{
    public static class PurchaseByUser
    {
        public static void UpdatePurchaseDeliverStatus(long idPurchase, int status, string progId, string userId)
        {
            DALCart.CartDb.Execute("UPDATE Purchase SET DeliveryStatus = @p0 WHERE IDPurchase = @p1", status, idPurchase);
        }
    }
}

namespace Lanlanix.BLCart.Promotion.Coupon
{
    public class AddOrDeleteCouponResult
    {
        public string CODE { get; set; }
        public decimal? ProductPriceWithDiscount { get; set; }
        public decimal? Discount { get; set; }
        public decimal? MinPurchaseAmount { get; set; }
        public bool? DisplayDiscount { get; set; }
    }
}

namespace Lanlanix.BLCart.Product
{
    [XmlRoot(ElementName = "Product", IsNullable = false)]
    public class Product
    {
        [XmlAttribute] public int IDProduct { get; set; }
        [XmlAttribute] public string SKU { get; set; }
        [XmlAttribute] public string Name { get; set; }
    }
}

namespace Lanlanix.BLCart.Client
{
    public class ClientFullEntity
    {
        /// <summary>The clients the engine knows, by id.</summary>
        public static Dictionary<int, ClientFullEntity> Clients = new Dictionary<int, ClientFullEntity>();

        public int IdClient { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Identification { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }

        public ClientFullEntity GetClientById(int idClient)
        {
            Clients.TryGetValue(idClient, out ClientFullEntity client);
            return client;
        }
    }
}

namespace DALCart.Purchase
{
    public class PurchaseStatu
    {
        public string Name { get; set; }
    }

    public class Purchase
    {
        public long IDPurchase { get; set; }
        public string InvoiceNumber { get; set; }
        public PurchaseStatu PurchaseStatu { get; set; }
    }

    /// <summary>The engine's view of the Purchase table.</summary>
    public class LanlanixBaseCartEntitiesCartPurchase : IDisposable
    {
        static readonly Dictionary<long, string> StatusNames = new Dictionary<long, string>
        { { -1, "Reversada" }, { 0, "Registrada" }, { 1, "Pagada" }, { 2, "Pendiente inventario" }, { 7, "Pendiente pago" } };

        public IQueryable<Purchase> Purchases
        {
            get
            {
                var list = new List<Purchase>();
                using (var connection = CartDb.Open())
                using (var command = new System.Data.SQLite.SQLiteCommand("SELECT IDPurchase, InvoiceNumber, Status FROM Purchase", connection))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        list.Add(new Purchase
                        {
                            IDPurchase = reader.GetInt64(0),
                            InvoiceNumber = reader.IsDBNull(1) ? null : reader.GetString(1),
                            PurchaseStatu = new PurchaseStatu { Name = StatusNames.TryGetValue(reader.GetInt64(2), out string n) ? n : reader.GetInt64(2).ToString() }
                        });
                return list.AsQueryable();
            }
        }

        public void Dispose() { }
    }
}
