/*
 * Seeds tables with raw SQL through CartDb.Execute, runs one data job of the exchange, log or
 * inventory classes, and then checks either its return value or rows read back with CartDb.Scalar.
 * Values are bound positionally as @p0, most often a fresh cart Guid that keys the seeded rows.
 * Several queries fold columns or rows into one string with || and group_concat, so a single
 * Assert.Equal checks them all.
 */
using System;
using System.Linq;
using Lanlanix.JalleBex.Client;
using Lanlanix.JalleBex.Exchange;
using Lanlanix.JalleBex.Inventory;
using DALCart;
using Xunit;

namespace Lanlanix.JalleBex.Tests
{
    /// <summary>The data jobs of the exchange, log and inventory classes, each on a new database.</summary>
    public class DataJobTests
    {
        public DataJobTests() { new Database(); }

        [Fact]
        public void Ucontact_rows_are_written_with_their_type()
        {
            Assert.True(Ucontact.SaveRequestUcontact(7, "req", "u1"));
            Assert.True(Ucontact.SaveResponseUcontact(7, "resp", "u1"));
            Assert.True(Ucontact.SaveErrorUcontact(7, "err", "u1"));
            // Ordering by the identity column shows the three rows in call order, each with its
            // own type. Filtering on CreateProgID WEB checks that every save stamps that value.
            Assert.Equal("Request,req|Response,resp|Error,err", CartDb.Scalar(
                "SELECT group_concat(Type || ',' || Data, '|') FROM (SELECT * FROM UcontactRequestResponse WHERE IDClient = 7 AND CreateProgID = 'WEB' ORDER BY IDUcontactRequestResponse)"));
        }

        [Fact]
        public void GetRedemptionRules_filters_by_name()
        {
            CartDb.Execute("INSERT INTO RedemptionRule (RuleName, EcommerceMechanics, Status) VALUES ('Canje 2x1', 'M1', 'A'), ('Canje 3x2', 'M2', 'A'), ('Otro', 'M3', 'A')");
            // Both matches start with the searched word, so this fact cannot tell a prefix match
            // from a substring match. Otro is left out.
            var rules = RedemptionRule.GetRedemptionRules("Canje");
            Assert.Equal(new[] { "Canje 2x1", "Canje 3x2" }, rules.Select(r => r.RuleName));
            Assert.Equal("M2", rules[1].EcommerceMechanics);
        }

        [Fact]
        public void GetAllExchanges_reads_the_exchange_list()
        {
            Assert.Empty(Exchange.Exchange.GetAllExchanges());
            CartDb.Execute("INSERT INTO Exchange (Laboratory, Code, Description, StartDate, EndDate, Stage, CreateDate, Points, Mechanics) VALUES ('Lab & Co', 'EX1', 'Compre 3', '2026-01-01 00:00:00', '2026-12-31 00:00:00', 1, '2026-01-01 00:00:00', 40, '3+1')");
            var exchange = Assert.Single(Exchange.Exchange.GetAllExchanges());
            // The ampersand must come back unchanged, and the end date text must come back as a
            // DateTime at midnight.
            Assert.Equal("Lab & Co", exchange.Laboratory);
            Assert.Equal(40, exchange.Points);
            Assert.Equal(new DateTime(2026, 12, 31), exchange.EndDate);
        }

        [Fact]
        public void AddDeletedProductCartWithoutInventory_stores_the_row()
        {
            Assert.True(new DeletedProductCartWithoutInventory().AddDeletedProductCartWithoutInventory(
                new DeletedProductCartWithoutInventory { IDClient = 3, ProductSku = "A1", Quantity = 4, StockQuantity = 1, IDCart = "c1", SendNotification = true }));
            // WS is expected even though the entity never sets CreateUserId.
            Assert.Equal("A1,4,1,WS", CartDb.Scalar("SELECT ProductSku || ',' || Quantity || ',' || StockQuantity || ',' || CreateUserId FROM DeletedProductCartWithoutInventory WHERE IDClient = 3"));
        }

