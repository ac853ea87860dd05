/*
 * Completes a purchase by posting it as JSON to PrilevoPurchaseURLService, sending a store
 * notification when that post fails, mailing the client, and rolling the purchase back with code 6
 * when both the post and the client email failed. Checkout, FACCheckout, PowerTranzCheckout and
 * MilesPaymentCheckout run that same sequence after their own purchase-creation step, with
 * inventory detail IDs linked and status 2 set before the post. For payment method 3,
 * MilesPaymentCheckoutProcess redeems miles through an XML envelope before the purchase is
 * confirmed. AddReplaceClientAddress chooses and validates a shop for the address. Static helpers
 * call discount, loyalty and contact services and store results through PELNEVOCartEntities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Lanlanix.Shared.Maps;
using Lanlanix.BLCart.Cart;

namespace Lanlanix.JalleBex.CartProcess
{
    using System.Net;
    using System.Xml;
    using Lanlanix.BLCart.Cart.Client.ClientAddress;
    using Lanlanix.BLCart.Cart.Purchase;
    using Lanlanix.BLCart.Shop;
    using Lanlanix.BLCart.Setting;
    using System.Configuration;

    using Lanlanix.Shared.Utilities.Emails;
    using BLEcommerce.Config.Error;
    using Credomatic;
    using Lanlanix.Shared.Request;
    using BLCart.Cart.Purchase.PaymentMethod.Miles;
    using Shared.Utilities;
    using Lanlanix.JalleBex.Inventory;
    using System.Runtime.Serialization;
    using BLCart.Promotion.Coupon;
    using System.IO;
    using Newtonsoft.Json;
    using Lanlanix.JalleBex.Model;

    /// <summary>
    /// The cart serializes under the root element name LanlanixCart. Properties marked XmlIgnore
    /// below are left out of XmlSerializer output, so they do not travel with any XML form of the
    /// cart.
    /// </summary>
    [XmlRoot(ElementName = "LanlanixCart", IsNullable = false)]
    public class CartCheckoutPrilevo : CartWithNoMerchantNotification
    {
        /// <summary>
        /// Each checkout sets this from the SendToPrilevo result, or to false when the inventory
        /// detail IDs could not be linked. When it is false, the store notification is sent, and if
        /// the client email also fails the purchase is rolled back. If the try block throws before
        /// the assignment, it keeps its earlier value, which is false on a new instance.
        /// </summary>
        [XmlIgnore()]
        public bool SendedToPrilevo { get; set; }

        /// <summary>
        /// SendEmail puts this text where the template has [[PROMOTIONTEXT]]. When it is null,
        /// string.Replace removes the placeholder and leaves nothing in its place.
        /// </summary>
        [XmlIgnore()]
        public string HMLExtended { get; set; }
        /// <summary>
        /// The list is marked for data-contract serialization but excluded from XML serialization,
        /// so it survives only the former.
        /// </summary>
        [DataMember()]
        [XmlIgnore()]
        public List<Lanlanix.JalleBex.Inventory.InventoryDetail> InventoryDetailList { get; set; }


        /// <summary>
        /// Contructor for the class
        /// </summary>
        public CartCheckoutPrilevo()
        { }

        /// <summary>
        /// Only the purchase id is set. That is enough for SendToPrilevo, which reads nothing but
        /// _idPurchase to build and post the purchase, so a stored purchase can be posted without
        /// going through a checkout.
        /// </summary>
        public CartCheckoutPrilevo(long pIdPurchase)
        {
            _idPurchase = pIdPurchase;
        }

        /// <summary>
        /// Adds a new shipping address for the cart
        /// </summary>
        /// <param name="pAddress">The shipping address to save</param>
        /// <returns></returns>
        public override bool AddReplaceClientAddress(BLCart.Cart.Client.ClientAddress.CartAddress pAddress)
        {
            // A null name becomes a single space so that validation and saving get a non-null
            // string. An empty string is left as it is.
            pAddress.Name = pAddress.Name == null ? " " : pAddress.Name;
            // The list stays empty when the delivery method is neither 1 nor 2. An empty list
            // passes the acceptance test further down, so such an address is accepted without any
            // shop validation.
            List<string> addressValidations = new List<string>();
            // Validation may move IdShop to another shop. The shop the caller sent is kept here so
            // that saveAddress can store it while the cart keeps working with the validated shop.
            int originalIdShop = pAddress.IdShop;
            // Every ValidateAddress call below runs with ToSave switched off, and ToSave is put
            // back from this value afterwards.
            bool shouldSaveAddress = pAddress.ToSave;
            pAddress.IdClient = Client.IdClient;


            // This stays 0 unless a different shop in the same delivery area validates without
            // ADDVAL0002. A positive value both replaces IdShop and lets the address pass the
            // final acceptance test.
            int tempIdShop = 0;
            //Verifica si el shop es cerrado para la direccion seleccionada pero que el cliente este dispuesto a comprar de todas maneras
            var isCloseShopAccepted = false;
            // Delivery method 2 first validates the address with the shop it already has. Only
            // when that reports ADDVAL0002 does it look up a shop, by map coordinates when both
            // are set and by province, canton and district when neither is.
            if (pAddress.IdDeliveryMethod == 2)// Si es tipo Domicilio
            {
                //Informacion del punto del mapa
                MapPoint point = new MapPoint();

                // When MapPoints is null, point keeps MapPoint's default coordinates. If those are
                // null, the coordinate lookup is skipped and the province, canton and district
                // lookup below runs instead.
                if (pAddress.MapPoints != null)
                {
                    point.Latitude = pAddress.MapPoints.Latitude;
                    point.Longitude = pAddress.MapPoints.Longitude;
                }
                pAddress.ToSave = false;
                //Valida que la direccion se encuentre en un Shop con servicio de Domicilio

                addressValidations = ValidateAddress(pAddress);

                // isAddVal is true when validating with the current shop gives no ADDVAL0002. In
                // that case both shop lookups are skipped and the list from the first validation
                // decides acceptance. For example, a first result of ["ADDVAL0002"] makes isAddVal
                // false and starts the lookup.
                var isAddVal = ValidateAddress(pAddress).Contains("ADDVAL0002") == true ? false : true;
                pAddress.ToSave = shouldSaveAddress;

                // The coordinate lookup runs only when both Latitude and Longitude are set. If
                // only one of them is set, neither this lookup nor the fallback runs, and the
                // first validation result with its ADDVAL0002 rejects the address.
                if (!isAddVal && point != null)
                {
                    //Si no se llena el map point se saca un locker dependiendo de la direccion.
                    if (point.Latitude != null)
                    {
                        if (point.Longitude != null)
                        {
                            // The nearest shop and its delivery area overwrite the address values
                            // even when IDShop comes back as 0.
                            NearestShopAndDeliveryAreaResult result = NearestShopAndDeliveryAreaResult.GetNearestShopAndDeliveryArea(point);

                            pAddress.IdShop = result.IDShop;
                            pAddress.IdDeliveryArea = result.IDDeliveryArea;
                            // When a shop is found, the address is validated again against that
                            // shop, and this new list replaces the earlier one. When no shop is
                            // found, NOSAD is appended to the first result, so the address is
                            // rejected.
                            if (result.IDShop > 0)
                            {
                                pAddress.ToSave = false;
                                addressValidations = ValidateAddress(pAddress);
                                pAddress.ToSave = shouldSaveAddress;
                                //Option to accept close shop
                                isCloseShopAccepted = addressValidations != null && addressValidations.Count == 1 && addressValidations.Contains("ADDVAL0002") && Settings.AddCloseAnyWay;
                                // isCloseShopAccepted is true only when ADDVAL0002 is the sole
                                // message and Settings.AddCloseAnyWay is on. In that same
                                // single-message case, the shops of the delivery area are tried in
                                // turn to find one that does not report ADDVAL0002.
                                if (pAddress.IdDeliveryMethod == 2 && addressValidations.Count == 1 && addressValidations.Contains("ADDVAL0002"))
                                {
                                    ////Obtiene los shops disponibles en un area de servicio
                                    var avalableDeliveriesShops = Lanlanix.BLCart.Shop.Shop.GetAvailableShopsFromSameDeliveryArea(pAddress.IdShop, pAddress.IdDeliveryMethod, pAddress.IdDeliveryArea);
                                    if (avalableDeliveriesShops != null)
                                    {
                                        // Shops are tried in list order and the first one without
                                        // ADDVAL0002 wins. Example: shops 5, 9 and 12, where 5 and
                                        // 9 report ADDVAL0002, give tempIdShop 12. If none passes,
                                        // IdShop is left at the last shop tried and tempIdShop
                                        // stays 0.
                                        for (var i = 0; i < avalableDeliveriesShops.Count(); i++)
                                        {
                                            pAddress.IdShop = avalableDeliveriesShops[i].IDShop;
                                            pAddress.ToSave = false;
                                            var localvalAdd = this.ValidateAddress(pAddress);
                                            if (!localvalAdd.Contains("ADDVAL0002"))
                                            {
                                                tempIdShop = avalableDeliveriesShops[i].IDShop;
                                                break;
                                            }

                                        }
                                        // ToSave was switched off for each validation in the loop,
                                        // so the caller's value is restored once the loop ends,
                                        // whether or not a shop was found.
                                        pAddress.ToSave = shouldSaveAddress; //Esto es un hack para que funcione el si no se puede grabar

                                    }

                                    // A replacement shop becomes the address shop, and its
                                    // ADDVAL0002 message is dropped. Since that message was the
                                    // only one, the list is normally empty afterwards.
                                    if (tempIdShop > 0)
                                    {
                                        pAddress.IdShop = tempIdShop;
                                        addressValidations.RemoveAll((string a) => { return a == "ADDVAL0002"; });
                                    }
                                }
                            }
                            else
                            {
                                // NOSAD marks that no shop was found for the coordinates. It adds
                                // to the list and so makes the address fail the acceptance test.
                                addressValidations.Add("NOSAD");
                            }

                        }
                    }
                }

                // Runs only when the first validation reported ADDVAL0002 and no coordinates were
                // given. This branch and the coordinate branch above need opposite conditions, so
                // at most one of them runs.
                if (!isAddVal)
                {
                    //Si la direccion no puede ser ubicada por medio del mapa entonces se ubica por medio de la provincia, canton, distrito
                    if (point == null || (point.Latitude == null && point.Longitude == null))
                    {
                        // The shop and delivery area are taken from the province, canton and
                        // district ids, and both overwrite the address values even when IDShop is
                        // 0.
                        NearestShopAndDeliveryAreaResult result = NearestShopAndDeliveryAreaResult.GetNearestShopAndDeliveryAreaByProvinceCantonDistrict(pAddress.IdAddressProvince, pAddress.IdAddressCanton, pAddress.IdAddressDistrict);
                        pAddress.IdShop = result.IDShop;
                        pAddress.IdDeliveryArea = result.IDDeliveryArea;
                        if (result.IDShop > 0)
                        {
                            pAddress.ToSave = false;
                            addressValidations = ValidateAddress(pAddress);
                            pAddress.ToSave = shouldSaveAddress;
                            //Opcion to acept close shop
                            isCloseShopAccepted = addressValidations != null && addressValidations.Count == 1 && addressValidations.Contains("ADDVAL0002") && Settings.AddCloseAnyWay;
                            // Same single-message replacement search as in the coordinate branch.
                            // tempIdShop is still 0 on entry here, because the coordinate branch
                            // cannot have run.
                            if (pAddress.IdDeliveryMethod == 2 && addressValidations.Count == 1 && addressValidations.Contains("ADDVAL0002"))
                            {
                                ////Obtiene los shops disponibles en un area de servicio
                                var avalableDeliveriesShops = Lanlanix.BLCart.Shop.Shop.GetAvailableShopsFromSameDeliveryArea(pAddress.IdShop, pAddress.IdDeliveryMethod, pAddress.IdDeliveryArea);
                                if (avalableDeliveriesShops != null)
                                {
                                    for (var i = 0; i < avalableDeliveriesShops.Count(); i++)
                                    {
                                        pAddress.IdShop = avalableDeliveriesShops[i].IDShop;
                                        pAddress.ToSave = false;
                                        var localvalAdd = this.ValidateAddress(pAddress);
                                        if (!localvalAdd.Contains("ADDVAL0002"))
                                        {
                                            tempIdShop = avalableDeliveriesShops[i].IDShop;
                                            break;
                                        }

                                    }
                                    pAddress.ToSave = shouldSaveAddress; //Esto es un hack para que funcione el si no se puede grabar
                                }
                                // As in the coordinate branch, a found replacement shop replaces
                                // IdShop and its ADDVAL0002 message is removed.
                                if (tempIdShop > 0)
                                {
                                    pAddress.IdShop = tempIdShop;
                                    addressValidations.RemoveAll((string a) => { return a == "ADDVAL0002"; });
                                }
                            }
                        }
                        else
                        {
                            // No shop for the province, canton and district: NOSAD makes the
                            // address fail the acceptance test.
                            addressValidations.Add("NOSAD");
                        }
                    }
                }
            }
            else if (pAddress.IdDeliveryMethod == 1)
            {
                // For delivery method 1 there is one validation with the given shop and no search
                // for a replacement. The address passes only with no messages, or in the single
                // ADDVAL0002 case when AddCloseAnyWay is on.
                addressValidations = ValidateAddress(pAddress);
                isCloseShopAccepted = addressValidations != null && addressValidations.Count == 1 && addressValidations.Contains("ADDVAL0002") && Settings.AddCloseAnyWay;
            }

            // Example: validations give ["ADDVAL0002"], no replacement shop is found, and
            // AddCloseAnyWay is true. The address is accepted and the message is still handed to
            // the caller through Messages.
            if (addressValidations.Count == 0 || isCloseShopAccepted || tempIdShop > 0)
            {
                // Messages is replaced only when there is something to report. An accepted address
                // with no messages leaves the earlier Messages untouched.
                if (addressValidations != null && addressValidations.Count > 0)
                {
                    Messages = addressValidations;
                }

                // With UseShopExpressSch on, the availability check is given delivery area 0
                // instead of the address's area.
                int IDDeliveryArea = Settings.UseShopExpressSch ? 0 : pAddress.IdDeliveryArea;

                // IsOpen only records the result of the availability check on the address. A
                // closed shop does not stop the address from being accepted here.
                pAddress.IsOpen = Lanlanix.BLCart.Shop.Shop.CheckShopAvailability(pAddress.IdShop, pAddress.IdDeliveryMethod, IDDeliveryArea);
                if (pAddress.ToSave)
                {
                    // The shop that passed validation is held while the shop the caller chose is
                    // written to the database.
                    int validatedIdShop = pAddress.IdShop;
                    //Restaura idShop del shop seleccionado en caso de operar con tiempo de entrega en Servicio de Domicilio
                    pAddress.IdShop = originalIdShop;

                    //Save purchase address to DB
                    if (pAddress.saveAddress())
                    {
                        // On a successful save the address becomes the purchase address and the
                        // added address. On a failed save ToSave is cleared, yet the method still
                        // goes on to update the cart and returns that update's result.
                        _purchaseInfo.Address = pAddress;
                        pAddress.ToSave = true;
                        _addedAddress = pAddress;
                    }
                    else
                    {
                        pAddress.ToSave = false;
                    }

                    // After saving, IdShop goes back to the shop that passed validation (the
                    // replacement shop when one was found).
                    pAddress.IdShop = validatedIdShop; //Esto es un hack para que funcione el si no se puede grabar

                }
                else
                {
                    //Add purchase address to info
                    _purchaseInfo.Address = pAddress;
                    // With a positive TableNumber on a shop that passes CheckShopType(..., 8), the
                    // name comes from Settings.SalonMethodName and _addedAddress is left
                    // unchanged. Every other case takes the name from PurchaseManager and records
                    // the address as added.
                    if (Lanlanix.BLCart.Shop.Shop.CheckShopType(pAddress.IdShop, 8) && pAddress.TableNumber > 0)
                    {
                        pAddress.DeliveryMethodName = pAddress.TableNumber > 0 ? Settings.SalonMethodName : Settings.SalonMethodNameWithouSalon;
                    }
                    else
                    {
                        pAddress.DeliveryMethodName = PurchaseManager.getDeliveryMethodName(pAddress.IdDeliveryMethod);
                        this._addedAddress = pAddress;
                    }
                }

                // The cart with its new address is rendered by getCartXML and loaded back as a
                // plain BLCart.Cart.Cart. The result of that copy's UpdateCartToDB is what this
                // method returns.
                return LoadCartByXML<BLCart.Cart.Cart>(BLCart.Cart.Cart.getCartXML(this)).UpdateCartToDB();
            }
            else
            {
                //Add validation messages
                Messages = addressValidations;
                // On rejection Messages holds exactly the validation list. The address is neither
                // saved nor attached to the purchase, and the cart is not updated.
                return false;
            }
        }

        /// <summary>
        /// Perform the checkout of the cart
        /// </summary>
        public override void Checkout(bool pSendEmail)
        {
            // The base step creates the purchase and sets _idPurchase, which every later step here
            // uses. It receives false, and the client email is sent further down by this method
            // instead.
            base.Checkout(false);

            // The sequence continues only when the base step raised none of CARTVAL0030,
            // CARTVAL0031 or CARTVAL0043 and the cart is still valid. Any other message left by
            // the base step is cleared on the next line.
            if (!this.Messages.Contains("CARTVAL0030") && !this.Messages.Contains("CARTVAL0031") && !this.Messages.Contains("CARTVAL0043") && this._isValid)
            {
                //Primero manda a guardar la trama
                try
                {
                    // Messages is reset so that the caller sees only messages raised from this
                    // point on, such as the rollback codes below.
                    this.Messages = new List<string>();
                    this.IsValid = true;
                    // The order is sent to Prilevo only after the inventory detail IDs are linked
                    // to the purchase. Before sending, the purchase is marked status 2, pending
                    // inventory.
                    if ((JalleBex.CartProcess.Purchase.ChangeInventoryDetailID(this._idPurchase, this.IdCart.ToString())))
                    {
                        //Actualiza el estado de la compra a manejos de inventario de pelnevo
                        new Lanlanix.BLCart.Cart.Cart().UpdatePurchaseStatus(this._idPurchase, 2);//(PENDIENTE INVENTARIO)	

                        // The JSON comes from the stored purchase identified by _idPurchase, not
                        // from this object's fields. A false result and a thrown exception both
                        // lead to the store notification below.
                        SendedToPrilevo = SendToPrilevo();
                    }
                    else
                    {
                        // When the inventory detail IDs could not be linked, the purchase is not
                        // posted and its status is left unchanged.
                        SendedToPrilevo = false;
                    }

                    // EMAIL_SEND is set to true as soon as the post succeeds. A later failed
                    // client email does not reset it, because the flag is written again only when
                    // the email succeeds.
                    if (SendedToPrilevo)
                    {
                        //Cancelaar orden de email vacia, porque no es necesario.
                        PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, this._idPurchase, SendedToPrilevo);
                    }
                }
                catch (Exception exc)
                {
                    // Errors from linking, the status update or the post are logged and swallowed,
                    // so the fallback notification and the client email still run.
                    new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                }
                //Si no se manda entonces se notifica a la tienda
                if (!SendedToPrilevo)
                {
                    // The purchase HTML is generated into a new email and kept in Attachment
                    // before NotMerchantSendedNotification runs. A failure here is logged and does
                    // not stop the client email.
                    try
                    {
                        Emails Email = new Emails();
                        //Se guarda la data de la compra en todos los emails
                        this.generateHtml(ref Email);
                        this.Attachment = Email.Body;
                        NotMerchantSendedNotification();
                    }
                    catch (Exception exc)
                    {
                        new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                    }
                }


                // The client email is sent whether or not the post succeeded. Its result decides,
                // together with SendedToPrilevo, whether the purchase is kept.
                _purchaseInfo.PurchaseEmailSended = SendEmail();

                // After the email is sent, the delivery status is set to
                // EmailSettings.PurchasePrimaryDeliveryStatus with CHKO as both extra arguments.
                // base.IDPurchase is also set to the new purchase id.
                if (_purchaseInfo.PurchaseEmailSended)
                {
                    //Se actualiza el estado de la entrega a Orden Almacenada2
                    Lanlanix.BLCart.Purchase.PurchaseByUser.UpdatePurchaseDeliverStatus(this._idPurchase, EmailSettings.PurchasePrimaryDeliveryStatus, "CHKO", "CHKO");
                    base.IDPurchase = this._idPurchase;

                    PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, this._idPurchase, _purchaseInfo.PurchaseEmailSended);
                }
                //si no pasa nada en las dos entonces se reversaa la compra
                if (!SendedToPrilevo && !_purchaseInfo.PurchaseEmailSended)
                {
                    //Se realiza rollback de la compra
                    Messages.Add("CARTVAL0033");
                    // These codes are added to the Messages that was reset above, so after a
                    // rollback the caller sees only CARTVAL0033 and CARTVAL0032 plus anything
                    // added since the reset.
                    Messages.Add("CARTVAL0032");

                    PurchaseRollback(_idPurchase, Client.IdClient, 6);//InventoryCheck = 6 (ErrorNotificationEmail)  

                }





            }
        }
        /// <summary>
        /// The body after the base call is identical to Checkout, so a change to the post, notify,
        /// email and rollback sequence has to be made in both methods to keep them in step.
        /// </summary>
        public override void FACCheckout(bool pSendEmail)
        {
            base.FACCheckout(false);

            if (!this.Messages.Contains("CARTVAL0030") && !this.Messages.Contains("CARTVAL0031") && !this.Messages.Contains("CARTVAL0043") && this._isValid)
            {
                //Primero manda a guardar la trama
                try
                {
                    this.Messages = new List<string>();
                    this.IsValid = true;
                    if ((JalleBex.CartProcess.Purchase.ChangeInventoryDetailID(this._idPurchase, this.IdCart.ToString())))
                    {
                        //Actualiza el estado de la compra a manejos de inventario de pelnevo
                        new Lanlanix.BLCart.Cart.Cart().UpdatePurchaseStatus(this._idPurchase, 2);//(PENDIENTE INVENTARIO)	

                        SendedToPrilevo = SendToPrilevo();
                    }
                    else
                    {
                        SendedToPrilevo = false;
                    }

                    if (SendedToPrilevo)
                    {
                        //Cancelaar orden de email vacia, porque no es necesario.
                        PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, this._idPurchase, SendedToPrilevo);
                    }
                }
                catch (Exception exc)
                {
                    new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                }
                //Si no se manda entonces se notifica a la tienda
                if (!SendedToPrilevo)
                {
                    try
                    {
                        Emails Email = new Emails();
                        //Se guarda la data de la compra en todos los emails
                        this.generateHtml(ref Email);
                        this.Attachment = Email.Body;
                        NotMerchantSendedNotification();
                    }
                    catch (Exception exc)
                    {
                        new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                    }
                }


                _purchaseInfo.PurchaseEmailSended = SendEmail();

                if (_purchaseInfo.PurchaseEmailSended)
                {
                    //Se actualiza el estado de la entrega a Orden Almacenada2
                    Lanlanix.BLCart.Purchase.PurchaseByUser.UpdatePurchaseDeliverStatus(this._idPurchase, EmailSettings.PurchasePrimaryDeliveryStatus, "CHKO", "CHKO");
                    base.IDPurchase = this._idPurchase;

                    PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, this._idPurchase, _purchaseInfo.PurchaseEmailSended);
                }


                //si no pasa nada en las dos entonces se reversaa la compra
                if (!SendedToPrilevo && !_purchaseInfo.PurchaseEmailSended)
                {
                    //Se realiza rollback de la compra
                    Messages.Add("CARTVAL0033");
                    Messages.Add("CARTVAL0032");

                    PurchaseRollback(_idPurchase, Client.IdClient, 6);//InventoryCheck = 6 (ErrorNotificationEmail)  

                }





            }
        }

        /// <summary>
        /// Perform the checkout of the cart
        /// </summary>
        public override void PowerTranzCheckout(bool pSendEmail)
        {
            base.PowerTranzCheckout(false); //Primero crea la compra

            // This gate is stricter than in the other checkouts: any message left by
            // base.PowerTranzCheckout stops the sequence, not only CARTVAL0030, CARTVAL0031 and
            // CARTVAL0043.
            if (this.Messages.Count == 0 && this._isValid)
            {
                //Primero manda a guardar la trama
                try
                {
                    this.Messages = new List<string>();
                    this.IsValid = true;
                    if ((JalleBex.CartProcess.Purchase.ChangeInventoryDetailID(this._idPurchase, this.IdCart.ToString())))
                    {
                        //Actualiza el estado de la compra a manejos de inventario de pelnevo
                        new Lanlanix.BLCart.Cart.Cart().UpdatePurchaseStatus(this._idPurchase, 2);//(PENDIENTE INVENTARIO)	

                        SendedToPrilevo = SendToPrilevo();
                    }
                    else
                    {
                        SendedToPrilevo = false;
                    }


                    //Se actualiza el estado de recomendados a compra pagada.
                    Lanlanix.JalleBex.Product.Product.SetRecommendedProductAsCompleted(_idPurchase, this.IdCart.ToString(), Client.IdClient.ToString());


                    // Unlike the other checkouts, EMAIL_SEND is written in both branches here:
                    // true after a successful post, false otherwise. The recommended-products
                    // update just above runs whatever the outcome of the post.
                    if (SendedToPrilevo)
                    {
                        //Cancelaar orden de email vacia, porque no es necesario.
                        PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, this._idPurchase, SendedToPrilevo);
                    }
                    else
                    {
                        //Cancelaar orden de email vacia, porque no es necesario.
                        PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, this._idPurchase, false);
                    }

                }
                catch (Exception exc)
                {
                    new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                }

                //Si no se manda entonces se notifica a la tienda
                if (!SendedToPrilevo)
                {
                    try
                    {
                        Emails Email = new Emails();
                        //Se guarda la data de la compra en todos los emails
                        this.generateHtml(ref Email);
                        this.Attachment = Email.Body;
                        NotMerchantSendedNotification();
                    }
                    catch (Exception exc)
                    {
                        new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                    }
                }


                _purchaseInfo.PurchaseEmailSended = SendEmail();

                if (_purchaseInfo.PurchaseEmailSended)
                {
                    //Se actualiza el estado de la entrega a Orden Almacenada2
                    Lanlanix.BLCart.Purchase.PurchaseByUser.UpdatePurchaseDeliverStatus(this._idPurchase, EmailSettings.PurchasePrimaryDeliveryStatus, "CHKO", "CHKO");
                    base.IDPurchase = this._idPurchase;


                    PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, this._idPurchase, _purchaseInfo.PurchaseEmailSended);
                }


                //si no pasa nada en las dos entonces se reversaa la compra
                if (!SendedToPrilevo && !_purchaseInfo.PurchaseEmailSended)
                {
                    //Se realiza rollback de la compra
                    Messages.Add("CARTVAL0033");
                    Messages.Add("CARTVAL0032");

                    PurchaseRollback(_idPurchase, Client.IdClient, 6);//InventoryCheck = 6 (ErrorNotificationEmail)  

                }





            }
        }

        /// <summary>
        /// The purchase is created by MilesPaymentCheckoutProcess instead of a base method. A
        /// declined redemption sets _isValid to false, and a failed call adds CARTVAL0043, so in
        /// both cases the gate below skips the post and the emails.
        /// </summary>
        public void MilesPaymentCheckout(bool pSendEmail, string pMemberID, string pSession)
        {

            // pSendEmail is passed as false so that the process step does not send the client
            // email; it is sent below after the post.
            MilesPaymentCheckoutProcess(false, pMemberID, pSession); //Primero crea la compra

            if (!this.Messages.Contains("CARTVAL0030") && !this.Messages.Contains("CARTVAL0031") && !this.Messages.Contains("CARTVAL0043") && this._isValid)
            {
                //Primero manda a guardar la trama
                try
                {
                    this.Messages = new List<string>();
                    this.IsValid = true;
                    if ((JalleBex.CartProcess.Purchase.ChangeInventoryDetailID(this._idPurchase, this.IdCart.ToString())))
                    {
                        //Actualiza el estado de la compra a manejos de inventario de pelnevo
                        new Lanlanix.BLCart.Cart.Cart().UpdatePurchaseStatus(this._idPurchase, 2);//(PENDIENTE INVENTARIO)	
                        //Envia la trama a pelnevo
                        SendedToPrilevo = SendToPrilevo();
                    }
                    else
                    {
                        SendedToPrilevo = false;
                    }

                    if (SendedToPrilevo)
                    {
                        //Cancelaar orden de email vacia, porque no es necesario.
                        PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, this._idPurchase, SendedToPrilevo);
                    }
                }
                catch (Exception exc)
                {
                    new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                }


                //Si no se manda entonces se notifica a la tienda
                if (!SendedToPrilevo)
                {
                    try
                    {
                        Emails Email = new Emails();
                        //Se guarda la data de la compra en todos los emails
                        this.generateHtml(ref Email);
                        this.Attachment = Email.Body;
                        NotMerchantSendedNotification();
                    }
                    catch (Exception exc)
                    {
                        new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                    }
                }


                _purchaseInfo.PurchaseEmailSended = SendEmail();

                if (_purchaseInfo.PurchaseEmailSended)
                {
                    //Se actualiza el estado de la entrega a Orden Almacenada2
                    Lanlanix.BLCart.Purchase.PurchaseByUser.UpdatePurchaseDeliverStatus(this._idPurchase, EmailSettings.PurchasePrimaryDeliveryStatus, "CHKO", "CHKO");
                    base.IDPurchase = this._idPurchase;

                    PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, this._idPurchase, _purchaseInfo.PurchaseEmailSended);
                }
                //si no pasa nada en las dos entonces se reversaa la compra
                if (!SendedToPrilevo && !_purchaseInfo.PurchaseEmailSended)
                {
                    //Se realiza rollback de la compra
                    Messages.Add("CARTVAL0033");
                    Messages.Add("CARTVAL0032");
                    PurchaseRollback(_idPurchase, Client.IdClient, 6);//InventoryCheck = 6 (ErrorNotificationEmail)  

                }



            }
        }

        /// <summary>
        ///     Perform the checkout of the cart
        /// </summary>
        /// <param name="pSendEmail">
        ///     it says if send email with the purchase or only return purchase data
        /// </param>
        public void MilesPaymentCheckoutProcess(bool pSendEmail, string pMemberID, string pSession)
        {
            string responseCode = "";
            string authNum = "";
            // responseCode and authNum stay empty when the response has no matching
            // PostingResponse node. That leads to processResult 2, a declined redemption.
            int processResult = 3;

            // When the cart is invalid, nothing is saved and only CARTVAL0029 is added.
            if (IsValid)
            {
                DALCart.Purchase.Purchase purchase = new DALCart.Purchase.Purchase();

                // Payment method 3 saves the purchase first and then redeems miles for it. Every
                // other method saves with argument 0 and applies coupons right away.
                if (PurchaseInfo.CartPaymentMethod.IdPaymentMethod == 3)
                {

                    CredomaticResponse res = new CredomaticResponse();

                    //Se guarda la informacion antes de realizar acciones con los Mile
                    try
                    {
                        // If SavePurchase returns null, .Value throws and the catch below treats
                        // this like any other redemption failure.
                        _idPurchase = this.SavePurchase(7).Value;

                        // The stored purchase supplies InvoiceNumber, which is used as the
                        // transaction id of the miles request and as the order id in both saved
                        // payment records.
                        purchase = PurchaseManager.getPurchaseIdByID(_idPurchase);

                        //Iniciamos   


                        BLCart.Cart.Purchase.PaymentMethod.Miles.Envelope envelope = new BLCart.Cart.Purchase.PaymentMethod.Miles.Envelope();
                        //Se genera el body
                        Body body = new Body();
                        //Se genera header
                        Header head = new Header();
                        //Se genera request
                        PostingRequest request = new PostingRequest();

                        //Header

                        head.password = ConfigurationManager.AppSettings["LifeMilesPassword"];
                        // The envelope credentials and partner code come from app settings on
                        // every call, so changing the configuration takes effect without code
                        // changes.
                        head.username = ConfigurationManager.AppSettings["LifeMilesUser"];

                        //Request
                        request.partner_code = ConfigurationManager.AppSettings["LifeMilesPartnerCode"];
                        request.member_id = pMemberID;
                        // Amount and equivalent carry the same miles figure. For example, a
                        // TotalWithDiscount of 25.10 with a conversion unit of 0.50 gives 50.2,
                        // which rounds up to 51 miles.
                        request.posting_amount = ConvertPurchaseAmountToMiles(PurchaseInfo.TotalWithDiscount);
                        request.posting_equivalent = ConvertPurchaseAmountToMiles(PurchaseInfo.TotalWithDiscount);
                        request.session = pSession;
                        request.transaction_desc = "Redencion de millas test";
                        request.transaction_type = "D";
                        request.transaction_id = purchase.InvoiceNumber;

                        //Body
                        body.PostingRequest = request;
                        //Envelope
                        envelope.Body = body;
                        envelope.Header = head;

                        //Serializar XML
                        string xml = BLCart.Setting.XMLManagement.Serialize(envelope);

                        // The namespace clean-up runs before the request is stored and posted, so
                        // the stored request is exactly the text that is sent.
                        xml = BLCart.Setting.XMLManagement.CleanNameSpace(xml);

                        //Guardar el Request
                        if (Envelope.SaveMilesPayment(xml, "Request", _idPurchase))
                        {
                            // The payment record is written only when the miles request was
                            // stored. Its time field holds whole seconds since the Unix epoch in
                            // UTC, and the amount is TotalWithDiscount in money, not miles; the
                            // card fields stay empty.
                            Lanlanix.BLCart.Cart.Purchase.PurchaseManager.saveCredomaticRequest(
                              new Credomaticpurchase()
                              {
                                  time = ((Int32)(DateTime.UtcNow.Subtract(DateTime.UnixEpoch))
                                   .TotalSeconds).ToString(),
                                  type = "",
                                  processor_id = ConfigurationManager.AppSettings["CProcessor"],
                                  redirect = "",
                                  key_id = ConfigurationManager.AppSettings["CKey"],
                                  amount = PurchaseInfo.TotalWithDiscount.ToString(),
                                  address = String.Empty,
                                  ccexp = "",
                                  ccnumber = "",
                                  cvv = "",
                                  orderid = purchase.InvoiceNumber,
                                  CredomaticPassword = ConfigurationManager.AppSettings["CKeyP"]
                              }, _idPurchase);
                        }


                        //Consumir el servicio
                        string resultwebservice = BLCart.Setting.XMLManagement.postXMLData(ConfigurationManager.AppSettings["MilesRedemptionURLService"], xml);

                        // postXMLData returns CARTVAL0051 instead of a body when the call fails.
                        // That case rolls back with code 9.
                        if (resultwebservice != "CARTVAL0051")
                        {
                            // The raw response is stored before it is parsed. A null response
                            // skips parsing and the switch, so the flow goes on to the shared
                            // steps below with no status change and no coupon processing.
                            Envelope.SaveMilesPayment(resultwebservice, "Response", _idPurchase);
                            if (resultwebservice != null)
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.LoadXml(resultwebservice);

                                // The XPath uses names without a prefix, so it matches only
                                // elements that have no XML namespace. If several nodes match, the
                                // last one wins; a node missing either child throws, and the catch
                                // below handles that.
                                foreach (XmlNode node in doc.SelectNodes("/Envelope/Body/PostingResponse"))
                                {
                                    responseCode = node["response_code"].InnerText;
                                    authNum = node["autho_num"].InnerText;
                                }

                                //Check if the response is correct
                                processResult = responseCode == "000" ? 1 : 2;


                                // Only response code 000 counts as approved (1); any other code,
                                // an empty one included, counts as declined (2). The outcome,
                                // authorization number and invoice number are stored through
                                // saveCredomaticResponse.
                                Lanlanix.BLCart.Cart.Purchase.PurchaseManager.saveCredomaticResponse(new CredomaticResponse()
                                {
                                    Avsresponse = "",
                                    Authcode = authNum,
                                    Cvvresponse = "",
                                    Orderid = purchase.InvoiceNumber,
                                    Response = processResult,
                                    Responsetext = "LifeMilesResponse",
                                    Response_code = responseCode,
                                    Transactionid = purchase.InvoiceNumber

                                }, _idPurchase, "CHEKCOUT", Client.IdClient.ToString());

                                bool isResponseError = false;
                                switch (processResult)
                                {
                                    case 1:

                                        // On approval the purchase status is set to 1 and
                                        // PATAGONIA_INVENTORY_CHECK is flagged. Coupons or gift
                                        // certificates are marked as used only now, once the miles
                                        // have been redeemed.
                                        UpdatePurchaseStatus(_idPurchase, 1);
                                        PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.PATAGONIA_INVENTORY_CHECK, _idPurchase, true);

                                        //Code that change the promotion status to Used
                                        if ((PurchaseInfo.CouponApplied != null && PurchaseInfo.CouponApplied != "" && PurchaseInfo.Discount != 0) ||
                                              (PurchaseInfo.GiftCertificateCouponList != null && PurchaseInfo.GiftCertificateCouponList.Count > 0))
                                        {
                                            ProcessCouponApplication(_idPurchase);
                                        }

                                        break;
                                    case 2:

                                        // On decline, CARTVAL0054 is added, the purchase is rolled
                                        // back with code 8 and the inventory flag is still set.
                                        Messages.Add("CARTVAL0054");
                                        PurchaseRollback(_idPurchase, Client.IdClient, 8);
                                        PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.PATAGONIA_INVENTORY_CHECK, _idPurchase, true);


                                        isResponseError = true;
                                        break;

                                    default:
                                        throw new Exception("Miles reponse unknown");
                                }


                                // Returning here skips the purchase lookup and the email. The
                                // cleared _isValid also stops MilesPaymentCheckout before it posts
                                // the purchase.
                                if (isResponseError)
                                {
                                    _isValid = false;
                                    return;
                                }

                            }
                        }
                        else
                        {
                            // postXMLData reported a failed call: the purchase is rolled back with
                            // code 9 and CARTVAL0043 stops MilesPaymentCheckout from going on.
                            Messages.Add("CARTVAL0043");
                            PurchaseRollback(_idPurchase, Client.IdClient, 9);
                            return;
                        }
                    }
                    catch (Exception ex1)
                    {
                        // Any failure in the miles branch, including a null SavePurchase result or
                        // a malformed response, is logged under CARTVAL0043 and rolled back with
                        // code 9. The rollback uses whatever _idPurchase held when the failure
                        // happened.
                        Exception exnew = new Exception("CARTVAL0043", ex1);
                        new ErrorHandler().ErrorLog(exnew, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));

                        Messages.Add("CARTVAL0043");
                        PurchaseRollback(_idPurchase, Client.IdClient, 9);
                        return;
                    }
                }
                else
                {
                    // Outside the try block, a null SavePurchase result throws straight out of
                    // this method and out of MilesPaymentCheckout.
                    _idPurchase = this.SavePurchase(0).Value;
                    if ((PurchaseInfo.CouponApplied != null && PurchaseInfo.CouponApplied != "" && PurchaseInfo.Discount != 0) ||
                        (PurchaseInfo.GiftCertificateCouponList != null && PurchaseInfo.GiftCertificateCouponList.Count > 0))
                    {
                        ProcessCouponApplication(_idPurchase);
                    }
                }

                // A purchase id of 0 means nothing was saved: PurchaseRegistered is cleared and
                // CARTVAL0030 stops the caller.
                if (_idPurchase == 0)
                {
                    _purchaseInfo.PurchaseRegistered = false;
                    Messages.Add("CARTVAL0030");
                    return;
                }


                //Informacion del usuario que hizo la compra
                MyUser = new BLCart.Client.ClientFullEntity().GetClientById(Client.IdClient);

                // MyUser, loaded just above, supplies the recipient for SendEmail, so it must be
                // set before any SendEmail call, including the one MilesPaymentCheckout makes
                // afterwards. A fresh context reloads the purchase to read its invoice number and
                // status name.
                using (DALCart.Purchase.LanlanixBaseCartEntitiesCartPurchase cont = new DALCart.Purchase.LanlanixBaseCartEntitiesCartPurchase())
                {

                    purchase = cont.Purchases.Where(a => a.IDPurchase == _idPurchase).FirstOrDefault();
                    if (purchase == null || purchase.IDPurchase == 0)
                    {
                        // CARTVAL0031 is one of the three codes that make MilesPaymentCheckout
                        // skip the post and the emails.
                        Messages.Add("CARTVAL0031");
                        return;
                    }

                    _purchaseInfo.OrderId = purchase.InvoiceNumber;
                    _purchaseInfo.Status = purchase.PurchaseStatu.Name;

                    //Send email if auth is successfull
                    if (pSendEmail)
                    {
                        // Runs only when the caller asks for it; MilesPaymentCheckout passes false
                        // and sends the email itself.
                        _purchaseInfo.PurchaseEmailSended = SendEmail();

                        if (!_purchaseInfo.PurchaseEmailSended)
                        {
                            Messages.Add("CARTVAL0032");
                        }

                        PurchaseManager.UpdateFlags(PurchaseManager.PurchaseFlags.EMAIL_SEND, _idPurchase, _purchaseInfo.PurchaseEmailSended);
                    }
                }
            }
            else
            {
                Messages.Add("CARTVAL0029");
            }
        }

        /// <summary>
        /// Metodo que convierte el monto de la compra a cantidad de millas
        /// </summary>
        /// <param name="pPurchaseAmount">Monto de la compra</param>
        /// <returns></returns>
        public static int ConvertPurchaseAmountToMiles(decimal pPurchaseAmount)
        {
            // The result is the purchase amount divided by the LifeMilesConversionUnit setting,
            // rounded up. A zero or negative amount gives 0, and so does any failure: a missing or
            // unparsable setting, a zero unit, or a result too large for an int.
            int miles = 0;
            decimal factor = 0; //Obtiene el factor de conversion
            try
            {
                if (pPurchaseAmount > 0)
                {
                    factor = decimal.Parse(ConfigurationManager.AppSettings["LifeMilesConversionUnit"]);

                    // Math.Ceiling rounds any fraction up. For example, 100.05 becomes 101 and
                    // 100.00 stays 100.
                    miles = Convert.ToInt32(Math.Ceiling(pPurchaseAmount / factor));
                }

                return miles;

            }
            catch (Exception ex)
            {
                return 0;
            }

        }

        /// <summary>
        /// Sends the purchase to Prilevo
        /// </summary>
        /// <returns>True when its sended</returns>
        public bool SendToPrilevo()
        {

            try
            {
                string url = ConfigurationManager.AppSettings["PrilevoPurchaseURLService"];
                // The body is built from the stored purchase for _idPurchase, so _idPurchase must
                // already be set, either by a checkout or by the constructor that takes a purchase
                // id.
                string purchase = JalleBex.CartProcess.Purchase.GetPurchaseByIDPurchaseJson(_idPurchase);
                var request = new WebClient();
                request.Headers["Content-type"] = "application/json";
                request.Encoding = Encoding.UTF8;

                Lanlanix.JalleBex.srv_Purchase.ResponseObject response = Lanlanix.Shared.Request.ResponseObject.Deserialize<Lanlanix.JalleBex.srv_Purchase.ResponseObject>(request.UploadString(url, "POST", purchase));

                // A response with Ok false is logged with its messages, and false is returned
                // without throwing.
                if (!response.Ok)
                {
                    Exception exc = new Exception("Error al enviar la trama |  " + System.Convert.ToString(response.Messages), null);
                    new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                // Network, HTTP and deserialization errors are logged, the exception message is
                // appended to Issues, and false is returned so that the checkout falls back to the
                // store notification.
                new ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                Issues += ex.Message;
                return false;
            }

        }

        private bool SavePurchaseXml()
        {
            return false;
        }

        /// <summary>
        /// Send de email with the information of the purchase
        /// </summary>
        /// <returns>returns true is the email is sended</returns>
        public override bool SendEmail()
        {
            try
            {
                Lanlanix.Shared.Utilities.Emails.Emails email = new Emails();
                // generateHtml fills the body template; the placeholders below are then replaced
                // in that generated body.
                this.generateHtml(ref email);

                email.To.Add(MyUser.Email);
                email.From = Settings.EmailFrom;
                //Set HTML promotion text
                email.Body = email.Body.Replace("[[PROMOTIONTEXT]]", HMLExtended);
                //Set discount display value, it hides the discount table row value when theres no discount
                email.Body = email.Body.Replace("[[DISCOUNTDISPLAY]]", (_purchaseInfo.Discount == 0 ? "display:none;mso-hide:all;" : "display:table-row"));

                //if delivery method is togo
                if (this.PurchaseInfo.Address.IdDeliveryMethod == Settings.DeliveryMethodToGo)
                {
                    email.Bcc.AddRange(Lanlanix.BLCart.Cart.Cart.ReturnBccToGo().Split(';'));
                }
                email.Bcc.AddRange(Settings.CARTPURCHASEBCC.Split(';'));

                email.Smtp = Settings.SMTP;
                email.Port = Settings.SmtpPort;
                email.Subject = FormatSubject(Settings.CARTPURCHASESUBJECT);
                email.IsHtml = Settings.CARTPURCHASEISHTML;
                email.Login = Settings.SmtpLogin;
                email.Password = Settings.SmtpPassword;
                email.IsSecure = Settings.CARTPURCHASEISSECURE;
                email.AllowPoolName = Settings.AllowPoolName;
                email.SmtpPoolName = Settings.SmtpPoolName;
                // The return value is what sendEmail reports. Any exception, for example from a
                // null MyUser or a missing address, is logged and becomes false, which can lead
                // the checkouts to roll the purchase back.
                return email.sendEmail();
            }
            catch (Exception ex)
            {
                new ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }
        }

        /// <summary>
        /// [[ORDERID]] is always replaced and [[DELIVERYMETHODNAME]] only when present. Example:
        /// "Orden [[ORDERID]]" with OrderId A-15 gives "Orden A-15"; a null value removes its
        /// placeholder.
        /// </summary>
        private string FormatSubject(string pSubject)
        {
            string subject = pSubject.Replace("[[ORDERID]]", _purchaseInfo.OrderId);
            if (subject.IndexOf("[[DELIVERYMETHODNAME]]") > -1)
            {
                subject = subject.Replace("[[DELIVERYMETHODNAME]]", _purchaseInfo.Address.DeliveryMethodName);
            }
            return subject;
        }


        /// <summary>
        /// The context function may return several rows; each one overwrites the result, so the
        /// last row wins. With no rows, a default AddOrDeleteCouponResult is returned. Errors are
        /// rethrown to the caller.
        /// </summary>
        public static BLCart.Promotion.Coupon.AddOrDeleteCouponResult ValidateAddGiftCertificateCuponToCart(Guid IDCart, string cupon, string SKU, int IDProduct, int IDAttribute, int Quantity)
        {
            BLCart.Promotion.Coupon.AddOrDeleteCouponResult result = new BLCart.Promotion.Coupon.AddOrDeleteCouponResult();
            try
            {
                using (var context = new Lanlanix.JalleBex.Model.PELNEVOCartEntities())
                {
                    var res = context.ValidateAddGiftCertificateCuponToCart(IDCart, cupon, SKU, IDProduct, IDAttribute, Quantity);
                    foreach (var item in res)
                    {
                        result = new BLCart.Promotion.Coupon.AddOrDeleteCouponResult()
                        {
                            CODE = item.CODE,
                            ProductPriceWithDiscount = item.TotalWithDiscount,
                            Discount = item.Discount,
                            MinPurchaseAmount = item.MinPurchaseAmount,
                            DisplayDiscount = item.DisplayDiscount
                        };

                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Discounts for the given products are requested from PrilevoDiscountsURLService. On
        /// success they replace the cart's temporary gift-certificate discount rows. The return
        /// value is the service's Ok flag.
        /// </summary>
        public static bool GetProductsDiscount(string IDCart, List<srv_Discount.InfoArticulo> products)
        {
            bool result = false;

            try
            {
                srv_Discount.Criterio Cri = new srv_Discount.Criterio();
                // The products are wrapped in a Criterio whose ListaArticulos array is the body of
                // the POST to PrilevoDiscountsURLService.
                Cri.ListaArticulos = products.ToArray();
                string item = ResponseObject.Serialize<List<srv_Discount.Criterio>>(Cri);
                string url = ConfigurationManager.AppSettings["PrilevoDiscountsURLService"];

                var request = new WebClient();
                request.Headers["Content-type"] = "application/json";
                request.Encoding = Encoding.UTF8;
                srv_Discount.ResponseObject response = ResponseObject.Deserialize<srv_Discount.ResponseObject>(request.UploadString(url, "POST", item));
                result = response.Ok;
                if (!response.Ok)
                {
                    Exception exc = new Exception("Error al consultar descuento |  " + System.Convert.ToString(response.Messages), null);
                    new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                }
                // With Ok set and a null or empty Value, nothing is written, so the cart keeps its
                // earlier discount rows.
                if (response.Ok)
                {
                    List<srv_Discount.InfoArticulo> discountResult = response.Value != null ?
                            ResponseObject.Deserialize< List<srv_Discount.InfoArticulo>>(System.Convert.ToString(response.Value)) :
                            null;

                    using (var context = new PELNEVOCartEntities())
                    {
                        if (discountResult != null && discountResult.Count > 0)
                        {
                            // Old rows for the cart are deleted and committed before the new rows
                            // are inserted. If the insert fails, the cart is left with no discount
                            // rows.
                            List<TempGiftCertificateProductDiscount> pg = context.TempGiftCertificateProductDiscounts.Where(a => a.IDCart == IDCart).ToList();

                            foreach (TempGiftCertificateProductDiscount item2 in pg)
                                context.TempGiftCertificateProductDiscounts.Remove(item2);

                            context.SaveChanges();

                            foreach (var item2 in discountResult)
                            {
                                // A missing discount from the service is stored as null rather
                                // than 0, because each field is converted only when it is present.
                                TempGiftCertificateProductDiscount GiftCertificate = new TempGiftCertificateProductDiscount()
                                {
                                    Articulo = item2.Articulo,
                                    DescConvenio = item2.DescConvenio != null ? (decimal?)Convert.ToDecimal(item2.DescConvenio) : null,
                                    DescCorporativo = item2.DescCorporativo != null ? (decimal?)Convert.ToDecimal(item2.DescCorporativo) : null,
                                    DescProveedor = item2.DescProveedor != null ? (decimal?)Convert.ToDecimal(item2.DescProveedor) : null,
                                    IDCart = IDCart,
                                    CreateDate = DateTime.Now,
                                    CreateProgId = "SERVICE",
                                    CreateUserId = "SERVICE"
                                };

                                context.TempGiftCertificateProductDiscounts.Add(GiftCertificate);

                            }

                            context.SaveChanges();
                        }
                    }
                }
                // The return value is the service's Ok flag. Any exception is logged together with
                // the product list and then rethrown.
                return result;
            }
            catch (Exception ex)
            {
                new ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                Exception exc = new Exception("Error al Obtener descuento:  " + ResponseObject.Serialize<List<srv_Discount.InfoArticulo>>(products), null);
                new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));

                throw ex;
            }
        }

        /// <summary>
        /// Only corporate and supplier discounts come from the database; DescConvenio is always 0
        /// and Articulo is the SKU passed in. With no rows, an empty InfoArticulo is returned. A
        /// null discount value throws and is rethrown.
        /// </summary>
        public static srv_Discount.InfoArticulo GETProductDiscountFromDB(string coupon, int IDProduct, string SKU, Guid? IDCart)
        {
            srv_Discount.InfoArticulo result = new srv_Discount.InfoArticulo();
            try
            {
                using (var context = new Lanlanix.JalleBex.Model.PELNEVOCartEntities())
                {
                    var res = context.GETProductDiscountFromDB(coupon, IDProduct, IDCart);
                    foreach (var item in res)
                    {
                        result = new srv_Discount.InfoArticulo()
                        {
                            Articulo = SKU,
                            DescConvenio = 0,
                            DescCorporativo = (float)item.CorporationDiscount.Value,
                            DescProveedor = (float)item.SupplierDiscount.Value
                        };
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The return value is the service's response JSON on success, CODETIMEOUT0001 when an
        /// exception message mentions a timeout, and null in every other case. Earlier stored
        /// responses for the cart are cleared first, so a failed call leaves nothing stored.
        /// </summary>
        public static string ApplyCouponsFromDokka(string IDCart)
        {
            string resultString = null;

            try
            {
                Guid cartId = new Guid(IDCart);
                CleanExternalDiscountResponse(cartId);

                string url = ConfigurationManager.AppSettings["DokkaDiscountURL"];

                // An empty payload means nothing is sent. The failure is logged and the method
                // returns null.
                string item = Purchase.GetDiscountXMLPurchase(IDCart);

                if (item != null && item != "")
                {
                    var request = new WebClient();
                    request.Headers["Content-type"] = "application/json";
                    request.Encoding = Encoding.UTF8;

                    Lanlanix.JalleBex.srv_Purchase.ResponseObject response = ResponseObject.Deserialize<Lanlanix.JalleBex.srv_Purchase.ResponseObject>(request.UploadString(url, "POST", item));

                    if (!response.Ok)
                    {
                        Exception exc = new Exception("Error al enviar consulta descuentos dokka |  " + System.Convert.ToString(response.Messages), null);
                        new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                        //Clear saved values.
                        CleanExternalDiscountResponse(cartId);
                        //Return null, so that the process cant find any coupona or result , and cant let the user continue.
                        Lanlanix.BLCart.Cart.Cart.AddOrDeleteCuponToCartWithCertificate(Guid.Parse(IDCart), "", 3, 0);
                    }
                    else
                    {
                        // The response is stored as raw JSON and also as XML made from its
                        // ExternalDiscount form, together with the request that produced it.
                        resultString = response.Value != null ? response.Value.ToString() : null;
                        //Prepare result for entity saving
                        ExternalDiscount external = ResponseObject.Deserialize<ExternalDiscount>(resultString);
                        string resultStringXML = XMLManager.GetObjectXMl< ExternalDiscount >(external);
                        SaveExternalDiscountResponse(cartId, item ,resultString, resultStringXML);

                    }
                }
                else
                {
                    Exception exc = new Exception("Error al enviar consulta descuentos dokka", null);
                    new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                }
            }
            catch (Exception ex)
            {
                new ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                // The catch sets resultString again, so an error raised after a successful
                // response, such as a failed deserialization, still returns null or the timeout
                // code rather than the response.
                if (ex.Message.Contains("timed out") || ex.Message.Contains("timeout"))
                {
                    resultString = "CODETIMEOUT0001";
                }
                else
                {
                    resultString = null;
                }

            }


            return resultString;
        }

        public static bool SaveExternalDiscountResponse(Guid IDCart, string request ,string response, string xml)
        {
            bool result = false;
            try
            {
                ExternalDiscountResponse externalDiscount = new ExternalDiscountResponse();
                using (var context = new Lanlanix.JalleBex.Model.PELNEVOCartEntities())
                {
                    // When a row already exists for the cart, it is cleared and nothing is
                    // inserted, so the call returns false. A later call then finds no row and can
                    // store the response.
                    if (context.ExternalDiscountResponses.Any(a => a.IDCart == IDCart))
                    {
                        CleanExternalDiscountResponse(IDCart);
                    }
                    else
                    {
                        externalDiscount.IDCart = IDCart;
                        externalDiscount.Request = request;
                        externalDiscount.Response = response;
                        externalDiscount.ResponseXML = xml;
                        externalDiscount.CreateDate = DateTime.Now;
                        externalDiscount.CreateProgId = "EXTDISC";
                        externalDiscount.CreateUserId = "EXTDISC";
                        context.ExternalDiscountResponses.Add(externalDiscount);
                        // True only when SaveChanges wrote at least one row. Errors are logged
                        // with the request, the response and the cart id, and false is returned.
                        result = context.SaveChanges() > 0; 
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                new ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                Exception exc = new Exception("Error al Obtener campañas dokka | REQUEST:  " + request +" | RESPONSE:  " + response +" | IDCart:  " + IDCart.ToString(), null);
                new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }
        }

        /// <summary>
        /// True unless CleanExternalDiscount throws; the exception is then logged with the cart id
        /// and false is returned.
        /// </summary>
        public static bool CleanExternalDiscountResponse(Guid IDCart)
        {
            bool result = true;
            try
            {
                using (var context = new Lanlanix.JalleBex.Model.PELNEVOCartEntities())
                {
                    context.CleanExternalDiscount(IDCart);
                }
                return result;
            }
            catch (Exception ex)
            {
                new ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                Exception exc = new Exception("Error al Obtener campañas dokka | IDCart:  " + IDCart.ToString(), null);
                new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }
        }

        public static bool ProcessExternalDiscount(string IDCart)
        {
            bool result = false;
            try
            {
                // A malformed cart id throws here and ends up as false, as does any error from the
                // ProcessExternalDiscount call.
                Guid cartId = new Guid(IDCart);
                
                using (var context = new Lanlanix.JalleBex.Model.PELNEVOCartEntities())
                {
                    context.ProcessExternalDiscount(cartId);
                    result = true;
                }
                return result;
            }
            catch (Exception ex)
            {
                new ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                Exception exc = new Exception("Error al Obtener campañas dokka | IDCart:  " + IDCart.ToString(), null);
                new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }
        }

        public static bool SavePurchaseRating(BLCart.Cart.SurveyPurchaseRating request)
        {
            int result = 0;
            try
            {
                using (var context = new Lanlanix.JalleBex.Model.PELNEVOCartEntities())
                {
                    PurchaseRating pr = new PurchaseRating();
                    pr.InvoiceNumber =  request.InvoiceNumber;
	                // Each field of the survey is copied over, and the row is stamped with WS as
	                // both program and user. Errors are rethrown rather than logged.
	                pr.PurchaseRating1 = request.PurchaseRating;
                    pr.ShippingRating = request.ShippingRating;
	                pr.UserIdentification = request.UserIdentification;
	                pr.Source = request.Source;
	                pr.Comment = request.Comment;
	                pr.CommentNewProducts = request.CommentNewProducts;
                    pr.CreateDate = DateTime.Now;
                    pr.CreateProgId = "WS";
                    pr.CreateUserId = "WS";
                    context.PurchaseRatings.Add(pr);
                    result = context.SaveChanges();
                }
                // True when SaveChanges wrote at least one row.
                return result > 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Two requests run in order: a login with the Settings credentials returns a token, then a
        /// create-client request is sent with that token as its Authorization header. Only a create
        /// response whose code is Success returns true.
        /// </summary>
        public static bool SaveClientFidelity(string identityCard, string name, string surname, string mailContactData, string mobileContactData)
        {

            bool result = false;
            string resultValFidelity = "";
            try
            {


                string jsonLogin = "";

                FidelityLoginRequest fidelog = new FidelityLoginRequest();
                fidelog.username = Lanlanix.BLCart.Setting.Settings.FidelityUser;
                fidelog.password = Lanlanix.BLCart.Setting.Settings.FidelityPassword;

                string loginFidelity = ConfigurationManager.AppSettings["FidelityLoginService"];
                string loginFidelityRequest = ResponseObject.Serialize<FidelityLoginRequest>(fidelog);

                ServicePointManager.Expect100Continue = true;
                // ServicePointManager settings apply to the whole process, so forcing TLS 1.2 here
                // also affects every later connection the application opens.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                //Forzando un acceso seguro nativamente desde codigo

                var loginFidelityPetition = (HttpWebRequest)WebRequest.Create(loginFidelity);
                loginFidelityPetition.Method = "POST";
                loginFidelityPetition.ContentType = "application/json; charset=utf-8";


                using (var requestStream = loginFidelityPetition.GetRequestStream())
                {
                    using (var streamWriter = new StreamWriter(requestStream))
                    {
                        streamWriter.Write(loginFidelityRequest);
                    }
                }
                using (var response = loginFidelityPetition.GetResponse())
                {
                    using (var fidelityReader = new StreamReader(response.GetResponseStream()))
                    {
                        jsonLogin = fidelityReader.ReadToEnd();
                    }
                }
                // Only the token is used from the login response; its status, code and message are
                // not checked. A failed login that returns an HTTP error status throws a
                // WebException and ends in the catch below.
                var fidLoginToken = Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(jsonLogin, new
                {
                    token = "",
                    status = "",
                    code = "",
                    message = ""
                });


                string dataFidelityObject = ResponseObject.Serialize<FidelityCreateRequest>(new FidelityCreateRequest{
                    name = name,
                     surname = surname,
                      identityCard = identityCard,
                       mailContactData = mailContactData,
                        mobileContactData = mobileContactData
                });

                string recordFidelity = ConfigurationManager.AppSettings["FidelityCreateUserService"];

                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                //Forzando un acceso seguro nativamente desde codigo

                var request = (HttpWebRequest)WebRequest.Create(recordFidelity);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                request.Headers["Authorization"] = fidLoginToken.token;

                using (var requestStream = request.GetRequestStream())
                {
                    using (var streamWriter = new StreamWriter(requestStream))
                    {
                        streamWriter.Write(dataFidelityObject);
                    }
                }
                using (var response = request.GetResponse())
                {
                    using (var streamReader = new StreamReader(response.GetResponseStream()))
                    {
                        resultValFidelity = streamReader.ReadToEnd();
                    }
                }

                var createClientResponse = Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(resultValFidelity, new
                {
                    transactionId = "",
                    code = "",
                    message = ""

                });

                // Any other code is logged together with the full request and response, and false
                // is returned.
                if (createClientResponse.code == "Success")
                {
                    result = true;
                }
                else
                {
                    result = false;
                    Exception exc = new Exception("Error al guardar cliente FIDELITY-Request:  " + dataFidelityObject + " |  Response: " + resultValFidelity, null);
                    new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));

                }
                return result;
            }
            catch (Exception ex)
            {
                // Transport and parsing errors are logged together with the client fields that
                // were sent, and false is returned.
                new ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                Exception exc = new Exception("Error al guardar cliente FIDELITY-Request:  identityCard: "+ identityCard +", name: "+ name+", mailContactData: "+ mailContactData +", mobileContactData: "+ mobileContactData, null);
                new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }
        }

        public static string GenerateSaveClientCoupon(string argument)
        {
            string result = "";
            try
            {
                using (var context = new Lanlanix.JalleBex.Model.PELNEVOCartEntities())
                {
                    // The first value returned by the context function is the coupon. When the
                    // function returns nothing, indexing throws, and the catch returns an empty
                    // string after logging under source 1.
                    var item = context.GenerateSaveClientCoupon(argument).ToList();
                    result = item[0];
                }
                return result;
            }
            catch (Exception ex)
            {
                new ErrorHandler().ErrorLog(ex, 1);
                Exception exc = new Exception("Error al GenerateSaveClientCoupon: " + argument);
                new ErrorHandler().ErrorLog(exc, 1);
                return "";
            }
        }

        /// <summary>
        /// This is the same send as SendToPrilevo, but for a given purchase ID and without
        /// touching Issues. It returns the service's Ok flag.
        /// </summary>
        public static bool SendToPrilevoWCF(long pidPurchase)
        {

            try
            {
                string url = ConfigurationManager.AppSettings["PrilevoPurchaseURLService"];
                // The purchase id is passed in, so any stored purchase can be posted without a
                // cart instance. Errors are logged and become false.
                string purchase = JalleBex.CartProcess.Purchase.GetPurchaseByIDPurchaseJson(pidPurchase);
                var request = new WebClient();
                request.Headers["Content-type"] = "application/json";
                request.Encoding = Encoding.UTF8;

                Lanlanix.JalleBex.srv_Purchase.ResponseObject response = Lanlanix.Shared.Request.ResponseObject.Deserialize<Lanlanix.JalleBex.srv_Purchase.ResponseObject>(request.UploadString(url, "POST", purchase));

                if (!response.Ok)
                {
                    Exception exc = new Exception("Error al enviar la trama |  " + System.Convert.ToString(response.Messages), null);
                    new ErrorHandler().ErrorLog(exc, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                }
                return response.Ok;
            }
            catch (Exception ex)
            {
                new ErrorHandler().ErrorLog(ex, Int16.Parse(ConfigurationManager.AppSettings["IDSourceApp"]));
                return false;
            }

        }
        /// <summary>
        /// Send client request to save in the Ucontact system
        /// </summary>
        /// <param name="typeId">Client id type to prepare body</param>
        /// <param name="identification">Client Id information to prepare body</param>
        /// <param name="fullName">Client full information to prepare body</param>
        /// <param name="phone">Client phone information to prepare body</param>
        /// <param name="email">Client email information to prepare body</param>
        /// <param name="idclient">Client id, used for log issue</param>
        /// <param name="createUser">Client user create information, used for log issue</param>
        /// <returns></returns>
        public static bool SaveClientUcontact(string typeId, string identification, string fullName, string phone, string email, long idclient, string createUser)
        {
            string result = "";
            string request = "";
            UcontactRegistrationRequest creq = new UcontactRegistrationRequest();
            try
            {

                string url = Lanlanix.BLCart.Setting.Settings.UcontactCreateUserURL;

                creq.USER = Lanlanix.BLCart.Setting.Settings.UcontactCreateUserUser;
                creq.PASSWORD = Lanlanix.BLCart.Setting.Settings.UcontactCreateUserPass;
                creq.PROYECTO = Lanlanix.BLCart.Setting.Settings.UcontactCreateUserProyect;
                creq.TIPO_IDENTIFICACION = typeId;
                creq.NUMERO_IDENTIFICACION = identification;
                creq.NOMBRE_COMPLETO = fullName;
                creq.TELEFONO = phone;
                creq.CORREO = email;
                // Every registration is sent with AC.
                creq.MAYOR_EDAD = "AC"; //"AC" si en mayor de edad o "NA" para indicar que es menor
                request = Newtonsoft.Json.JsonConvert.SerializeObject(creq);

                // The request is recorded before it is sent, so it is on file even if the HTTP
                // call fails.
                JalleBex.Client.Ucontact.SaveRequestUcontact(idclient, request, createUser);

                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                //Forzando un acceso seguro nativamente desde codigo

                var UserPetition = (HttpWebRequest)WebRequest.Create(url);
                UserPetition.Method = "POST";
                UserPetition.ContentType = "application/json; charset=utf-8";


                using (var requestStream = UserPetition.GetRequestStream())
                {
                    using (var streamWriter = new StreamWriter(requestStream))
                    {
                        streamWriter.Write(request);
                    }
                }
                using (var response = UserPetition.GetResponse())
                {
                    using (var streamReader = new StreamReader(response.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }

                UcontactRegistrationResponse cresp = Newtonsoft.Json.JsonConvert.DeserializeObject<UcontactRegistrationResponse>(result);

                // The raw response is recorded before its status is checked. Only status OK
                // returns true, and a response that cannot be parsed ends in the general catch.
                JalleBex.Client.Ucontact.SaveResponseUcontact(idclient, result, createUser);
                
                if (cresp.status == "OK")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (WebException webex)
            {
                // When the server answered with an HTTP error, the error message and the response
                // body are both recorded. Without a response, for example on a connection failure,
                // only the message is recorded.
                HttpWebResponse httpResponse = (HttpWebResponse)webex.Response;
                JalleBex.Client.Ucontact.SaveErrorUcontact(idclient, webex.Message, createUser);
                if (httpResponse != null)
                {
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        string errorResult = streamReader.ReadToEnd();
                        JalleBex.Client.Ucontact.SaveResponseUcontact(idclient, errorResult, createUser);
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any other failure records its message and returns false.
                JalleBex.Client.Ucontact.SaveErrorUcontact(idclient, ex.Message, createUser);
                return false;
            }
        }
    }
}
