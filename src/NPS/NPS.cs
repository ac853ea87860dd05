/*
 * Carries a client id and a score as a data contract and offers two static steps: ValidateRequest
 * checks a request and returns error codes, and SaveNPS writes the request through a short-lived
 * cart entity context. SaveNPS does not call ValidateRequest, so a caller must validate first and
 * save only when the returned list is empty.
 */
using BLEcommerce.Config.Error;
using Lanlanix.JalleBex.Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;


namespace Lanlanix.JalleBex.NPS
{
    /// <summary>
    /// Clase para la regla del NPS
    /// </summary>
    [DataContract]
    public class NPS
    {
        /// <summary>
        /// Identificador del cliente
        /// </summary>
        [DataMember]
        public string UserId { get; set; }

        /// <summary>
        /// Valor NPS
        /// </summary>
        [DataMember]
        public int Npsvalue { get; set; }

        /// <summary>
        /// Metodo para guardar un valor NPS
        /// </summary>
        /// <param name="obj">Objeto de NPS</param>
        /// <returns>Estado del registro</returns>
        public static bool SaveNPS(NPS obj)
        {
            try
            {
                using (var entities = new Model.PELNEVOCartEntities())
                {
                    // The second argument is always the literal "N/A". True means only that the
                    // call returned without an exception, and any failure, including a null obj,
                    // is logged and reported as false.
                    entities.InsertNPSInfo(obj.UserId, "N/A", obj.Npsvalue);
                    return true;
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler().ErrorLog(ex, short.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }
        }
        /// <summary>
        /// Returns an empty list when the request passes. The first three checks each stop at their
        /// failure with a single code, while CODNPS004 and CODNPS005 can both be reported.
        /// </summary>
        public static List<string> ValidateRequest(NPS request)
        {
            var errors = new List<string>();

            // A null request becomes a null id and returns CODNPS001, so request is known to be
            // non-null past that return.
            var userId = request?.UserId;

            // Validación: No vacío
            if (string.IsNullOrWhiteSpace(userId))
            {
                errors.Add("CODNPS001");
                return errors;
            }

            // Validación: Sin espacios
            if (userId.Contains(" "))
            {
                errors.Add("CODNPS002");
                return errors;
            }

            // Validación: Solo letras, números y guiones
            if (!Regex.IsMatch(userId, @"^[A-Za-z0-9\-]+$"))
            {
                errors.Add("CODNPS003");
                return errors;
            }

            // The hyphens are removed only for the format test; request.UserId is left unchanged,
            // so SaveNPS still sends it with its hyphens.
            string userIdClean = userId.Replace("-", "");

            // Validación: Formato y longitud permitidos
            if (!Regex.IsMatch(userIdClean, @"^\d{9}$") &&
                !Regex.IsMatch(userIdClean, @"^\d{10}$") &&   
                !Regex.IsMatch(userIdClean, @"^\d{11,12}$") &&
				 !Regex.IsMatch(userIdClean, @"^[A-Za-z0-9]{9,12}$") &&
				 !Regex.IsMatch(userIdClean, @"^[A-Za-z0-9]{6,12}$"))
            {
                // Taken together, the patterns accept any cleaned id of 6 to 12 letters or digits,
                // because the last pattern covers the others. For example, "AB-12-34" becomes
                // "AB1234", six characters, and passes, while "12-345" becomes "12345" and gets
                // this code.
                errors.Add("CODNPS004");
            }

            // Zero and any positive score pass; no upper limit is checked.
            if(request.Npsvalue < 0)
            {
                errors.Add("CODNPS005");
            }

            return errors;
        }
    }

}