        [Fact]
        public void GetProductInventory_pairs_skus_with_quantities_and_allocates_stock()
        {
            string cart = Guid.NewGuid().ToString();
            // A has 2 units at code 5 and 3 at code 9, B has 1 unit at code 9, and C has none. The
            // request asks for 4 A, 1 B and 1 C, with 5 as the first argument.
            CartDb.Execute("INSERT INTO TempInventory (Cantidad, CodigoFarmacia, Sku, CreateDate, IDCart) VALUES (2, '5', 'A', '2026-01-01', @p0), (3, '9', 'A', '2026-01-01', @p0), (1, '9', 'B', '2026-01-01', @p0)", cart);
            var rows = InventoryResponse.GetProductInventory(5, 1, 2, "A,B,C", "4,1,1", cart);
            Assert.Equal(new[] { "A", "B", "C" }, rows.Select(r => r.Sku));
            Assert.Equal(new bool?[] { true, true, false }, rows.Select(r => r.ThereIsInventory));
            Assert.Equal(new bool?[] { false, false, false }, rows.Select(r => r.DeliveryInOneHour));
            // A needs both codes (2 + 2 of its 5 units), so it is in stock but not in one shop; B
            // is met at code 9 alone. In the JSON fact, code 5 alone covers the line and
            // DeliveryInOneHour is true; here no line is fully covered at code 5.
            Assert.Equal(new bool?[] { false, true, false }, rows.Select(r => r.AllInSameShop));
            // All 2 units at code 5 are taken first, and the remaining 2 of the 4 come from code
            // 9. Three lines result in all: two for A and one for B.
            Assert.Equal(new[] { "5:2", "9:2" }, rows[0].InventoryDetailList.Select(d => d.ShopCode + ":" + d.Quantity));
            Assert.Empty(rows[2].InventoryDetailList);
            Assert.Equal(3L, CartDb.Scalar("SELECT count(*) FROM InventoryDetail WHERE IDInventoryDetail = @p0", cart));

            // Without a cart id, the seeded rows give no stock for A.
            var again = InventoryResponse.GetProductInventoryII(5, 1, 2, "A", "1");
            Assert.False(Assert.Single(again).ThereIsInventory);
        }

        [Fact]
        public void GetProductInventoryJSON_keeps_the_local_cart_line()
        {
            string cart = Guid.NewGuid().ToString();
            CartDb.Execute("INSERT INTO TempInventory (Cantidad, CodigoFarmacia, Sku, CreateDate, IDCart) VALUES (5, '5', 'A', '2026-01-01', @p0)", cart);
            // Five units at code 5 cover the 2 asked for. LocalCartProductId 17 must reach both
            // the row and its single detail line.
            var row = Assert.Single(InventoryResponse.GetProductInventoryJSON(5, 1, 2, "[{\"ProductSKU\":\"A\",\"Quantity\":2,\"LocalCartProductId\":17}]", cart));
            Assert.Equal(17, row.LocalCartProductId);
            Assert.True(row.DeliveryInOneHour);
            Assert.Equal(17, Assert.Single(row.InventoryDetailList).LocalCartProductId);
        }

        [Fact]
        public void GetProductsInventoryWithoutInventory_lists_only_short_skus()
        {
            string cart = Guid.NewGuid().ToString();
            CartDb.Execute("INSERT INTO TempInventory (Cantidad, CodigoFarmacia, Sku, CreateDate, IDCart) VALUES (5, '5', 'A', '2026-01-01', @p0), (1, '5', 'B', '2026-01-01', @p0)", cart);
            var row = Assert.Single(InventoryResponse.GetProductsInventoryWithoutInventory(5, 1, 2, "A,B", "2,2", cart));
            // A's 5 units cover the 2 asked for, so A is left out. B's line reports the 1 unit in
            // stock, not the 2 asked for.
            Assert.Equal("B", row.Sku);
            Assert.Equal(1, row.InventoryQuantity);
        }

