using System.Xml.Serialization;
using System.Linq;
using Lanlanix.JalleBex.Model;
using System.Runtime.Serialization;
using System;
using System.Configuration;

namespace Lanlanix.JalleBex.Inventory
{
    /// <summary>
    /// Line of a cart sent as XML attributes or over the service: product, quantity, shop and local
    /// cart line id.
    /// </summary>
    [DataContract]
    [XmlRoot("InventoryDetail", IsNullable = false)]
    public class InventoryDetail
    {
        private string _productSKU;
        private int _quantity;
        private string _shopCode;
        private int _localCartProductId;

        [XmlAttribute]
        [DataMember]
        public string ProductSKU { get => _productSKU; set => _productSKU = value; }
        [XmlAttribute]
        [DataMember]
        public int Quantity { get => _quantity; set => _quantity = value; }
        [XmlAttribute]
        [DataMember]
        public string ShopCode { get => _shopCode; set => _shopCode = value; }
        [XmlAttribute]
        [DataMember]
        public int LocalCartProductId { get => _localCartProductId; set => _localCartProductId = value; }


        /// <summary>
        /// Procedimiento para validar los productos que pueden ser entregados en una hora 
        /// </summary>
        /// <param name="IDPurchase"></param>
        /// <returns></returns>
        public static Boolean ValitadeDeliveryTime(string IDPurchase)
        {

            // IDPurchase is compared with IDInventoryDetail. The result is true when at least one
            // matching line cannot be delivered within one hour, and false when all can or none
            // match.
            try
            {
                using (var dbContext = new PELNEVOCartEntities())
                {
                    //Si se cumple la condición entonces el producto no se puede entregar en el lapso de una hora
                    return dbContext.InventoryDetails.Any(a => a.IDInventoryDetail == IDPurchase && a.DeliveryInOneHour==false);
                }

            }
            catch (Exception ex)
            {

                // Errors are logged under the IDSourceApp setting; a missing or non-numeric
                // setting makes Int16.Parse throw from inside this catch.
                new BLEcommerce.Config.Error.ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                // On failure true is returned, so no delivery within one hour is promised.
                return true;

            }
        }

    }
}
