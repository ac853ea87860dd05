/*
 * Represents a landing-page order: customer details, up to two products with quantity and price, a
 * delivery method and a payment method. It moves the order to and from the PELNEVOCartEntities
 * store. SaveIsoprinosineLanding writes this instance's own fields, inserting or updating by
 * IDIsoprinosineLanding, and then writes the key back. GetIsoprinosineLandingById reads a row into
 * a new instance through SetFullValuesFromContext. validateEntityData returns error codes and,
 * through ValidateIdentification, queries the database. Saving does not call it, so a caller who
 * wants the checks must run it first.
 */
using Lanlanix.JalleBex.Model;
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Runtime.Serialization;

namespace Lanlanix.JalleBex.Landing
{
    [DataContract]
    public class IsoprinosineLanding
    {
        /// <summary>
        /// Key of the stored row; after a save it holds the key of the saved entity.
        /// </summary>
        private int _iDIsoprinosineLanding;
        private string _title;
        private string _fullName;
        private string _identification;
        private string _phone;
        private string _email;
        /// <summary>
        /// FirstProduct pairs with FirstQuantity and FirstPrice, and the second set likewise;
        /// validateEntityData checks none of them.
        /// </summary>
        private string _firstProduct;
        private string _secondProduct;
        private int? _firstQuantity;
        private int? _secondQuantity;
        private decimal? _firstPrice;
        private decimal? _secondPrice;
        /// <summary>
        /// validateEntityData treats 1 as needing Province, Canton, District and FullAddress, 2 as
        /// needing DeliveyDate, PickupShop and PickupHour, and 0 as missing.
        /// </summary>
        private int _deliveryMethod;
        /// <summary>
        /// Like PaymentMethodName and StatusName, this is filled only when reading a stored row;
        /// SaveIsoprinosineLanding never writes it.
        /// </summary>
        private string _deliveryMethodName;
        private string _fullAddress;
        private string _province;
        private string _canton;
        private string _district;
        private string _pickupShop;
        /// <summary>
        /// Required only when DeliveryMethod is 2.
        /// </summary>
        private DateTime? _deliveyDate;
        /// <summary>
        /// Kept as text. Saving parses it to a TimeSpan and reading turns it back into text, so
        /// "14:30" comes back as "14:30:00".
        /// </summary>
        private string _pickupHour;
        /// <summary>
        /// 0 counts as missing; 1 requires PayWith above zero.
        /// </summary>
        private int _paymentMethod;
        private string _paymentMethodName;
        /// <summary>
        /// Required to be above zero only when PaymentMethod is 1.
        /// </summary>
        private decimal? _payWith;
        /// <summary>
        /// Must be true to pass validateEntityData; on save it also sets the stored
        /// InformedConsentDate the first time.
        /// </summary>
        private bool _acceptInformedConsent;
        /// <summary>
        /// Ignored on save, because the stored date comes from SaveIsoprinosineLanding's own
        /// consent rule.
        /// </summary>
        private DateTime _informedConsentDate;
        /// <summary>
        /// Must be above zero to pass validateEntityData.
        /// </summary>
        private int _status;
        private string _statusName;

        [DataMember]
        public int IDIsoprinosineLanding { get => _iDIsoprinosineLanding; set => _iDIsoprinosineLanding = value; }

        [DataMember]
        public string Title { get => _title; set => _title = value; }

        [DataMember]
        public string FullName { get => _fullName; set => _fullName = value; }
        [DataMember]
        public string Identification { get => _identification; set => _identification = value; }
        [DataMember]
        public string Phone { get => _phone; set => _phone = value; }
        
        [DataMember]
        public string Email { get => _email; set => _email = value; }
        [DataMember]
        public string FirstProduct { get => _firstProduct; set => _firstProduct = value; }
        [DataMember]
        public string SecondProduct { get => _secondProduct; set => _secondProduct = value; }
        [DataMember]
        public int? FirstQuantity { get => _firstQuantity; set => _firstQuantity = value; }
        [DataMember]
        public int? SecondQuantity { get => _secondQuantity; set => _secondQuantity = value; }
        [DataMember]
        public decimal? FirstPrice { get => _firstPrice; set => _firstPrice = value; }
        [DataMember]
        public decimal? SecondPrice { get => _secondPrice; set => _secondPrice = value; }
        [DataMember]
        public int DeliveryMethod { get => _deliveryMethod; set => _deliveryMethod = value; }
        [DataMember]
        public string DeliveryMethodName { get => _deliveryMethodName; set => _deliveryMethodName = value; }
        [DataMember]
        public string FullAddress { get => _fullAddress; set => _fullAddress = value; }
        [DataMember]
        public string Province { get => _province; set => _province = value; }
        [DataMember]
        public string Canton { get => _canton; set => _canton = value; }
        [DataMember]
        public string District { get => _district; set => _district = value; }

