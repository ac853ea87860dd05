/*
 * Drives the address and checkout paths of CartCheckoutPrilevo and checks each outcome in three
 * places: the cart's Messages, rows read back through CartDb, and what PartnerServers captured.
 * The constructor rebuilds the static shops and client 3 before every fact. Cart, Home and
 * ReadyCart build on one another, ending in a cart whose address and inventory lines are already
 * in place, so checkout facts can go straight to payment.
 */
using System;
using System.Linq;
using Lanlanix.BLCart.Cart;
using Lanlanix.BLCart.Cart.Client.ClientAddress;
using Lanlanix.BLCart.Client;
using Lanlanix.BLCart.Shop;
using Lanlanix.JalleBex.CartProcess;
using Lanlanix.JalleBex.Inventory;
using Lanlanix.JalleBex.Stubs;
using Lanlanix.Shared.Maps;
using DALCart;
using Xunit;

namespace Lanlanix.JalleBex.Tests
{
    /// <summary>Address and checkout flows of CartCheckoutPrilevo over the base cart stand-in.</summary>
    [Collection("Partners")]
    public class CheckoutTests
    {
        /// <summary>
        /// Runs before each fact, since xUnit makes one instance per fact. The lists set here are
        /// static and outlive the instance, so they are reset here. The Partners collection keeps
        /// facts that share them from running in parallel.
        /// </summary>
        public CheckoutTests()
        {
            new Database();
            Shop.Shops.Clear();
            Shop.Shops.Add(new Shop { IDShop = 1, IDDeliveryArea = 10, OpenDeliveryMethods = { 1, 2 }, Latitude = 9.93, Longitude = -84.08, DeliveryRangeKm = 5, IdAddressProvince = 1, IdAddressCanton = 1, IdAddressDistrict = 1 });
            // Shops 2 and 3 share area 20, but each opens one method: pickup (1) at shop 2 and
            // home delivery (2) at shop 3. Neither has a province, canton or district, so only
            // shop 1 can answer a lookup by those fields.
            Shop.Shops.Add(new Shop { IDShop = 2, IDDeliveryArea = 20, OpenDeliveryMethods = { 1 }, Latitude = 10.0, Longitude = -84.2, DeliveryRangeKm = 5 });
            Shop.Shops.Add(new Shop { IDShop = 3, IDDeliveryArea = 20, OpenDeliveryMethods = { 2 }, Latitude = 10.3, Longitude = -84.5, DeliveryRangeKm = 1 });
            ClientFullEntity.Clients[3] = new ClientFullEntity { IdClient = 3, Name = "Ana", LastName = "Mora", Identification = "111111111", Email = "ana@example.com" };
            // Only Mails is emptied. PrilevoOrders, MilesPosts and MilesBalances keep earlier
            // entries, so facts find their own entries by order id or member id instead of
            // counting all of them.
            PartnerServers.Mails.Clear();
        }

        static CartCheckoutPrilevo Cart(int idClient = 3)
        {
            var cart = new CartCheckoutPrilevo { IdCart = Guid.NewGuid(), Client = new CartClient { IdClient = idClient } };
            cart.Products.Add(new CartProduct { SKU = "A", Quantity = 2, Price = 1000 });
            return cart;
        }

        static CartAddress Home(double latitude, double longitude)
        {
            return new CartAddress { IdDeliveryMethod = 2, MapPoints = new MapPoint { Latitude = latitude, Longitude = longitude } };
        }

        /// <summary>A cart with a home address, whose stock was checked so its inventory lines exist.</summary>
        static CartCheckoutPrilevo ReadyCart(int idClient = 3)
        {
            var cart = Cart(idClient);
            Assert.True(cart.AddReplaceClientAddress(Home(9.93, -84.08)));
            CartDb.Execute("INSERT INTO TempInventory (Cantidad, CodigoFarmacia, Sku, CreateDate, IDCart) VALUES (5, '1', 'A', '2026-01-01', @p0)", cart.IdCart.ToString());
            // The stock check writes the cart's InventoryDetail lines under the cart id, which the
            // data-job facts count. Checkout later expects one line keyed by the purchase id
            // instead.
            InventoryResponse.GetProductInventory(1, 1, 2, "A", "2", cart.IdCart.ToString());
            return cart;
        }

