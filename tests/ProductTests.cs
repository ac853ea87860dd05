/*
 * Tests product queries against four seeded products: filters by category, top count and brand,
 * availability, phonetic search, same-molecule lookups and recommendations. The seed mixes
 * categories, brands, molecules and flags so that each query has rows to return and rows to leave
 * out. D is the only inactive product.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DALCart;
using Xunit;

namespace Lanlanix.JalleBex.Tests
{
    public class ProductTests
    {
        /// <summary>
        /// xUnit creates a new test-class object for every test, so this instance always runs
        /// against the database that the constructor just rebuilt.
        /// </summary>
        readonly Product.Product products = new Product.Product();

        public ProductTests()
        {
            new Database();
            CartDb.Execute(@"INSERT INTO Product (IDProduct, SKU, Name, IDProductCategory, IDProductBrand, IDProductType, Molecule, BasePrice, PriceWithTaxes, IsActive, IsShopAvailable) VALUES
                (1, 'A', 'Acetaminofen 500', 10, 100, 1, 'paracetamol', 1000, 1130, 1, 1),
                (2, 'B', 'Zinc plus', 10, 200, 2, 'zinc', 2000, 2260, 1, 0),
                (3, 'C', 'Panadol', 20, 100, 1, 'paracetamol', 1500, 1695, 1, 1),
                (4, 'D', 'Viejo', 10, 100, 1, 'otro', 500, 565, 0, 1)");
        }

        [Fact]
        public void Reduced_products_are_filtered_by_category_top_and_brand()
        {
            // Category 10 holds A, B and inactive D, but only A and B come back, so inactive
            // products are excluded.
            Assert.Equal(new[] { "A", "B" }, products.GetAllReducedProductsByFilter(10).Select(p => p.SKU));
            // FilterTop 1 keeps only the first row.
            Assert.Equal(new[] { "A" }, products.GetAllReducedProductsByFilter(FilterTop: 1).Select(p => p.SKU));
            Assert.Empty(products.GetAllReducedProductsByFilter(99));
            // Brand 100, passed as a string, gives A and C, again without inactive D.
            Assert.Equal(new[] { "A", "C" }, products.GetAllActiveReducedProductByCategoryAndBrand("100").Select(p => p.SKU));
        }

        [Fact]
        public void IsAvailable_folds_in_shop_availability()
        {
            var list = products.GetAllReducedProductsByFilter(10);
            Assert.True(list[0].IsAvailable);
            // B is active but not shop-available, so IsAvailable is false.
            Assert.False(list[1].IsAvailable);
            var attribute = new Product.ProductAttribute { IsAvailable = true };
            // Setting IsAvailable alone does not make it read true while IsShopAvailable is false.
            Assert.False(attribute.IsAvailable);
            attribute.IsShopAvailable = true;
            // After a serialization round trip with IsShopAvailable set, IsAvailable reads true.
            var serializer = new DataContractSerializer(typeof(Product.ProductAttribute));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, attribute);
            stream.Position = 0;
            Assert.True(((Product.ProductAttribute)serializer.ReadObject(stream)).IsAvailable);
        }

        [Fact]
        public void Phonetic_search_matches_sound_alike_names()
        {
            // A misspelling that sounds like the product name still finds A.
            Assert.Equal(new[] { "A" }, products.GetProductsByPhoneticSearch("asetaminofen").Select(p => p.SKU));
            Assert.Equal(new[] { "B" }, products.GetProductsByPhoneticSearchAPIS("B").Select(p => p.SKU));
            Assert.Equal(new[] { "C" }, products.PhoneticSearchReducedProductLink("panadol", 1).Select(p => p.SKU));
            // A name with no sound-alike product gives an empty list.
            Assert.Empty(products.GetProductsByPhoneticSearch("ibuprofeno"));
        }

        [Fact]
        public void GetMolecule_lists_the_other_products_of_the_molecule()
        {
            // A's molecule, paracetamol, is shared only with C, and A itself is left out of the
            // result.
            var same = products.GetMolecule("A");
            Assert.Equal("C", Assert.Single(same).SKU);
        }

        [Fact]
        public void Recommendations_are_read_logged_and_completed()
        {
            CartDb.Execute("INSERT INTO RecommendedProduct (SKU, RecommendedSKU, Priority) VALUES ('A', 'C', 1), ('A', 'B', 2)");
            // With a count of 1, only C, the priority-1 recommendation, is returned.
            Assert.Contains("SKU=\"C\"", products.GetRecommendedProductsBySku("A", 1));
            Assert.DoesNotContain("SKU=\"B\"", products.GetRecommendedProductsBySku("A", 1));
            // Cart "cart1" holds A, so the recommendations for the cart come from A's list.
            CartDb.Execute("INSERT INTO InventoryDetail (IDInventoryDetail, ProductSKU, CreateDate) VALUES ('cart1', 'A', '2026-01-01')");
            Assert.Contains("SKU=\"C\"", products.GetRecommendedProductsByIDCart("cart1", 5));
            // Logging returns the new log row's ID as a string, here "1".
            Assert.Equal("1", products.InsertRecommendedProductLog("{\"IDCart\":\"cart1\",\"SKU\":\"C\"}"));
            // Marking the recommendations completed succeeds once. A second call for the same cart
            // finds nothing left to mark and returns false.
            Assert.True(Product.Product.SetRecommendedProductAsCompleted(55, "cart1", "u1"));
            Assert.False(Product.Product.SetRecommendedProductAsCompleted(55, "cart1", "u1"));
            // The purchase ID is written to the completed log row and reads back as the string
            // "55".
            Assert.Equal("55", CartDb.Scalar("SELECT IDPurchase FROM RecommendedProductLog WHERE Completed = 1"));
        }
    }
}