        [DataMember]
        public string PickupShop { get => _pickupShop; set => _pickupShop = value; }
        [DataMember]
        public DateTime? DeliveyDate { get => _deliveyDate; set => _deliveyDate = value; }
        [DataMember]
        public string PickupHour { get => _pickupHour; set => _pickupHour = value; }
        [DataMember]
        public int PaymentMethod { get => _paymentMethod; set => _paymentMethod = value; }
        [DataMember]
        public string PaymentMethodName { get => _paymentMethodName; set => _paymentMethodName = value; }
        [DataMember]
        public decimal? PayWith { get => _payWith; set => _payWith = value; }
        [DataMember]
        public bool AcceptInformedConsent { get => _acceptInformedConsent; set => _acceptInformedConsent = value; }
        [DataMember]
        public DateTime InformedConsentDate { get => _informedConsentDate; set => _informedConsentDate = value; }
        [DataMember]
        public int Status { get => _status; set => _status = value; }
        [DataMember]
        public string StatusName { get => _statusName; set => _statusName = value; }


        /// <summary>
        /// Save isoprino landin
        /// </summary>
        /// <param name="ProgID"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public Boolean SaveIsoprinosineLanding(String ProgID, String UserID)
        {
            int rowsAffected = 0;
            try
            {


                using (var context = new PELNEVOCartEntities())
                {
                    // When IDIsoprinosineLanding is 0 or -1, or its row is no longer on record,
                    // no row matches, so a new entity is built below.
                    var isoprinosineLanding = context.IsoprinosineLandings.Where(s => s.IDIsoprinosineLanding == IDIsoprinosineLanding).FirstOrDefault();
                    bool isNew = isoprinosineLanding == null;

                    if (isoprinosineLanding == null)
                        isoprinosineLanding = new Model.IsoprinosineLanding();

                    // On an update this rewrites the key with the same value; on an insert it
                    // carries this instance's ID into the new entity.
                    isoprinosineLanding.IDIsoprinosineLanding = IDIsoprinosineLanding;
                    isoprinosineLanding.Title = Title;
                    isoprinosineLanding.FullName = FullName;
                    isoprinosineLanding.Identification = Identification;
                    isoprinosineLanding.Email = Email;
                    isoprinosineLanding.Phone = Phone;
                    isoprinosineLanding.FirstProduct = FirstProduct;
                    isoprinosineLanding.SecondProduct = SecondProduct;
                    isoprinosineLanding.FirstQuantity = FirstQuantity;
                    isoprinosineLanding.SecondQuantity = SecondQuantity;
                    isoprinosineLanding.FirstPrice = FirstPrice;
                    isoprinosineLanding.SecondPrice = SecondPrice;
                    isoprinosineLanding.DeliveryMethod = DeliveryMethod;
                    isoprinosineLanding.FullAddress = FullAddress;
                    isoprinosineLanding.Province = Province;
                    isoprinosineLanding.Canton = Canton;
                    isoprinosineLanding.District = District;
                    isoprinosineLanding.PickupShop = PickupShop;
                    isoprinosineLanding.DeliveyDate = DeliveyDate;
                    // An order without a pickup hour (home delivery) stores none. "14:30" parses
                    // to 14 hours 30 minutes.
                    isoprinosineLanding.PickupHour = String.IsNullOrEmpty(PickupHour) ? (TimeSpan?)null : TimeSpan.Parse(PickupHour);
                    isoprinosineLanding.PaymentMethod = PaymentMethod;
                    isoprinosineLanding.PayWith = PayWith;
                    isoprinosineLanding.AcceptInformedConsent = AcceptInformedConsent;
                    // The consent date is the end of the day consent is first saved, not the
                    // moment of saving: saving at 09:15 stores that day at 23:59:59. Later saves
                    // keep it.
                    if (AcceptInformedConsent && isoprinosineLanding.InformedConsentDate == default(DateTime))
                        isoprinosineLanding.InformedConsentDate = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                    isoprinosineLanding.Status = Status;
                    
                    // A row loaded above is updated, and only then are update audit fields set;
                    // otherwise the order is new.
                    if (!isNew)
                    {
                        isoprinosineLanding.UpdateDate = DateTime.Now;
                        isoprinosineLanding.UpdateProgId = ProgID;
                        isoprinosineLanding.UpdateUserId = UserID;
                    }
                    else
                    {
                        isoprinosineLanding.CreateDate = DateTime.Now;
                        isoprinosineLanding.CreateProgId = ProgID;
                        isoprinosineLanding.CreateUserId = UserID;
                        context.IsoprinosineLandings.Add(isoprinosineLanding);
                    }

                    // Runs the context's entity validation. A validation failure lands in the
                    // catch below, and any other exception leaves the method unchanged.
                    rowsAffected = context.SaveChanges();
                    // Copies the saved entity's key onto this instance so the caller can reuse it,
                    // for example to load the row again with GetIsoprinosineLandingById.
                    IDIsoprinosineLanding = isoprinosineLanding.IDIsoprinosineLanding;
                }
            }
            catch (DbEntityValidationException e)
            {
                // Flattens every property message of every failing entity into one text joined by
                // "; ", so two failures read "A; B". The new exception carries only that text, not
                // the per-entity error list.
                throw new DbEntityValidationException(string.Join("; ", e.EntityValidationErrors.SelectMany(x => x.ValidationErrors).Select(x => x.ErrorMessage)));
            }
            // True when SaveChanges wrote at least one row; updating a row whose values did not
            // change can write none and return false.
            return rowsAffected > 0;
        }


