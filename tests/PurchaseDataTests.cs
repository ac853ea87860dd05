/*
 * Runs the purchase, coupon, discount and rating jobs against a fresh database seeded with product
 * A at 1000 and product B at 500. Purchases are read back as objects and as documents, and cart
 * lines become a discount request. Coupons are checked against a product and quantity. External
 * discount responses are saved, turned into per-product discount rows and cleaned.
 */
using System;
using System.Linq;
using Lanlanix.JalleBex.CartProcess;
using Lanlanix.JalleBex.Model;
using DALCart;
using Xunit;

namespace Lanlanix.JalleBex.Tests
{
    /// <summary>The purchase, coupon, discount and rating jobs that run on the cart database alone.</summary>
    public class PurchaseDataTests
    {
        public PurchaseDataTests()
        {
            new Database();
            CartDb.Execute("INSERT INTO Product (IDProduct, SKU, Name, PriceWithTaxes) VALUES (1, 'A', 'Acetaminofen', 1000), (2, 'B', 'Zinc', 500)");
        }

        [Fact]
        public void GetPurchaseByIDPurchase_reads_the_order_document()
        {
            // The name contains an ampersand, and it must come back intact on the object.
            CartDb.Execute("INSERT INTO Purchase (IDPurchase, IDClient, InvoiceNumber, Total, Nombre, Identificacion, Correo, SucursalVenta) VALUES (8, 3, 'FA8', 2500, 'Ana & Co', '111', 'a@b.c', '5')");
            CartDb.Execute("INSERT INTO PurchaseDetail VALUES (8, 1, 'A', 2, 1000), (8, 2, 'B', 1, 500)");
            var purchase = CartProcess.Purchase.GetPurchaseByIDPurchase(8);
            Assert.Equal("Ana & Co", purchase.Nombre);
            Assert.Equal(new[] { "A:2", "B:1" }, purchase.Details.Select(d => d.Articulo + ":" + d.Cantidad));
            // A single way to pay is reported, covering the full total of 2500.
            Assert.Equal(2500, Assert.Single(purchase.WaysToPay).Monto);
            Assert.Contains("<NumeroDocumento>FA8</NumeroDocumento>", CartProcess.Purchase.GetPurchaseByIDPurchaseJson(8));
            // A purchase ID with no row gives null.
            Assert.Null(CartProcess.Purchase.GetPurchaseByIDPurchaseJson(9));
        }

        [Fact]
        public void GetDiscountXMLPurchase_lists_the_cart_lines()
        {
            Guid cart = Guid.NewGuid();
            CartDb.Execute("INSERT INTO InventoryDetail (IDInventoryDetail, ProductSKU, XMLDetail, CreateDate) VALUES (@p0, 'A', '<InventoryDetail ProductSKU=\"A\" Quantity=\"3\" LocalCartProductId=\"0\" />', '2026-01-01')", cart.ToString());
            // The price 1000 comes from A's Product row, while the quantity 3 comes from the
            // line's XML.
            Assert.Equal("{\"IDCart\":\"" + cart + "\",\"Detalles\":[{\"Articulo\":\"A\",\"Cantidad\":3,\"Precio\":1000}]}", CartProcess.Purchase.GetDiscountXMLPurchase(cart.ToString()));
            // An unknown cart and a string that is not a GUID both give null rather than an
            // exception.
            Assert.Null(CartProcess.Purchase.GetDiscountXMLPurchase(Guid.NewGuid().ToString()));
            Assert.Null(CartProcess.Purchase.GetDiscountXMLPurchase("not a guid"));
        }

        [Fact]
        public void Gift_certificate_coupon_is_validated_against_the_product()
        {
            CartDb.Execute("INSERT INTO GiftCertificateCoupon VALUES ('GC10', 1, 5, 5, 1500, 1)");
            var ok = CartCheckoutPrilevo.ValidateAddGiftCertificateCuponToCart(Guid.NewGuid(), "GC10", "A", 1, 0, 2);
            Assert.Equal("COUPONOK", ok.CODE);
            // With two units of A at 1000 the line is 2000. The coupon takes 200, leaving 1800.
            Assert.Equal(200m, ok.Discount);
            Assert.Equal(1800m, ok.ProductPriceWithDiscount);
            // One unit, a 1000 line, gives COUPONMINAMOUNT instead.
            Assert.Equal("COUPONMINAMOUNT", CartCheckoutPrilevo.ValidateAddGiftCertificateCuponToCart(Guid.NewGuid(), "GC10", "A", 1, 0, 1).CODE);
            // Asking for B, product 2, gives COUPONNOTFOUND.
            Assert.Equal("COUPONNOTFOUND", CartCheckoutPrilevo.ValidateAddGiftCertificateCuponToCart(Guid.NewGuid(), "GC10", "B", 2, 0, 9).CODE);
        }

