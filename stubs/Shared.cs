// Stand-in for the maker's shared utilities library (XML and JSON helpers, map points, e-mail),
// which no registry serves. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Lanlanix.Shared.Utilities
{
    public static class XMLManager
    {
        /// <summary>Reads an object of type T from its XML form.</summary>
        public static T LoadCartByXML<T>(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static T Deserialize<T>(string xml)
        {
            return LoadCartByXML<T>(xml);
        }

        /// <summary>Writes an object as XML.</summary>
        public static string GetObjectXMl<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}

namespace Lanlanix.Shared.Request
{
    public class ResponseObject
    {
        public static string Serialize<T>(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}

namespace Lanlanix.Shared.Maps
{
    public class MapPoint
    {
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}

namespace Lanlanix.Shared.Utilities.Emails
{
    public static class EmailSettings
    {
        /// <summary>Delivery status of a purchase whose confirmation went out (app setting of that name).</summary>
        public static int PurchasePrimaryDeliveryStatus
        {
            get { return int.Parse(System.Configuration.ConfigurationManager.AppSettings["PurchasePrimaryDeliveryStatus"] ?? "1"); }
        }
    }

    /// <summary>An e-mail sent through SMTP.</summary>
    public class Emails
    {
        public List<string> To { get; set; } = new List<string>();
        public List<string> Bcc { get; set; } = new List<string>();
        public string From { get; set; }
        public string Body { get; set; } = "";
        public string Subject { get; set; }
        public string Smtp { get; set; }
        public int Port { get; set; }
        public bool IsHtml { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public bool IsSecure { get; set; }
        public bool AllowPoolName { get; set; }
        public string SmtpPoolName { get; set; }

        public bool sendEmail()
        {
            try
            {
                using (var message = new MailMessage())
                using (var client = new SmtpClient(Smtp, Port))
                {
                    message.From = new MailAddress(From);
                    To.ForEach(a => { if (!string.IsNullOrWhiteSpace(a)) message.To.Add(a); });
                    Bcc.ForEach(a => { if (!string.IsNullOrWhiteSpace(a)) message.Bcc.Add(a); });
                    message.Subject = Subject;
                    message.Body = Body;
                    message.IsBodyHtml = IsHtml;
                    client.EnableSsl = IsSecure;
                    if (!string.IsNullOrEmpty(Login))
                        client.Credentials = new NetworkCredential(Login, Password);
                    client.Send(message);
                }
                return true;
            }
            catch (Exception ex)
            {
                new BLEcommerce.Config.Error.ErrorHandler().ErrorLog(ex);
                return false;
            }
        }
    }
}

namespace BLEcommerce.Config.Error
{
    /// <summary>Writes errors to the standard error stream.</summary>
    public class ErrorHandler
    {
        public void ErrorLog(Exception ex)
        {
            ErrorLog(ex, 0);
        }

        public void ErrorLog(Exception ex, short idSourceApp)
        {
            Console.Error.WriteLine("[" + idSourceApp + "] " + ex);
        }
    }
}

namespace Credomatic
{
    public class Credomaticpurchase
    {
        public string time { get; set; }
        public string type { get; set; }
        public string processor_id { get; set; }
        public string redirect { get; set; }
        public string key_id { get; set; }
        public string amount { get; set; }
        public string address { get; set; }
        public string ccexp { get; set; }
        public string ccnumber { get; set; }
        public string cvv { get; set; }
        public string orderid { get; set; }
        public string CredomaticPassword { get; set; }
    }

    public class CredomaticResponse
    {
        public string Avsresponse { get; set; }
        public string Authcode { get; set; }
        public string Cvvresponse { get; set; }
        public string Orderid { get; set; }
        public int Response { get; set; }
        public string Responsetext { get; set; }
        public string Response_code { get; set; }
        public string Transactionid { get; set; }
    }
}