        /// <summary>
        /// Get data isoprinosineLanding by ID 
        /// </summary>
        /// <param name="IDIsoprinosineLanding"></param>
        /// <returns></returns>
        public IsoprinosineLanding GetIsoprinosineLandingById(int IDIsoprinosineLanding)
        {
            // Each call opens its own context, so the row comes from the database rather than from
            // an earlier call's cache.
            using (var context = new PELNEVOCartEntities())
            {
                // Find looks up by primary key and gives null when no row has it.
                var row = context.IsoprinosineLandings.Find(IDIsoprinosineLanding);

                // A missing row raises a general Exception instead of returning null, so callers
                // must catch it to tell absence apart.
                if (row != null)
                    return SetFullValuesFromContext(row);
                else
                    throw new Exception("Availability does not exists.");
            }
        }

        /// <summary>
        /// Copies a stored row into a new data-contract instance, field for field. PickupHour goes
        /// through the nullable TimeSpan's ToString, so a stored 14:30 becomes "14:30:00". A
        /// missing hour becomes an empty string, which a later save turns back into null.
        /// </summary>
        private static IsoprinosineLanding SetFullValuesFromContext(Model.IsoprinosineLanding pObject)
        {
            return new IsoprinosineLanding()
            {
                IDIsoprinosineLanding = pObject.IDIsoprinosineLanding,
                AcceptInformedConsent = pObject.AcceptInformedConsent,
                Canton = pObject.Canton,
                DeliveryMethod = pObject.DeliveryMethod,
                DeliveryMethodName = pObject.DeliveryMethodName,
                DeliveyDate = pObject.DeliveyDate,
                District = pObject.District,
                Email = pObject.Email,
                FirstPrice = pObject.FirstPrice,
                FirstProduct = pObject.FirstProduct,
                FirstQuantity = pObject.FirstQuantity,
                FullAddress = pObject.FullAddress,
                FullName = pObject.FullName,
                Identification = pObject.Identification,
                InformedConsentDate = pObject.InformedConsentDate,
                PaymentMethod = pObject.PaymentMethod,
                PaymentMethodName = pObject.PaymentMethodName,
                PayWith = pObject.PayWith,
                Phone = pObject.Phone,
                PickupHour = pObject.PickupHour.ToString(),
                PickupShop = pObject.PickupShop,
                Province = pObject.Province,
                SecondPrice = pObject.SecondPrice,
                SecondProduct = pObject.SecondProduct,
                SecondQuantity = pObject.SecondQuantity,
                Status = pObject.Status,
                Title = pObject.Title,
            };
        }