        [Fact]
        public void GETProductDiscountFromDB_reads_the_coupon_discounts()
        {
            CartDb.Execute("INSERT INTO GiftCertificateCoupon (Coupon, IDProduct, SupplierDiscount, CorporationDiscount) VALUES ('GC', 1, 4, 6), ('GC', 2, NULL, 6)");
            var discount = CartCheckoutPrilevo.GETProductDiscountFromDB("GC", 1, "A", Guid.NewGuid());
            // The supplier discount 4 and the corporate discount 6 come from the coupon row.
            // DescConvenio has no column there and stays 0.
            Assert.Equal(("A", 4f, 6f, 0f), (discount.Articulo, discount.DescProveedor, discount.DescCorporativo, discount.DescConvenio));
            // An unknown coupon returns an object whose Articulo is null rather than returning
            // null, and a null cart ID is accepted.
            Assert.Null(CartCheckoutPrilevo.GETProductDiscountFromDB("NONE", 1, "A", null).Articulo);
            // A NULL supplier discount makes the read throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => CartCheckoutPrilevo.GETProductDiscountFromDB("GC", 2, "B", null));
        }

        [Fact]
        public void External_discount_response_is_saved_processed_and_cleaned()
        {
            Guid cart = Guid.NewGuid();
            string response = "{\"Detalles\":[{\"Articulo\":\"A\",\"Descuento\":3,\"DescuentoProveedor\":2,\"DescuentoCorporativo\":1}]}";
            Assert.True(CartCheckoutPrilevo.SaveExternalDiscountResponse(cart, "{}", response, "<ExternalDiscount />"));
            Assert.True(CartCheckoutPrilevo.ProcessExternalDiscount(cart.ToString()));
            // Processing maps DescuentoCorporativo to DescCorporativo (1), DescuentoProveedor to
            // DescProveedor (2) and Descuento to DescConvenio (3).
            Assert.Equal("A,1,2,3", CartDb.Scalar("SELECT Articulo || ',' || DescCorporativo || ',' || DescProveedor || ',' || DescConvenio FROM TempGiftCertificateProductDiscount WHERE IDCart = @p0", cart.ToString()));
            // A second save for the same cart returns false, and afterwards the response table is
            // empty.
            Assert.False(CartCheckoutPrilevo.SaveExternalDiscountResponse(cart, "{}", response, "<ExternalDiscount />"));
            Assert.Equal(0L, CartDb.Scalar("SELECT count(*) FROM ExternalDiscountResponse"));
            // After that, a save for the cart succeeds again.
            Assert.True(CartCheckoutPrilevo.SaveExternalDiscountResponse(cart, "{}", response, "<ExternalDiscount />"));
            Assert.True(CartCheckoutPrilevo.CleanExternalDiscountResponse(cart));
            // Cleaning removes the cart's discount rows.
            Assert.Equal(0L, CartDb.Scalar("SELECT count(*) FROM TempGiftCertificateProductDiscount"));
            // A cart ID that is not a GUID gives false.
            Assert.False(CartCheckoutPrilevo.ProcessExternalDiscount("not a guid"));
        }

        [Fact]
        public void SavePurchaseRating_stores_the_rating()
        {
            Assert.True(CartCheckoutPrilevo.SavePurchaseRating(new BLCart.Cart.SurveyPurchaseRating { InvoiceNumber = "FA1", PurchaseRating = 5, ShippingRating = 4, Comment = "bien" }));
            Assert.Equal("FA1,5,4,bien", CartDb.Scalar("SELECT InvoiceNumber || ',' || PurchaseRating || ',' || ShippingRating || ',' || Comment FROM PurchaseRating"));
        }

        [Fact]
        public void GenerateSaveClientCoupon_keeps_one_coupon_per_client()
        {
            // A client's coupon starts with CLI. Asking again for the same client returns the
            // stored coupon, and another client gets a different one.
            string first = CartCheckoutPrilevo.GenerateSaveClientCoupon("111");
            Assert.StartsWith("CLI", first);
            Assert.Equal(first, CartCheckoutPrilevo.GenerateSaveClientCoupon("111"));
            Assert.NotEqual(first, CartCheckoutPrilevo.GenerateSaveClientCoupon("222"));
        }

        [Fact]
        public void Procedures_without_a_library_caller_run()
        {
            // OLD ended in 2020 and NEW ends in 2099, so processing exchanges touches only OLD and
            // moves it to stage 0.
            CartDb.Execute("INSERT INTO Exchange (Code, StartDate, EndDate, Stage, CreateDate) VALUES ('OLD', '2020-01-01', '2020-12-31', 1, '2020-01-01'), ('NEW', '2020-01-01', '2099-12-31', 1, '2020-01-01')");
            CartDb.Execute("INSERT INTO Purchase (IDPurchase, InvoiceNumber) VALUES (4, 'FA4')");
            using (var context = new PELNEVOCartEntities())
            {
                // These stored procedures are called directly on the entity context.
                Assert.Equal(1, context.ProcessExchanges());
                Assert.Contains("<NumeroDocumento>FA4</NumeroDocumento>", context.GetQualeDexXMLPurchase(4).Single());
                // The call inserts one survey row, which holds Recommend 0 and FindAll NULL.
                Assert.Equal(1, context.InsertSatisfactionSurvey(true, false, null, true, true, true, "A", "WEB"));
            }
            Assert.Equal("OLD", CartDb.Scalar("SELECT Code FROM Exchange WHERE Stage = 0"));
            Assert.Equal(1L, CartDb.Scalar("SELECT count(*) FROM SatisfactionSurvey WHERE Recommend = 0 AND FindAll IS NULL"));
        }
    }
}
