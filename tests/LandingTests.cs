/*
 * Exercises the isoprinosine landing order: it is saved, updated and read back through the cart
 * database, and validation returns message keys for missing or inconsistent fields. Each test gets
 * a fresh database seeded with one identification card. Pickup builds a complete store-pickup
 * order, and each test changes only the fields it needs.
 */
using System;
using Lanlanix.JalleBex.Landing;
using DALCart;
using Xunit;

namespace Lanlanix.JalleBex.Tests
{
    public class LandingTests
    {
        public LandingTests()
        {
            new Database();
            // Seeds the identification that the Pickup order uses, so a test that switches to an
            // unseeded identification gets an extra validation key.
            CartDb.Execute("INSERT INTO IdentificationCard (Identification, CreateDate) VALUES ('111111111', '2026-01-01')");
        }

        static IsoprinosineLanding Pickup()
        {
            return new IsoprinosineLanding
            {
                IDIsoprinosineLanding = 0, FullName = "Ana Mora", Identification = "111111111", Phone = "88888888", Email = "ana@example.com",
                FirstProduct = "ISO-500", FirstQuantity = 2, FirstPrice = 4500m, DeliveryMethod = 2, PickupShop = "Centro",
                DeliveyDate = new DateTime(2026, 12, 20), PickupHour = "14:30", PaymentMethod = 2, AcceptInformedConsent = true, Status = 1
            };
        }

        [Fact]
        public void A_new_order_is_saved_then_updated_and_read_back()
        {
            var order = Pickup();
            Assert.True(order.SaveIsoprinosineLanding("WEB", "u1"));
            // Saving an order whose ID is 0 inserts it and writes the new key back into
            // IDIsoprinosineLanding, so the second save with that ID is an update.
            Assert.True(order.IDIsoprinosineLanding > 0);
            order.Phone = "77777777";
            Assert.True(order.SaveIsoprinosineLanding("WEB", "u2"));
            var read = new IsoprinosineLanding().GetIsoprinosineLandingById(order.IDIsoprinosineLanding);
            Assert.Equal("77777777", read.Phone);
            // The pickup hour comes back with seconds appended, so "14:30" reads as "14:30:00".
            Assert.Equal("14:30:00", read.PickupHour);
            // Exactly one row exists, keeping the creating user from the first save and the
            // updating user from the second.
            Assert.Equal(1L, CartDb.Scalar("SELECT count(*) FROM IsoprinosineLanding WHERE UpdateUserId = 'u2' AND CreateUserId = 'u1'"));
        }

        [Fact]
        public void A_home_delivery_order_without_pickup_hour_is_saved()
        {
            var order = Pickup();
            // Home delivery is method 1, and a home-delivery order is stored with a null pickup
            // hour.
            order.DeliveryMethod = 1;
            order.PickupHour = null;
            Assert.True(order.SaveIsoprinosineLanding("WEB", "u1"));
            Assert.Equal(1L, CartDb.Scalar("SELECT count(*) FROM IsoprinosineLanding WHERE PickupHour IS NULL AND DeliveryMethod = 1"));
        }

        [Fact]
        public void A_missing_order_id_throws()
        {
            // An ID with no row throws a plain Exception; Assert.Throws needs that exact type, so
            // a subtype would fail the test.
            Assert.Throws<Exception>(() => new IsoprinosineLanding().GetIsoprinosineLandingById(999));
        }

        [Fact]
        public void A_complete_pickup_order_is_valid()
        {
            Assert.Empty(IsoprinosineLanding.validateEntityData(Pickup()));
        }

        [Fact]
        public void Validation_reports_each_missing_field_by_its_key()
        {
            var order = Pickup();
            order.AcceptInformedConsent = false;
            order.Phone = "";
            order.Identification = "222222222";
            order.PickupHour = null;
            // Four changed fields give four keys, and the expected array also fixes their order,
            // so the order in which validation reports keys is part of what is checked.
            Assert.Equal(new[] { "VALILD0002", "VALILD0012", "VALILD0014", "VALILD0001" }, IsoprinosineLanding.validateEntityData(order));
        }

        [Fact]
        public void Home_delivery_needs_the_address_and_cash_needs_an_amount()
        {
            var order = Pickup();
            order.DeliveryMethod = 1;
            order.PaymentMethod = 1;
            // Changing the complete pickup order to home delivery and cash payment yields five
            // keys, none of which a pickup order paid otherwise would raise.
            Assert.Equal(new[] { "VALILD0003", "VALILD0005", "VALILD0007", "VALILD0011", "VALILD0015" }, IsoprinosineLanding.validateEntityData(order));
        }
    }
}