        [Fact]
        public void A_home_address_takes_the_nearest_shop_of_its_map_point()
        {
            var cart = Cart();
            // About 0.001 degrees, roughly 150 m, from shop 1, well inside its 5 km range.
            var address = Home(9.931, -84.081);
            Assert.True(cart.AddReplaceClientAddress(address));
            Assert.Equal((1, 10, true, "Domicilio"), (address.IdShop, address.IdDeliveryArea, address.IsOpen, address.DeliveryMethodName));
            // The type name is written out in full because, inside this class, Cart names the
            // helper method.
            Assert.Equal(3, Lanlanix.BLCart.Cart.Cart.Saved[cart.IdCart].Client.IdClient);
        }

        [Fact]
        public void A_closed_shop_is_replaced_by_an_open_one_of_its_area()
        {
            // This is shop 2's own point, but shop 2 has no home delivery. Shop 3 of the same area
            // is expected instead, although it lies tens of kilometres off and has a 1 km range.
            var address = Home(10.0, -84.2);
            Assert.True(Cart().AddReplaceClientAddress(address));
            Assert.Equal((3, 20), (address.IdShop, address.IdDeliveryArea));
        }

        [Fact]
        public void Without_map_point_the_shop_comes_from_province_canton_and_district()
        {
            var address = new CartAddress { IdDeliveryMethod = 2, IdAddressProvince = 1, IdAddressCanton = 1, IdAddressDistrict = 1 };
            Assert.True(Cart().AddReplaceClientAddress(address));
            Assert.Equal(1, address.IdShop);
        }

        [Fact]
        public void An_address_no_shop_serves_is_refused_with_NOSAD()
        {
            var cart = Cart();
            Assert.False(cart.AddReplaceClientAddress(Home(11.5, -85.5)));
            Assert.Equal(new[] { "ADDVAL0002", "NOSAD" }, cart.Messages);
        }

        [Fact]
        public void A_pickup_address_is_validated_against_its_shop()
        {
            var pickup = new CartAddress { IdDeliveryMethod = 1, IdShop = 2, ToSave = true };
            Assert.True(Cart().AddReplaceClientAddress(pickup));
            Assert.Equal((true, 2), (pickup.IsOpen, pickup.IdShop));
            Assert.Contains(pickup, CartAddress.Saved.Values);
            var cart = Cart();
            // A new cart keeps the first cart's messages out of the check. Shop 3 opens only home
            // delivery, and this refusal carries no NOSAD.
            Assert.False(cart.AddReplaceClientAddress(new CartAddress { IdDeliveryMethod = 1, IdShop = 3 }));
            Assert.Equal(new[] { "ADDVAL0002" }, cart.Messages);
        }

        [Fact]
        public void Checkout_sends_the_order_and_mails_the_client()
        {
            var cart = ReadyCart();
            cart.Checkout(true);
            Assert.Empty(cart.Messages);
            Assert.True(cart.SendedToPrilevo);
            // One Purchase row is expected with Status 2, EmailSend 1 and DeliveryStatus 3. Its id
            // then keys the single inventory line that ReadyCart wrote under the cart id.
            long id = (long)CartDb.Scalar("SELECT IDPurchase FROM Purchase WHERE IDCart = @p0 AND Status = 2 AND EmailSend = 1 AND DeliveryStatus = 3", cart.IdCart.ToString());
            Assert.Equal(1L, CartDb.Scalar("SELECT count(*) FROM InventoryDetail WHERE IDInventoryDetail = @p0", id.ToString()));
            Assert.Contains(PartnerServers.PrilevoOrders, o => o.Contains(cart.PurchaseInfo.OrderId) && o.Contains("<Articulo>A</Articulo><Cantidad>2</Cantidad>"));
            Assert.Contains(PartnerServers.Mails, m => m.Contains("Subject: Orden " + cart.PurchaseInfo.OrderId + " - Domicilio") && m.Contains("ana@example.com"));
        }