        [Fact]
        public void Temporary_cart_rows_are_deleted()
        {
            Guid cart = Guid.NewGuid();
            CartDb.Execute("INSERT INTO TempInventory (Cantidad, Sku, CreateDate, IDCart) VALUES (1, 'A', '2026-01-01', @p0), (1, 'B', '2026-01-01', @p0)", cart.ToString());
            Assert.True(InventoryResponse.DeleteProductInventotyByIDCart(cart.ToString()));
            // The second call finds nothing to delete, so the result tells whether any row was
            // removed.
            Assert.False(InventoryResponse.DeleteProductInventotyByIDCart(cart.ToString()));
            CartDb.Execute("INSERT INTO TempShopInventory (Alias, Distance, CreateDate, IDCart) VALUES ('S1', 1, '2026-01-01', @p0)", cart.ToString());
            // DeleteTempData takes the Guid itself rather than its string, and clears
            // TempShopInventory as well.
            Assert.True(InventoryResponse.DeleteTempData(cart));
            Assert.Equal(0L, CartDb.Scalar("SELECT count(*) FROM TempShopInventory"));
        }

        [Fact]
        public void GetBoxInventorySkus_returns_the_box_skus_of_the_list()
        {
            CartDb.Execute("INSERT INTO Product (IDProduct, SKU, Name, IsBox) VALUES (1, 'A', 'a', 1), (2, 'B', 'b', 0), (3, 'C', 'c', 1)");
            // C is a box but is not in the list. A list with no box gives an empty string, not
            // null.
            Assert.Equal("A", InventoryResponse.GetBoxInventorySkus("A,B"));
            Assert.Equal("", InventoryResponse.GetBoxInventorySkus("B"));
        }

        [Fact]
        public void GetInventoryShopsPoints_lists_the_cart_shops_nearest_first()
        {
            CartDb.Execute("INSERT INTO ShopPoint VALUES ('Far', 9.9, -84.1, '10', 'u1'), ('Near', 9.5, -84.2, '20', 'u2')");
            CartDb.Execute("INSERT INTO TempShopInventory (Alias, Distance, CreateDate, IDCart) VALUES ('Far', 8, '2026-01-01', 'c1'), ('Near', 2, '2026-01-01', 'c1')");
            var shops = InventoryResponse.GetInventoryShopsPoints("c1", 1);
            // The order follows Distance in TempShopInventory, 2 before 8, not the order in which
            // the rows were inserted.
            Assert.Equal(new[] { "Near", "Far" }, shops.Select(s => s.Alias));
            Assert.Equal(9.5f, shops[0].Latitude);
        }

        [Fact]
        public void Dokka_request_is_built_and_its_response_stored_as_cart_stock()
        {
            string request = InventoryResponse.GetDokkaInventoryRequest("c9", "A, B");
            // The spaces after the commas are removed from the article list.
            Assert.Equal("{\"IDCart\":\"c9\",\"Articulos\":[\"A\",\"B\"]}", request);
            Assert.True(InventoryResponse.SaveDokkaResponse("c9", "{\"Ok\":true,\"Value\":[{\"Sku\":\"A\",\"CodigoFarmacia\":\"5\",\"Farmacia\":\"Centro\",\"Cantidad\":3}]}"));
            Assert.Equal("A,5,3", CartDb.Scalar("SELECT Sku || ',' || CodigoFarmacia || ',' || Cantidad FROM TempInventory WHERE IDCart = 'c9'"));
            // Text that is not JSON and a reply with Ok false both give false.
            Assert.False(InventoryResponse.SaveDokkaResponse("c9", "not json"));
            Assert.False(InventoryResponse.SaveDokkaResponse("c9", "{\"Ok\":false,\"Value\":[]}"));
        }

        [Fact]
        public void ValitadeDeliveryTime_is_true_when_a_purchase_line_cannot_go_in_one_hour()
        {
            CartDb.Execute("INSERT INTO InventoryDetail (IDInventoryDetail, ProductSKU, CreateDate, DeliveryInOneHour) VALUES ('cart', 'A', '2026-01-01', 1), ('cart', 'B', '2026-01-01', 0)");
            // No line is keyed by 41 yet.
            Assert.False(InventoryDetail.ValitadeDeliveryTime("41"));
            Assert.True(CartProcess.Purchase.ChangeInventoryDetailID(41, "cart"));
            // After the lines move from the cart key to purchase 41, B's DeliveryInOneHour of 0
            // makes the result true. The second move finds no line left under the cart key and
            // gives false.
            Assert.True(InventoryDetail.ValitadeDeliveryTime("41"));
            Assert.False(CartProcess.Purchase.ChangeInventoryDetailID(41, "cart"));
        }
    }
}
