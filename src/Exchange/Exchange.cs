/*
 * Defines serializable data types for exchange offers, their links to shops and redemption rules,
 * plus two static loaders that read them from the PELNEVOCartEntities database context.
 * GetRedemptionRules maps stored-procedure rows to objects one by one. GetAllExchanges instead
 * receives the whole list as a single XML value and deserializes it in one step. Each loader opens
 * and disposes its own context, so no state is shared between calls and they can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlanix.JalleBex.Model;
using Lanlanix.JalleBex.Product;
using Lanlanix.Shared.Utilities;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanlanix.JalleBex.Exchange
{
    /// <summary>
    /// Links an exchange ID to a shop ID. Both members are written as XML attributes and as
    /// data-contract members, so each instance serializes to a single element with only attributes.
    /// </summary>
    [DataContract]
    public class ExchangeByShop
    {
        int _iDExchange;
        [DataMember]
        [XmlAttribute]
        public int IDExchange
        {
            get { return _iDExchange; }
            set { _iDExchange = value; }
        }
        int _iDShop;
        [DataMember]
        [XmlAttribute]
        public int IDShop
        {
            get { return _iDShop; }
            set { _iDShop = value; }
        }
    }

    [DataContract]
    public class RedemptionRule
    {
        [DataMember]
        public int? IDRule { get; set; }
        [DataMember]
        public string EcommerceMechanics { get; set; }
        [DataMember]
        public string RuleName { get; set; }
        /// <summary>
        /// Runs the GetRedemptionRules procedure with pArgument, an empty second argument, offset 1
        /// and a limit of 1,000,000, which in effect asks for the whole result in one page. It
        /// copies IDRule, EcommerceMechanics and RuleName from each row in the order returned. An
        /// empty result gives an empty list, and any database error reaches the caller.
        /// </summary>
        public static List<RedemptionRule> GetRedemptionRules(string pArgument)
        {
            List<RedemptionRule> _rule = new List<RedemptionRule>();
            int _offset = 1;
            int _limit = 1000000;
            try
            {
                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {
                    var _execresult = _db.GetRedemptionRules(pArgument, "", _offset, _limit);
                    foreach (var element in _execresult)
                    {
                        RedemptionRule _ruleL = new RedemptionRule
                        {
                            IDRule = element.IDRule,
                            EcommerceMechanics = element.EcommerceMechanics,
                            RuleName = element.RuleName
                        };
                        _rule.Add(_ruleL);
                    }
                }
                return _rule;
            }
            catch (Exception _ex)
            {
                throw _ex;
            }
        }
    }

    /// <summary>
    /// Carries one exchange offer. Scalar values serialize as XML attributes, while Images, which
    /// lacks [XmlAttribute], serializes as child elements. The root name Detail applies only when
    /// an Exchange is itself the root of the XML document.
    /// </summary>
    [DataContract]
    [XmlRoot(ElementName = "Detail", IsNullable = false)]
    public class Exchange
    {
        string _laboratorio;
        string _Codigo;
        string _Descripcion;
        string _Mensaje_cliente;
        string _laboratory;
        [DataMember]
        [XmlAttribute]
        public string Laboratory
        {
            get { return _laboratory; }
            set { _laboratory = value; }
        }
        string _code;
        [DataMember]
        [XmlAttribute]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        string _description;
        [DataMember]
        [XmlAttribute]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        string _customerMessage;
        [DataMember]
        [XmlAttribute]
        public string CustomerMessage
        {
            get { return _customerMessage; }
            set { _customerMessage = value; }
        }
        DateTime _startDate;
        [DataMember]
        [XmlAttribute]
        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }
        DateTime _endDate;
        [DataMember]
        [XmlAttribute]
        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
        int _stage;

        [DataMember]
        [XmlAttribute]
        public int Stage
        {
            get { return _stage; }
            set { _stage = value; }
        }
        List<ImageFile> _images;

        [DataMember]
        public List<ImageFile> Images
        {
            get { return _images; }
            set { _images = value; }
        }
        int _maximum;
        [DataMember]
        [XmlAttribute]
        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; }
        }
        int _minimum;
        [DataMember]
        [XmlAttribute]
        public int Minimum
        {
            get { return _minimum; }
            set { _minimum = value; }
        }

        int _points;
        [DataMember]
        [XmlAttribute]
        public int Points
        {
            get { return _points; }
            set { _points = value; }
        }
        string _mechanics;
        [DataMember]
        [XmlAttribute]
        public string Mechanics
        {
            get { return _mechanics; }
            set { _mechanics = value; }
        }
        int _iDProduct;
        [DataMember]
        [XmlAttribute]
        public int IDProduct
        {
            get { return _iDProduct; }
            set { _iDProduct = value; }
        }
        /// <summary>
        /// Unlike the other string members, URL starts as an empty string rather than null, so a
        /// deserialized item with no URL attribute still yields an empty value.
        /// </summary>
        string _uRL = string.Empty;
        [DataMember]
        [XmlAttribute]
        public string URL
        {
            get { return _uRL; }
            set { _uRL = value; }
        }

        /// <summary>
        /// Reads the first row of the GetAllExchange procedure as one XML document that holds the
        /// full list, and deserializes it with XMLManager.LoadCartByXML. When the procedure returns
        /// no rows, the method returns an empty list rather than null. Exceptions from the database
        /// or from deserialization reach the caller.
        /// </summary>
        public static List<Exchange> GetAllExchanges()
        {

            XMLManager.GetObjectXMl<List<Exchange>>(new List<Exchange>());


            try
            {

                using (PELNEVOCartEntities _db = new PELNEVOCartEntities())
                {
                    var _response = _db.GetAllExchange().FirstOrDefault();


                    if (_response != null)
                    {

                        return XMLManager.LoadCartByXML<List<Exchange>>(_response);

                    }
                    else
                        return new List<Exchange>();
                }

            }
            catch (Exception _ex)
            {
                throw _ex;
            }
        }

    }
}
