// Stand-ins for the partner servers that cannot be had here: Prilevo (orders and discounts),
// Dokka (discounts and inventory, also by chain), Fidelity, Ucontact, LifeMiles (plain XML
// redemption posts) and an SMTP receiver. They listen on the addresses that the app settings give
// (127.0.0.1 here) and answer from what they receive and from the data the caller puts in the
// lists below.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanlanix.JalleBex.Stubs
{
    public class Stock
    {
        public string Sku { get; set; }
        public string CodigoFarmacia { get; set; }
        public string Farmacia { get; set; }
        public string Cadena { get; set; }
        public int Cantidad { get; set; }
    }

    public sealed class PartnerServers : IDisposable
    {
        /// <summary>Order documents Prilevo has read and kept.</summary>
        public static readonly List<string> PrilevoOrders = new List<string>();
        /// <summary>Prilevo's discounts by SKU: convenio, corporate and supplier percentages.</summary>
        public static readonly Dictionary<string, float[]> PrilevoDiscounts = new Dictionary<string, float[]>();
        /// <summary>Dokka's campaigns: discount percentage by SKU.</summary>
        public static readonly Dictionary<string, decimal> DokkaCampaigns = new Dictionary<string, decimal>();
        /// <summary>The stock Dokka and the chains hold.</summary>
        public static readonly List<Stock> Stocks = new List<Stock>();
        public static readonly List<JObject> FidelityClients = new List<JObject>();
        public static readonly List<JObject> UcontactUsers = new List<JObject>();
        /// <summary>LifeMiles balances by member id.</summary>
        public static readonly Dictionary<string, int> MilesBalances = new Dictionary<string, int>();
        /// <summary>Redemption requests LifeMiles took.</summary>
        public static readonly List<string> MilesPosts = new List<string>();
        /// <summary>Raw messages the SMTP receiver took.</summary>
        public static readonly List<string> Mails = new List<string>();

        static readonly HashSet<string> fidelityTokens = new HashSet<string>();
        readonly List<HttpListener> listeners = new List<HttpListener>();
        readonly Dictionary<string, Func<HttpListenerRequest, string, string>> routes = new Dictionary<string, Func<HttpListenerRequest, string, string>>();
        TcpListener smtp;

        static string Setting(string name) { return ConfigurationManager.AppSettings[name]; }

        public PartnerServers()
        {
            Route("PrilevoPurchaseURLService", PrilevoPurchase);
            Route("PrilevoDiscountsURLService", PrilevoDiscount);
            Route("DokkaDiscountURL", DokkaDiscount);
            Route("DokkaInventoryURLService", Inventory);
            Route("InventoryUrlByChain", Inventory);
            Route("FidelityLoginService", FidelityLogin);
            Route("FidelityCreateUserService", FidelityCreate);
            Route("UcontactCreateUserURL", UcontactCreate);
            Route("MilesRedemptionURLService", MilesRedemption);
            foreach (var prefix in routes.Keys.Select(u => new Uri(u).GetLeftPart(UriPartial.Authority) + "/").Distinct())
            {
                var listener = new HttpListener();
                listener.Prefixes.Add(prefix);
                listener.Start();
                listeners.Add(listener);
                new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            }
            smtp = new TcpListener(IPAddress.Parse(Setting("SMTP")), int.Parse(Setting("SmtpPort")));
            smtp.Start();
            new Thread(ServeSmtp) { IsBackground = true }.Start();
        }

        void Route(string setting, Func<HttpListenerRequest, string, string> handler)
        {
            if (Setting(setting) != null)
                routes[Setting(setting).TrimEnd('/')] = handler;
        }

        void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string reply;
                string url = context.Request.Url.GetLeftPart(UriPartial.Path).TrimEnd('/');
                try
                {
                    reply = routes.TryGetValue(url, out var handler) ? handler(context.Request, body) : null;
                    context.Response.StatusCode = reply == null ? 404 : 200;
                }
                catch (Exception ex)
                {
                    reply = ex.Message;
                    context.Response.StatusCode = 500;
                }
                context.Response.ContentType = reply != null && reply.StartsWith("<s:Envelope") ? "application/soap+xml; charset=utf-8" : "application/json; charset=utf-8";
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        static string Response(bool ok, object value, string message)
        {
            return JsonConvert.SerializeObject(new { Ok = ok, Messages = message == null ? new object[0] : new object[] { new { Code = "ERROR", Text = message } }, Value = value });
        }

        static JObject ReadJson(string body)
        {
            try { return JObject.Parse(body); } catch (JsonException) { return null; }
        }

        static string PrilevoPurchase(HttpListenerRequest request, string body)
        {
            var document = new XmlDocument();
            try { document.LoadXml(body); } catch (XmlException) { return Response(false, null, "Documento ilegible"); }
            if (document.DocumentElement.Name != "Purchase" || document.SelectNodes("/Purchase/Details/Detail").Count == 0)
                return Response(false, null, "Orden sin detalle");
            if (string.IsNullOrWhiteSpace(document.SelectSingleNode("/Purchase/Identificacion")?.InnerText))
                return Response(false, null, "Orden sin identificacion del cliente");
            lock (PrilevoOrders) PrilevoOrders.Add(body);
            return Response(true, null, null);
        }

        static string PrilevoDiscount(HttpListenerRequest request, string body)
        {
            var articles = ReadJson(body)?["ListaArticulos"] as JArray;
            if (articles == null)
                return Response(false, null, "Criterio ilegible");
            var value = articles.Select(a => (string)a["Articulo"]).Where(PrilevoDiscounts.ContainsKey)
                .Select(s => new { Articulo = s, DescConvenio = PrilevoDiscounts[s][0], DescCorporativo = PrilevoDiscounts[s][1], DescProveedor = PrilevoDiscounts[s][2] });
            return Response(true, value.ToList(), null);
        }

        static string DokkaDiscount(HttpListenerRequest request, string body)
        {
            var lines = ReadJson(body)?["Detalles"] as JArray;
            if (lines == null)
                return Response(false, null, "Documento ilegible");
            var details = lines.Select(l => new
            {
                Articulo = (string)l["Articulo"],
                Monto = (decimal)l["Precio"] * (int)l["Cantidad"],
                Porcentaje = DokkaCampaigns.TryGetValue((string)l["Articulo"], out decimal p) ? p : 0m
            }).ToList();
            var value = new
            {
                TotalPrecio = details.Sum(d => d.Monto),
                TotalDescuento = details.Sum(d => d.Monto * d.Porcentaje / 100),
                Detalles = details.Select(d => new { d.Articulo, Descuento = d.Porcentaje, DescuentoProveedor = 0m, DescuentoCorporativo = 0m, ImpulsoComercialDescuentoPorcentaje = d.Porcentaje }),
                ImpulsoComercialValidado = details.Where(d => d.Porcentaje > 0).Select((d, i) => new { Linea = i + 1, Codigo = "CAMP-" + d.Articulo, Aplicado = 1 })
            };
            return Response(true, value, null);
        }

        static string Inventory(HttpListenerRequest request, string body)
        {
            var json = ReadJson(body);
            var skus = json?["Articulos"] as JArray;
            if (skus == null)
                return Response(false, null, "Solicitud ilegible");
            string chain = (string)json["Cadena"];
            var wanted = skus.Select(s => (string)s).ToList();
            return Response(true, Stocks.Where(s => wanted.Contains(s.Sku) && (chain == null || s.Cadena == chain)).ToList(), null);
        }

        static string FidelityLogin(HttpListenerRequest request, string body)
        {
            var json = ReadJson(body);
            if (json == null || (string)json["username"] != Setting("FidelityUser") || (string)json["password"] != Setting("FidelityPassword"))
                return JsonConvert.SerializeObject(new { token = "", status = "401", code = "Unauthorized", message = "Credenciales invalidas" });
            string token = Guid.NewGuid().ToString("N");
            lock (fidelityTokens) fidelityTokens.Add(token);
            return JsonConvert.SerializeObject(new { token, status = "200", code = "Success", message = "" });
        }

        static string FidelityCreate(HttpListenerRequest request, string body)
        {
            var json = ReadJson(body);
            string id = Guid.NewGuid().ToString("N");
            if (request.Headers["Authorization"] == null || !fidelityTokens.Contains(request.Headers["Authorization"]))
                return JsonConvert.SerializeObject(new { transactionId = id, code = "Unauthorized", message = "Token invalido" });
            if (json == null || string.IsNullOrWhiteSpace((string)json["identityCard"]))
                return JsonConvert.SerializeObject(new { transactionId = id, code = "InvalidData", message = "Cedula requerida" });
            lock (FidelityClients) FidelityClients.Add(json);
            return JsonConvert.SerializeObject(new { transactionId = id, code = "Success", message = "" });
        }

        static string UcontactCreate(HttpListenerRequest request, string body)
        {
            var json = ReadJson(body);
            string[] fields = { "TIPO_IDENTIFICACION", "NUMERO_IDENTIFICACION", "NOMBRE_COMPLETO", "TELEFONO", "CORREO", "MAYOR_EDAD" };
            if (json == null || (string)json["USER"] != Setting("UcontactCreateUserUser") || (string)json["PASSWORD"] != Setting("UcontactCreateUserPass")
                || (string)json["PROYECTO"] != Setting("UcontactCreateUserProyect"))
                return JsonConvert.SerializeObject(new { status = "ERROR", resultado = "Credenciales invalidas" });
            if (fields.Any(f => string.IsNullOrWhiteSpace((string)json[f])))
                return JsonConvert.SerializeObject(new { status = "ERROR", resultado = "Datos incompletos" });
            lock (UcontactUsers) UcontactUsers.Add(json);
            return JsonConvert.SerializeObject(new { status = "OK", resultado = "Usuario creado" });
        }

        /// <summary>
        /// Redeems the posted miles: 000 and an authorisation number when the member has them, 101
        /// when not.
        /// </summary>
        static string MilesRedemption(HttpListenerRequest request, string body)
        {
            lock (MilesPosts) MilesPosts.Add(body);
            var document = new XmlDocument();
            document.LoadXml(body);
            var posting = document.SelectSingleNode("/Envelope/Body/PostingRequest");
            string member = posting["member_id"].InnerText, transaction = posting["transaction_id"].InnerText;
            int amount = int.Parse(posting["posting_amount"].InnerText);
            string code = "101", auth = "";
            lock (MilesBalances)
            {
                if (MilesBalances.TryGetValue(member, out int balance) && balance >= amount)
                {
                    MilesBalances[member] = balance - amount;
                    code = "000";
                    auth = "AUT" + transaction;
                }
            }
            return "<Envelope><Body><PostingResponse><response_code>" + code + "</response_code><autho_num>" + auth + "</autho_num></PostingResponse></Body></Envelope>";
        }

        void ServeSmtp()
        {
            while (true)
            {
                TcpClient client;
                try { client = smtp.AcceptTcpClient(); } catch (Exception) { return; }
                using (client)
                using (var stream = client.GetStream())
                using (var reader = new StreamReader(stream, Encoding.ASCII))
                using (var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 localhost SMTP");
                    var message = new StringBuilder();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string verb = line.Split(' ')[0].ToUpperInvariant();
                        if (verb == "DATA")
                        {
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            while ((line = reader.ReadLine()) != null && line != ".")
                                message.AppendLine(line.StartsWith("..") ? line.Substring(1) : line);
                            lock (Mails) Mails.Add(message.ToString());
                            message.Clear();
                            writer.WriteLine("250 OK");
                        }
                        else if (verb == "QUIT")
                        {
                            writer.WriteLine("221 Bye");
                            break;
                        }
                        else
                        {
                            // Every command other than DATA and QUIT gets 250 OK here, in any
                            // order and whether it is known or not, and only MAIL and RCPT lines
                            // are kept with the message. A server that follows the SMTP standard
                            // answers an unknown command with an error and refuses DATA until MAIL
                            // and RCPT have been given.
                            if (verb == "MAIL" || verb == "RCPT")
                                message.AppendLine(line);
                            writer.WriteLine("250 OK");
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            listeners.ForEach(l => l.Close());
            smtp.Stop();
        }
    }
}
