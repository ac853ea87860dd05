/*
 * Records one Ucontact exchange per call as a row in UcontactRequestResponses. The three methods
 * differ only in the Type string they store: "Response", "Request" or "Error". Each call opens and
 * disposes its own entity context, so the calls share no state and can run in any order. A
 * successful insert returns true, and any exception is logged under the configured IDSourceApp and
 * returned as false.
 */
using Lanlanix.JalleBex.Model;
using System;
using System.Configuration;

namespace Lanlanix.JalleBex.Client
{
    public class Ucontact
    {
        public static bool SaveResponseUcontact(long IdClient, string Data, string CreateUser)
        {
            try
            {
                using (var db = new PELNEVOCartEntities())
                {
                    UcontactRequestResponse obj = new UcontactRequestResponse();
                    obj.IDClient = IdClient;
                    obj.Data = Data;
                    // Type is the only stored field that sets these rows apart from those written
                    // by the other two methods.
                    obj.Type = "Response";
                    // This is local server time, not UTC.
                    obj.CreateDate = DateTime.Now;
                    obj.CreateUserId = CreateUser;
                    obj.CreateProgID = "WEB";
                    db.UcontactRequestResponses.Add(obj);
                    // The row exists only once this call commits, and an exception here goes to
                    // the catch and yields false.
                    db.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                // Int16.Parse throws if IDSourceApp is missing or not a 16-bit number, and that
                // exception then leaves the method instead of false being returned.
                new BLEcommerce.Config.Error.ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }
        }

        public static bool SaveRequestUcontact(long IdClient, string Data, string CreateUser)
        {
            try
            {
                using (var db = new PELNEVOCartEntities())
                {
                    UcontactRequestResponse obj = new UcontactRequestResponse();
                    obj.IDClient = IdClient;
                    obj.Data = Data;
                    // The steps are the same as in SaveResponseUcontact, and only this tag
                    // differs.
                    obj.Type = "Request";
                    obj.CreateDate = DateTime.Now;
                    obj.CreateUserId = CreateUser;
                    obj.CreateProgID = "WEB";
                    db.UcontactRequestResponses.Add(obj);
                    db.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                new BLEcommerce.Config.Error.ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }
        }

        public static bool SaveErrorUcontact(long IdClient, string Data, string CreateUser)
        {
            try
            {
                using (var db = new PELNEVOCartEntities())
                {
                    UcontactRequestResponse obj = new UcontactRequestResponse();
                    obj.IDClient = IdClient;
                    obj.Data = Data;
                    // Errors share the table with requests and responses and are told apart only
                    // by this tag.
                    obj.Type = "Error";
                    obj.CreateDate = DateTime.Now;
                    obj.CreateUserId = CreateUser;
                    obj.CreateProgID = "WEB";
                    db.UcontactRequestResponses.Add(obj);
                    db.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                new BLEcommerce.Config.Error.ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }
        }
    }
}
