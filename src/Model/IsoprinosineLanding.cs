/*
 * Holds one landing-form submission: the contact's name, identification, phone and email; up to
 * two products, each with a quantity and price; a delivery method with an address or pickup shop,
 * date and hour; a payment method; informed consent; a status; and audit stamps. It holds data
 * only, so callers must enforce every rule.
 */
using System;

namespace Lanlanix.JalleBex.Model
{
    public partial class IsoprinosineLanding
    {
        public int IDIsoprinosineLanding { get; set; }
        public string Title { get; set; }
        public string FullName { get; set; }
        public string Identification { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Products come as a first and second pair, each with its own nullable quantity and price,
        /// so a second product can be left null.
        /// </summary>
        public string FirstProduct { get; set; }
        public string SecondProduct { get; set; }
        public Nullable<int> FirstQuantity { get; set; }
        public Nullable<int> SecondQuantity { get; set; }
        public Nullable<decimal> FirstPrice { get; set; }
        public Nullable<decimal> SecondPrice { get; set; }
        /// <summary>
        /// The method number and its name are stored side by side, and nothing keeps them in step.
        /// </summary>
        public int DeliveryMethod { get; set; }
        public string DeliveryMethodName { get; set; }
        public string FullAddress { get; set; }
        public string Province { get; set; }
        public string Canton { get; set; }
        public string District { get; set; }
        public string PickupShop { get; set; }
        public Nullable<System.DateTime> DeliveyDate { get; set; }
        /// <summary>
        /// This is a time of day held as a TimeSpan, so 14:30 is stored as 14 hours 30 minutes.
        /// </summary>
        public Nullable<System.TimeSpan> PickupHour { get; set; }
        public int PaymentMethod { get; set; }
        public string PaymentMethodName { get; set; }
        public Nullable<decimal> PayWith { get; set; }
        public bool AcceptInformedConsent { get; set; }
        /// <summary>
        /// This date is not nullable, so it holds a value (DateTime.MinValue if unset) even when
        /// AcceptInformedConsent is false.
        /// </summary>
        public System.DateTime InformedConsentDate { get; set; }
        /// <summary>
        /// Status is a plain int, and its meanings are not defined in this class.
        /// </summary>
        public int Status { get; set; }
        public System.DateTime CreateDate { get; set; }
        public string CreateUserId { get; set; }
        public string CreateProgId { get; set; }
        public Nullable<System.DateTime> UpdateDate { get; set; }
        public string UpdateUserId { get; set; }
        public string UpdateProgId { get; set; }
    }
}