        [Fact]
        public void When_Prilevo_refuses_the_shop_is_notified()
        {
            // Unlike client 3, client 5 has no last name or identification. Clients is static, so
            // this entry outlives the fact.
            ClientFullEntity.Clients[5] = new ClientFullEntity { IdClient = 5, Name = "Eva", Email = "eva@example.com" };
            var cart = ReadyCart(idClient: 5);
            cart.FACCheckout(true);
            Assert.False(cart.SendedToPrilevo);
            Assert.Empty(cart.Messages);
            // The cart reports no messages even though the order was refused. One mail must carry
            // the order id to an address other than the client's.
            Assert.Contains(PartnerServers.Mails, m => m.Contains("pedidos@example.com") && m.Contains(cart.PurchaseInfo.OrderId));
            Assert.Contains(PartnerServers.Mails, m => m.Contains("eva@example.com"));
        }

        [Fact]
        public void When_order_and_mail_both_fail_the_purchase_is_rolled_back()
        {
            // No fact here adds client 4 to Clients. Both codes are expected, with 0033 first.
            var cart = ReadyCart(idClient: 4);
            cart.PowerTranzCheckout(true);
            Assert.Equal(new[] { "CARTVAL0033", "CARTVAL0032" }, cart.Messages);
            Assert.Equal(6, CartDb.Scalar("SELECT RollbackCode FROM Purchase WHERE IDCart = @p0 AND EmailSend = 0", cart.IdCart.ToString()));
        }

        [Fact]
        public void An_invalid_cart_registers_no_purchase()
        {
            var cart = Cart();
            cart.Checkout(true);
            Assert.Equal(new[] { "CARTVAL0029" }, cart.Messages);
            var miles = ReadyCart();
            miles.Products.Clear();
            miles.MilesPaymentCheckout(true, "LM1", "s1");
            Assert.Equal(new[] { "CARTVAL0029" }, miles.Messages);
            // Neither failure leaves a Purchase row, and the inventory line stays keyed by the
            // cart id rather than moving.
            Assert.Equal(0L, CartDb.Scalar("SELECT count(*) FROM Purchase"));
            Assert.Equal(1L, CartDb.Scalar("SELECT count(*) FROM InventoryDetail WHERE IDInventoryDetail = @p0", miles.IdCart.ToString()));
            Assert.Empty(PartnerServers.Mails);
        }

        [Fact]
        public void Miles_checkout_redeems_the_miles_then_sends_the_order()
        {
            PartnerServers.MilesBalances["LM1"] = 250;
            // Payments is static, so it is emptied and then holds only this fact's entries.
            BLCart.Cart.Purchase.PaymentMethod.Miles.Envelope.Payments.Clear();
            var cart = ReadyCart();
            cart.PurchaseInfo.CartPaymentMethod.IdPaymentMethod = 3;
            cart.MilesPaymentCheckout(false, "LM1", "s1");
            Assert.Empty(cart.Messages);
            Assert.True(cart.SendedToPrilevo);
            Assert.True(cart.PurchaseInfo.PurchaseRegistered);
            // A drop from 250 to 50 means 200 miles were taken for two units at 1000.
            Assert.Equal(50, PartnerServers.MilesBalances["LM1"]);
            long id = (long)CartDb.Scalar("SELECT IDPurchase FROM Purchase WHERE IDCart = @p0 AND Status = 2 AND InventoryCheck = 1", cart.IdCart.ToString());
            var payments = BLCart.Cart.Purchase.PaymentMethod.Miles.Envelope.Payments.Where(p => p.Item1 == id).ToList();
            Assert.Equal(new[] { "Request", "Response" }, payments.Select(p => p.Item2));
            Assert.Contains("<response_code>000</response_code>", payments[1].Item3);
            // Single also shows the redemption went out exactly once for member LM1.
            Assert.Single(PartnerServers.MilesPosts, p => p.Contains("<member_id>LM1</member_id>"));
        }

        [Fact]
        public void A_rejected_redemption_rolls_the_purchase_back()
        {
            PartnerServers.MilesBalances["LM2"] = 10;
            var cart = ReadyCart();
            cart.PurchaseInfo.CartPaymentMethod.IdPaymentMethod = 3;
            cart.MilesPaymentCheckout(false, "LM2", "s1");
            // Ten miles fall short of the 200 that the same cart took in the previous fact. The
            // purchase row is kept, with RollbackCode 8.
            Assert.Equal(new[] { "CARTVAL0054" }, cart.Messages);
            Assert.False(cart.SendedToPrilevo);
            Assert.Equal(8, CartDb.Scalar("SELECT RollbackCode FROM Purchase WHERE IDCart = @p0", cart.IdCart.ToString()));
        }
    }
}
