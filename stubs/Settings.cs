// Stand-in for the maker's cart engine settings (Lanlanix.BLCart.Setting), which no registry
// serves: each setting is the app setting of the same name.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Lanlanix.BLCart.Setting
{
    public static class Settings
    {
        static string Get(string name) { return ConfigurationManager.AppSettings[name]; }
        static bool Flag(string name) { return bool.TryParse(Get(name), out bool v) && v; }

        public static bool AddCloseAnyWay { get { return Flag("AddCloseAnyWay"); } }
        public static bool UseShopExpressSch { get { return Flag("UseShopExpressSch"); } }
        public static string SalonMethodName { get { return Get("SalonMethodName"); } }
        public static string SalonMethodNameWithouSalon { get { return Get("SalonMethodNameWithouSalon"); } }
        public static string EmailFrom { get { return Get("EmailFrom"); } }
        public static int DeliveryMethodToGo { get { return int.Parse(Get("DeliveryMethodToGo") ?? "1"); } }
        public static string CARTPURCHASEBCC { get { return Get("CARTPURCHASEBCC") ?? ""; } }
        public static string SMTP { get { return Get("SMTP"); } }
        public static int SmtpPort { get { return int.Parse(Get("SmtpPort") ?? "25"); } }
        public static string CARTPURCHASESUBJECT { get { return Get("CARTPURCHASESUBJECT") ?? ""; } }
        public static bool CARTPURCHASEISHTML { get { return Flag("CARTPURCHASEISHTML"); } }
        public static string SmtpLogin { get { return Get("SmtpLogin"); } }
        public static string SmtpPassword { get { return Get("SmtpPassword"); } }
        public static bool CARTPURCHASEISSECURE { get { return Flag("CARTPURCHASEISSECURE"); } }
        public static bool AllowPoolName { get { return Flag("AllowPoolName"); } }
        public static string SmtpPoolName { get { return Get("SmtpPoolName"); } }
        public static string FidelityUser { get { return Get("FidelityUser"); } }
        public static string FidelityPassword { get { return Get("FidelityPassword"); } }
        public static string UcontactCreateUserURL { get { return Get("UcontactCreateUserURL"); } }
        public static string UcontactCreateUserUser { get { return Get("UcontactCreateUserUser"); } }
        public static string UcontactCreateUserPass { get { return Get("UcontactCreateUserPass"); } }
        public static string UcontactCreateUserProyect { get { return Get("UcontactCreateUserProyect"); } }
        public static string DokkaInventoryURLService { get { return Get("DokkaInventoryURLService"); } }
        public static string InventoryUrlByChain { get { return Get("InventoryUrlByChain"); } }
    }

    public static class XMLManagement
    {
        public static string Serialize(object value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>Drops namespace declarations and prefixes, leaving bare element names.</summary>
        public static string CleanNameSpace(string xml)
        {
            xml = Regex.Replace(xml, @"\s+xmlns(:\w+)?=""[^""]*""", "");
            return Regex.Replace(xml, @"<(/?)\w+:", "<$1");
        }

        /// <summary>Posts the XML and returns the reply, or CARTVAL0051 when the post fails.</summary>
        public static string postXMLData(string url, string xml)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers["Content-type"] = "text/xml";
                    client.Encoding = Encoding.UTF8;
                    return client.UploadString(url, "POST", xml);
                }
            }
            catch (Exception ex)
            {
                new BLEcommerce.Config.Error.ErrorHandler().ErrorLog(ex);
                return "CARTVAL0051";
            }
        }
    }
}
