// The library used the way its caller, a web service, uses it: a new cart database from the
// schema, the partner stand-ins started, then a few jobs with their results printed.
using System;
using System.IO;
using Lanlanix.BLCart.Cart;
using Lanlanix.BLCart.Cart.Client.ClientAddress;
using Lanlanix.BLCart.Client;
using Lanlanix.BLCart.Shop;
using Lanlanix.JalleBex.CartProcess;
using Lanlanix.JalleBex.Inventory;
using Lanlanix.JalleBex.Landing;
using Lanlanix.JalleBex.NPS;
using Lanlanix.JalleBex.Stubs;

// Rebuilds the cart database from its schema script, starts the partner servers, then runs one job
// after another: NPS scores, a landing order saved and read back, the exchange list, a stock
// lookup and a checkout. File.Delete raises no error when the file is absent, so a first run
// starts the same way as later runs. Order matters: every job needs the tables the script creates,
// and the static shop, client and stock lists must be filled before the lookup and checkout that
// read them. The partner servers stay up until the program ends, when the using declaration
// disposes them.
File.Delete("cart-example.db");
// The script is looked up under Model in the program's own folder (AppContext.BaseDirectory), so
// it is found whatever the working directory is.
DALCart.CartDb.Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Model", "PELNEVOCart.sql")));
// Disposing at program end closes every HTTP listener and stops the SMTP listener.
using var partners = new PartnerServers();

foreach (var score in new[] { new NPS { UserId = "1-2345-6789", Npsvalue = 9 }, new NPS { UserId = "12 34", Npsvalue = 5 } })
{
    var errors = NPS.ValidateRequest(score);
    // Only a score with an empty error list is saved, and the SaveNPS result is printed; otherwise
    // its error codes are printed, joined by commas.
    Console.WriteLine($"NPS {score.UserId}: " + (errors.Count == 0 ? "saved " + NPS.SaveNPS(score) : string.Join(",", errors)));
}

var order = new IsoprinosineLanding { FullName = "Ana Mora", Identification = "111111111", Phone = "88888888", Email = "ana@example.com", FirstProduct = "ISO-500",
    FirstQuantity = 2, DeliveryMethod = 2, PickupShop = "Centro", DeliveyDate = DateTime.Today.AddDays(1), PickupHour = "14:30", PaymentMethod = 2, AcceptInformedConsent = true, Status = 1 };
// The same order is validated twice: here before any ID card is on record, and again after the
// block below adds one.
Console.WriteLine("Landing order validation: [" + string.Join(",", IsoprinosineLanding.validateEntityData(order)) + "]");
// Writes an ID card with the order's identification and an exchange valid from today for one
// month; SaveChanges must finish before the second validation and GetAllExchanges so that they can
// read these rows.
using (var context = new Lanlanix.JalleBex.Model.PELNEVOCartEntities())
{
    context.IdentificationCards.Add(new Lanlanix.JalleBex.Model.IdentificationCard { Identification = "111111111", CreateDate = DateTime.Now });
    context.Exchanges.Add(new Lanlanix.JalleBex.Model.Exchange { Laboratory = "Lab", Code = "EX1", Description = "Compre 3 lleve 4", StartDate = DateTime.Today, EndDate = DateTime.Today.AddMonths(1), Stage = 1, Points = 40, CreateDate = DateTime.Now });
    context.SaveChanges();
}
Console.WriteLine("Landing order validation once the ID card is on record: [" + string.Join(",", IsoprinosineLanding.validateEntityData(order)) + "], saved " + order.SaveIsoprinosineLanding("WEB", "example"));
// A fresh instance reads the order back by the IDIsoprinosineLanding that the saved order carries.
var reloaded = new IsoprinosineLanding().GetIsoprinosineLandingById(order.IDIsoprinosineLanding);
Console.WriteLine($"Landing order {reloaded.IDIsoprinosineLanding}: {reloaded.FullName}, pick-up at {reloaded.PickupShop} {reloaded.PickupHour}");

foreach (var exchange in Lanlanix.JalleBex.Exchange.Exchange.GetAllExchanges())
    Console.WriteLine($"Exchange {exchange.Code}: {exchange.Description}, {exchange.Points} points until {exchange.EndDate:yyyy-MM-dd}");

// Shop 1 serves delivery methods 1 and 2 within 5 km. The address point below is 0.001 degrees off
// in each axis, about 0.16 km by the haversine distance in the shop code, so it lies well inside
// that range.
Shop.Shops.Add(new Shop { IDShop = 1, IDDeliveryArea = 10, OpenDeliveryMethods = { 1, 2 }, Latitude = 9.93, Longitude = -84.08, DeliveryRangeKm = 5 });
ClientFullEntity.Clients[3] = new ClientFullEntity { IdClient = 3, Name = "Ana", LastName = "Mora", Identification = "111111111", Email = "ana@example.com" };
var cart = new CartCheckoutPrilevo { IdCart = Guid.NewGuid(), Client = new CartClient { IdClient = 3 } };
cart.Products.Add(new CartProduct { SKU = "A", Quantity = 2, Price = 1000 });
cart.AddReplaceClientAddress(new CartAddress { IdDeliveryMethod = 2, MapPoints = new Lanlanix.Shared.Maps.MapPoint { Latitude = 9.931, Longitude = -84.081 } });
PartnerServers.Stocks.Add(new Stock { Sku = "A", CodigoFarmacia = "1", Farmacia = "Centro", Cantidad = 5 });
// The Dokka inventory reply is fetched and stored under the cart id first, and the lookup on the
// next line is given the same id string.
InventoryResponse.SaveDokkaResponse(cart.IdCart.ToString(), InventoryResponse.GetDokkaInventory(InventoryResponse.GetDokkaInventoryRequest(cart.IdCart.ToString(), "A")));
// Indexing [0] throws if the lookup returns no entries.
var stock = InventoryResponse.GetProductInventory(1, 1, 2, "A", "2", cart.IdCart.ToString())[0];
Console.WriteLine($"Stock of A: {stock.InventoryQuantity}, delivery in one hour: {stock.DeliveryInOneHour}");
cart.Checkout(true);
// Mails.Count is the number of messages the SMTP listener of PartnerServers has taken so far.
Console.WriteLine($"Checkout {cart.PurchaseInfo.OrderId}: sent to Prilevo {cart.SendedToPrilevo}, mails received {PartnerServers.Mails.Count}, messages [{string.Join(",", cart.Messages)}]");
