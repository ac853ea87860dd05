/*
 * Tests the calls to partner services, which the in-memory PartnerServers stubs answer: inventory
 * lookups, order hand-off, product discounts, coupon campaigns and client registration. Each test
 * rebuilds the database and reloads two stock rows for SKU A held in different chains. Results are
 * checked both in the reply text and in the cart tables that the calls write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlanix.JalleBex.CartProcess;
using Lanlanix.JalleBex.Inventory;
using Lanlanix.JalleBex.Stubs;
using DALCart;
using Xunit;

namespace Lanlanix.JalleBex.Tests
{
    /// <summary>
    /// Named collection for the tests that share the static PartnerServers data.
    /// </summary>
    [Collection("Partners")]
    public class PartnerTests
    {
        public PartnerTests()
        {
            new Database();
            // The stock list is static, so it is cleared before the two rows are added; otherwise
            // rows would pile up across tests.
            PartnerServers.Stocks.Clear();
            PartnerServers.Stocks.Add(new Stock { Sku = "A", CodigoFarmacia = "5", Farmacia = "Centro", Cadena = "PEL", Cantidad = 3 });
            PartnerServers.Stocks.Add(new Stock { Sku = "A", CodigoFarmacia = "70", Farmacia = "Otra", Cadena = "OTR", Cantidad = 8 });
        }

        [Fact]
        public void Dokka_inventory_is_asked_and_stored_as_cart_stock()
        {
            // Asks for SKUs A and Z. Z has no stock, and the JSON reply carries the A rows.
            string reply = InventoryResponse.GetDokkaInventory(InventoryResponse.GetDokkaInventoryRequest("c1", "A,Z"));
            Assert.Contains("\"CodigoFarmacia\":\"5\"", reply);
            Assert.True(InventoryResponse.SaveDokkaResponse("c1", reply));
            // Rows from both chains are stored for the cart: 3 + 8 = 11.
            Assert.Equal(11L, CartDb.Scalar("SELECT sum(Cantidad) FROM TempInventory WHERE IDCart = 'c1' AND Sku = 'A'"));
            // A reply that is not JSON yields an empty string instead of an exception.
            Assert.Equal("", InventoryResponse.GetDokkaInventory("not json"));
        }

        [Fact]
        public void Inventory_by_chain_answers_the_chain_stock()
        {
            // Only the OTR chain's row with 8 units is returned; PEL's 3 units are left out.
            string reply = InventoryResponse.GetInventoryByChain("{\"Cadena\":\"OTR\",\"Articulos\":[\"A\"]}");
            Assert.Contains("\"Cantidad\":8", reply);
            Assert.DoesNotContain("\"Cantidad\":3", reply);
            // A request with no chain and no article list yields an empty string.
            Assert.Equal("", InventoryResponse.GetInventoryByChain("{}"));
        }

        [Fact]
        public void SendToPrilevoWCF_hands_the_order_over()
        {
            // Purchase 22 has a zero total and no detail rows. Purchase 23 is never inserted.
            CartDb.Execute("INSERT INTO Purchase (IDPurchase, InvoiceNumber, Total, Identificacion) VALUES (21, 'FA21', 100, '111'), (22, 'FA22', 0, '111')");
            CartDb.Execute("INSERT INTO PurchaseDetail VALUES (21, 1, 'A', 1, 100)");
            Assert.True(CartCheckoutPrilevo.SendToPrilevoWCF(21));
            // The order the stub receives carries the invoice number as NumeroDocumento.
            Assert.Contains(PartnerServers.PrilevoOrders, o => o.Contains("<NumeroDocumento>FA21</NumeroDocumento>"));
            // The zero-total purchase and the missing one are both refused with false.
            Assert.False(CartCheckoutPrilevo.SendToPrilevoWCF(22));
            Assert.False(CartCheckoutPrilevo.SendToPrilevoWCF(23));
        }

        [Fact]
        public void GetProductsDiscount_replaces_the_cart_discount_rows()
        {
            // The stub gives SKU A three discounts, and the query below shows them landing in
            // DescConvenio, DescCorporativo and DescProveedor in that order.
            PartnerServers.PrilevoDiscounts["A"] = new[] { 1f, 2f, 3f };
            // This stale row for the same cart must be gone after the call.
            CartDb.Execute("INSERT INTO TempGiftCertificateProductDiscount (Articulo, DescCorporativo, CreateDate, IDCart) VALUES ('OLD', 9, '2026-01-01', 'c2')");
            var products = new List<srv_Discount.InfoArticulo> { new srv_Discount.InfoArticulo { Articulo = "A" }, new srv_Discount.InfoArticulo { Articulo = "Z" } };
            Assert.True(CartCheckoutPrilevo.GetProductsDiscount("c2", products));
            // Only A is stored. Z gets no row, and the old row has been replaced.
            Assert.Equal("A,1,2,3", CartDb.Scalar("SELECT group_concat(Articulo || ',' || DescConvenio || ',' || DescCorporativo || ',' || DescProveedor) FROM TempGiftCertificateProductDiscount WHERE IDCart = 'c2'"));
            // A call with only Z still returns true, and the cart is left with exactly one
            // discount row.
            Assert.True(CartCheckoutPrilevo.GetProductsDiscount("c2", new List<srv_Discount.InfoArticulo> { new srv_Discount.InfoArticulo { Articulo = "Z" } }));
            Assert.Equal(1L, CartDb.Scalar("SELECT count(*) FROM TempGiftCertificateProductDiscount WHERE IDCart = 'c2'"));
        }

        [Fact]
        public void ApplyCouponsFromDokka_stores_the_computed_discount()
        {
            // The campaign value for A is 10. With price 1000 and quantity 2 the line is 2000, and
            // the expected total discount of 200 is 10% of it.
            PartnerServers.DokkaCampaigns["A"] = 10m;
            Guid cart = Guid.NewGuid();
            CartDb.Execute("INSERT INTO Product (IDProduct, SKU, Name, PriceWithTaxes) VALUES (1, 'A', 'a', 1000)");
            // The cart row is stored under the upper-case ID while the calls below pass the
            // lower-case string, yet they still find it.
            CartDb.Execute("INSERT INTO InventoryDetail (IDInventoryDetail, ProductSKU, XMLDetail, CreateDate) VALUES (@p0, 'A', '<InventoryDetail ProductSKU=\"A\" Quantity=\"2\" LocalCartProductId=\"0\" />', '2026-01-01')", cart.ToString().ToUpperInvariant());
            string value = CartCheckoutPrilevo.ApplyCouponsFromDokka(cart.ToString());
            Assert.Contains("\"TotalDescuento\": 200", value);
            // The computed discount is also written as XML into ExternalDiscountResponse under the
            // cart ID as passed.
            Assert.Contains("<TotalDescuento>200", (string)CartDb.Scalar("SELECT ResponseXML FROM ExternalDiscountResponse WHERE IDCart = @p0", cart.ToString()));
            Assert.True(CartCheckoutPrilevo.ProcessExternalDiscount(cart.ToString()));
            // Processing that stored response writes the campaign value 10 as DescConvenio for A.
            Assert.Equal("A,10", CartDb.Scalar("SELECT Articulo || ',' || DescConvenio FROM TempGiftCertificateProductDiscount WHERE IDCart = @p0", cart.ToString()));
            // A cart with no inventory rows yields null.
            Assert.Null(CartCheckoutPrilevo.ApplyCouponsFromDokka(Guid.NewGuid().ToString()));
        }

        [Fact]
        public void SaveClientFidelity_logs_in_then_creates_the_client()
        {
            Assert.True(CartCheckoutPrilevo.SaveClientFidelity("111111111", "Ana", "Mora", "ana@example.com", "88888888"));
            // The stub records the created client with its identityCard.
            Assert.Contains(PartnerServers.FidelityClients, c => (string)c["identityCard"] == "111111111");
            // An empty identification makes the call return false.
            Assert.False(CartCheckoutPrilevo.SaveClientFidelity("", "Ana", "Mora", "ana@example.com", "88888888"));
        }

        [Fact]
        public void SaveClientUcontact_logs_request_and_response()
        {
            Assert.True(CartCheckoutPrilevo.SaveClientUcontact("1", "111111111", "Ana Mora", "88888888", "ana@example.com", 5, "u1"));
            // One request row and one response row are logged for client 5, in that order.
            Assert.Equal("Request|Response", CartDb.Scalar("SELECT group_concat(Type, '|') FROM UcontactRequestResponse WHERE IDClient = 5"));
            // An empty phone makes the call return false, yet a response is still logged, and it
            // carries "Datos incompletos".
            Assert.False(CartCheckoutPrilevo.SaveClientUcontact("1", "222222222", "Eva", "", "eva@example.com", 6, "u1"));
            Assert.Contains("Datos incompletos", (string)CartDb.Scalar("SELECT Data FROM UcontactRequestResponse WHERE IDClient = 6 AND Type = 'Response'"));
        }
    }
}
