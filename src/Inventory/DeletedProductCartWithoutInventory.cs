/*
 * Holds one cart product that was removed because there was not enough stock, as a serializable
 * data contract. The record carries the client, the cart, the requested and stocked quantities and
 * the notification settings. It can store such a record as a new row of the cart database.
 */
using System;
using System.Runtime.Serialization;
using Lanlanix.JalleBex.Model;

namespace Lanlanix.JalleBex.Inventory
{
    [DataContract]
    public class DeletedProductCartWithoutInventory
    {
        private int _iDClient;
        private string _productSku;
        private int _quantity;
        private int _stockQuantity;
        private string _iDCart;
        /// <summary>
        /// A null here is copied to the stored row as is, and so is a null MaximumNoticePeriod.
        /// </summary>
        private bool? _sendNotification;
        private int? _maximumNoticePeriod;

        [DataMember]
        public int IDClient { get => _iDClient; set => _iDClient = value; }
        [DataMember]
        public string ProductSku { get => _productSku; set => _productSku = value; }
        [DataMember]
        public int Quantity { get => _quantity; set => _quantity = value; }
        [DataMember]
        public int StockQuantity { get => _stockQuantity; set => _stockQuantity = value; }
        [DataMember]
        public string IDCart { get => _iDCart; set => _iDCart = value; }
        [DataMember]
        public bool? SendNotification { get => _sendNotification; set => _sendNotification = value; }
        [DataMember]
        public int? MaximumNoticePeriod { get => _maximumNoticePeriod; set => _maximumNoticePeriod = value; }

        
        /// <summary>
        /// Procedimiento para almacenar los procductos que se eliminaron del carrito de compra
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Boolean AddDeletedProductCartWithoutInventory(DeletedProductCartWithoutInventory request)
        {
            // Reads only the request argument and never this instance's fields, so it can be
            // called on any instance; it returns true when the insert wrote at least one row.
            int rowsAffectes= 0;
            try
            {
                // Each call opens and disposes its own context, so the row is committed by the
                // SaveChanges inside this block.
                using (var context = new PELNEVOCartEntities())
                {
                    Model.DeletedProductCartWithoutInventory item = new Model.DeletedProductCartWithoutInventory();
                    item.IDClient = request.IDClient;
                    item.ProductSku = request.ProductSku;
                    item.Quantity = request.Quantity;
                    item.StockQuantity = request.StockQuantity;
                    item.IDCart = request.IDCart;
                    item.SendNotification = request.SendNotification;
                    item.MaximumNoticePeriod = request.MaximumNoticePeriod;
                    
                    //Auditoria
                    item.CreateDate = DateTime.Now;
                    // Creation audit uses local server time and the fixed user and program id "WS"
                    // for every row.
                    item.CreateUserId = "WS";
                    item.CreateProgId = "WS";
                    context.DeletedProductCartWithoutInventories.Add(item);

                    // SaveChanges returns the number of entries written, which is 1 for this
                    // single insert; a store or validation failure throws and leaves the method
                    // through the catch.
                    rowsAffectes = context.SaveChanges();

                }

                return rowsAffectes > 0;
            }
            catch (Exception ex)
            {

                throw ex; 
            }

        }
    }
}