        /// <summary>
        /// valida entidad de datos
        /// </summary>
        /// <param name="pObject"></param>
        /// <returns></returns>
        public static List<string> validateEntityData(IsoprinosineLanding pObject)
        {
            // Each rule adds one entry: a code when it fails and an empty string when it passes.
            // The empties are removed at the end, so the result lists the failing codes in rule
            // order.
            List<string> oResult = new List<string>(); //KEY_[Error] => KEY_M[id mensage] notación de mensaje

            oResult.Add(pObject.AcceptInformedConsent == true ? "" : "VALILD0002");

            // Address rules apply only when DeliveryMethod is 1; with method 2, an empty Canton
            // adds nothing.
            oResult.Add((pObject.Canton == null || pObject.Canton == "") && pObject.DeliveryMethod == 1 ? "VALILD0003" : "");

            oResult.Add(pObject.DeliveryMethod != 0 ? "" : "VALILD0004");

            oResult.Add(pObject.DeliveyDate == null && pObject.DeliveryMethod == 2 ? "VALILD0005" : "");

            oResult.Add((pObject.District == null || pObject.District == "") && pObject.DeliveryMethod == 1 ? "VALILD0005" : "");

            oResult.Add((pObject.Email == null || pObject.Email == "") ? "VALILD0006" : "");

            oResult.Add((pObject.FullAddress == null || pObject.FullAddress == "") && pObject.DeliveryMethod == 1 ? "VALILD0007" : "");

            oResult.Add((pObject.FullName == null || pObject.FullName == "") ? "VALILD0008" : "");

            oResult.Add((pObject.Identification == null || pObject.Identification == "") ? "VALILD0009" : "");

            oResult.Add((pObject.PaymentMethod != 0 ? "" : "VALILD0010"));

            // PayWith is checked only for PaymentMethod 1: null or 0 adds VALILD0011, while 50
            // passes.
            oResult.Add((pObject.PayWith == null || pObject.PayWith <= 0) && pObject.PaymentMethod == 1 ? "VALILD0011" : "");

            oResult.Add((pObject.Phone == null || pObject.Phone == "") ? "VALILD0012" : "");

            oResult.Add((pObject.PickupShop == null || pObject.PickupShop == "") && pObject.DeliveryMethod == 2 ? "VALILD0013" : "");

            // Pickup rules apply only when DeliveryMethod is 2; for example, method 2 with
            // PickupShop set but PickupHour empty adds VALILD0014 but not VALILD0013.
            oResult.Add((pObject.PickupHour == null || pObject.PickupHour == "") && pObject.DeliveryMethod == 2 ? "VALILD0014" : "");

            oResult.Add((pObject.Province == null || pObject.Province == "") && pObject.DeliveryMethod == 1 ? "VALILD0015" : "");

            // A Status of 0 or below fails.
            oResult.Add(pObject.Status > 0 ? "" : "VALILD0016");

            // Always queries the database, even when Identification is empty and VALILD0009 was
            // already added; exceptions from the lookup propagate out of validateEntityData.
            oResult.Add(ValidateIdentification(pObject.Identification) ? "" : "VALILD0001");

            // Checking if there are items with empty values and deleting them
            oResult.RemoveAll(a => String.IsNullOrWhiteSpace(a));

            // An empty list means every rule passed.
            return oResult;
        }

        /// <summary>
        /// Metodo para validar que la cedula sea de un usuario valido
        /// </summary>
        /// <param name="pIdentification"></param>
        /// <returns></returns>
        public static Boolean ValidateIdentification(string pIdentification)
        {
            Boolean bResult = false;

            try
            {
                using (var oDbContext = new PELNEVOCartEntities())
                {
                    // True only when an IdentificationCards row has exactly this identification;
                    // database errors are passed on to the caller.
                    bResult = oDbContext.IdentificationCards.Any(a => a.Identification == pIdentification);
                }

                return bResult;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
    }
}
