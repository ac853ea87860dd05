using Lanlanix.JalleBex.Model;
using Lanlanix.JalleBex.ProcessingPurchase;
using Lanlanix.Shared.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Lanlanix.JalleBex.CartProcess
{
    #region CLASSES
    [DataContract]
    public class FidelityCreateRequest
    {
        [DataMember]
        public string identityCard { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string surname { get; set; }
        [DataMember]
        public string mailContactData { get; set; }
        [DataMember]
        public string mobileContactData { get; set; }
    }

    [DataContract]
    public class FidelityLoginRequest
    {
        [DataMember]
        public string username { get; set; }
        [DataMember]
        public string password { get; set; }
    }

    public class UcontactRegistrationRequest
    {
        public string USER { get; set; }
        public string PASSWORD { get; set; }
        public string PROYECTO { get; set; }
        public string TIPO_IDENTIFICACION { get; set; }
        public string NUMERO_IDENTIFICACION { get; set; }
        public string NOMBRE_COMPLETO { get; set; }
        public string TELEFONO { get; set; }
        public string CORREO { get; set; }
        public string MAYOR_EDAD { get; set; }
    }

    public class UcontactRegistrationResponse
    {
        public string status { get; set; }
        public string resultado { get; set; }
    }

    public class ExternalDiscount
    {
        public string ConvenioCodigo { get; set; }
        public decimal TotalPrecio { get; set; }
        public decimal TotalExonerado { get; set; }
        public decimal TotalDescuento { get; set; }
        public decimal TotalGravado { get; set; }
        public List<Detalles> Detalles { get; set; }
        public List<Pagos> Pagos { get; set; }
        public List<ImpulsoComercial> ImpulsoComercialValidado { get; set; }
        public List<ImpulsoComercial> ImpulsoComercialRechazado { get; set; }
    }

    public class Documento
    {
        public string Origen { get; set; }
        public string Numero { get; set; }
    }

    public class Cliente
    {
        public string Nombre { get; set; }
        public string PrimerApellido { get; set; }
        public string SegundoApellido { get; set; }
        public string Nacionalidad { get; set; }
        public string Pais { get; set; }
        public string Provincia { get; set; }
        public string Canton { get; set; }
        public string Distrito { get; set; }
        public string Barrio { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string IdentificacionNumero { get; set; }
        public string IdentificacionTipo { get; set; }
        public string Email { get; set; }
    }

    public class Detalles
    {
        public string Articulo { get; set; }
        public decimal Impuesto { get; set; }
        public decimal Descuento { get; set; }
        public decimal DescuentoProveedor { get; set; }
        public decimal DescuentoCorporativo { get; set; }
        public decimal ImpulsoComercialDescuentoPorcentaje { get; set; }
        public decimal ImpulsoComercialMecanicaId { get; set; }
        public string ImpulsoComercialCodigo { get; set; }

    }

    public class Pagos
    {
        public string NumeroDoc { get; set; }
        public decimal PagaCon { get; set; }
        public decimal Monto { get; set; }
        public string Observacion { get; set; }
        public string Codigo { get; set; }
    }

    public class InformacionEntrega
    {
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public string GPSString { get; set; }
        public string Pais { get; set; }
        public string Provincia { get; set; }
        public string Canton { get; set; }
        public string Distrito { get; set; }
        public string Direccion { get; set; }
        public string PersonaRecibe { get; set; }
        public string PersonaTelefono { get; set; }
    }

    public class ImpulsoComercial
    {
        public int Linea { get; set; }
        public string Codigo { get; set; }
        public int Aplicado { get; set; }
        public Estado Estado { get; set; }
    }

    public class Estado
    {
        public string Mensaje { get; set; }
    }
    public class CouponsResponse
    {
        public string Code { get; set; }
        public int ListType { get; set; }
        public string Message { get; set; }
    }
    #endregion

    [XmlRoot(ElementName = "Purchase", IsNullable = false)]
    public class Purchase
    {
        private string _apellido1;
        private string _apellido2;
        private int _canton;
        private string _correo;
        private string _direccion;
        private int _distrito;
        private string _entrega;
        private bool _esFacturaElectronica;
        private string _identificacion;
        private string _mensajero;
        private bool _multiple;
        private string _nombre;
        private int _provincia;
        private string _retira;
        private string _sucursalOrigen;
        private string _sucursalVenta;
        private string _telefono;
        private string _tipoDocumento;
        private string _userId;
        private List<WayToPay> _waysToPay;
        private List<Detail> _details;
        public string Apellido1
        {
            get { return _apellido1; }
            set { _apellido1 = value; }
        }
        public string Apellido2
        {
            get { return _apellido2; }
            set { _apellido2 = value; }
        }
        public int Canton
        {
            get { return _canton; }
            set { _canton = value; }
        }
        public string Correo
        {
            get { return _correo; }
            set { _correo = value; }
        }
        public string Direccion
        {
            get { return _direccion; }
            set { _direccion = value; }
        }
        public int Distrito
        {
            get { return _distrito; }
            set { _distrito = value; }
        }
        public string Entrega
        {
            get { return _entrega; }
            set { _entrega = value; }
        }
        public bool EsFacturaElectronica
        {
            get { return _esFacturaElectronica; }
            set { _esFacturaElectronica = value; }
        }
        public string Identificacion
        {
            get { return _identificacion; }
            set { _identificacion = value; }
        }
        public string Mensajero
        {
            get { return _mensajero; }
            set { _mensajero = value; }
        }
        public bool Multiple
        {
            get { return _multiple; }
            set { _multiple = value; }
        }
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }
        public int Provincia
        {
            get { return _provincia; }
            set { _provincia = value; }
        }
        public string Retira
        {
            get { return _retira; }
            set { _retira = value; }
        }
        public string SucursalOrigen
        {
            get { return _sucursalOrigen; }
            set { _sucursalOrigen = value; }
        }
        public string SucursalVenta
        {
            get { return _sucursalVenta; }
            set { _sucursalVenta = value; }
        }
        public string Telefono
        {
            get { return _telefono; }
            set { _telefono = value; }
        }
        public string TipoDocumento
        {
            get { return _tipoDocumento; }
            set { _tipoDocumento = value; }
        }
        public string UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        public List<WayToPay> WaysToPay
        {
            get { return _waysToPay; }
            set { _waysToPay = value; }
        }
        public List<Detail> Details
        {
            get { return _details; }
            set { _details = value; }
        }

        #region  METODOS
        /// <summary>
        /// Obtiene un objeto Purchase por medio del IDPurchase.
        /// </summary>
        /// <returns>Objeto Purchase.</returns>
        public static Purchase GetPurchaseByIDPurchase(long IDPurchase)
        {
            Purchase _newPurchase = new Purchase();
            try
            {
                using (PELNEVOCartEntities db = new PELNEVOCartEntities())
                {
                    var listPurchase = db.GetXMLPurchase(IDPurchase);
                    foreach (var item in listPurchase)
                    {
                        _newPurchase = XMLManager.LoadCartByXML<Purchase>(item);
                    }
                }
                return _newPurchase;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Cambia el InventoryDetailID de la base de datos InventoryCart a los artículo en la tabla Box(Dokka)
        /// </summary>
        /// <returns>True or False</returns>
        public static bool ChangeInventoryDetailID(long IDPurchase, string IDCart)
        {

            int rows = 0;
            try
            {

                using (PELNEVOCartEntities db = new PELNEVOCartEntities())
                {
                    rows = db.UpdateInventoryID(IDPurchase.ToString(), IDCart);
                }
                return rows > 0;
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Obtiene un objeto con la información de los descuento aplicados para enviar a Dokka.
        /// </summary>
        public static string GetDiscountXMLPurchase(string IDCart)
        {
            string result = null;
            try
            {
                Guid cartId = new Guid(IDCart);
                using (PELNEVOCartEntities db = new PELNEVOCartEntities())
                {
                    var listPurchase = db.GetDiscountXMLPurchase(cartId);
                    foreach (var item in listPurchase)
                    {
                        result = item;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("Error al obtener objecto descuento servicio dokka |  IDCart: " + IDCart);
                new global::BLEcommerce.Config.Error.ErrorHandler().ErrorLog(exception);
                new global::BLEcommerce.Config.Error.ErrorHandler().ErrorLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Obtiene la orden Json para la factura electrónica dokka.
        /// </summary>
        public static string GetPurchaseByIDPurchaseJson(long IDPurchase)
        {
            string _newPurchase = null;
            try
            {
                using (PELNEVOCartEntities db = new PELNEVOCartEntities())
                {
                    var listPurchase = db.GetXMLPurchase(IDPurchase);
                    foreach (var item in listPurchase)
                    {
                        _newPurchase = item;

                    }
                }
                return _newPurchase;
            }
            catch (Exception ex)
            {
                Exception exception = new Exception("Error al obtener objecto trama dokka |  IDCart: " + IDPurchase);
                new global::BLEcommerce.Config.Error.ErrorHandler().ErrorLog(exception);
                new global::BLEcommerce.Config.Error.ErrorHandler().ErrorLog(ex);
                return null;
            }
        }

        #endregion

    }

}

namespace Lanlanix.JalleBex.srv_Discount
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="srv_Discount.IDescuentos")]
    public interface IDescuentos
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceBase/NewMessage", ReplyAction="http://tempuri.org/IServiceBase/NewMessageResponse")]
        Message NewMessage();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceBase/NewMessage", ReplyAction="http://tempuri.org/IServiceBase/NewMessageResponse")]
        System.Threading.Tasks.Task<Message> NewMessageAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDescuentos/ConsultarDescuentos", ReplyAction="http://tempuri.org/IDescuentos/ConsultarDescuentosResponse")]
        ResponseObject ConsultarDescuentos(Criterio cri);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDescuentos/ConsultarDescuentos", ReplyAction="http://tempuri.org/IDescuentos/ConsultarDescuentosResponse")]
        System.Threading.Tasks.Task<ResponseObject> ConsultarDescuentosAsync(Criterio cri);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDescuentos/TestDescuentos", ReplyAction="http://tempuri.org/IDescuentos/TestDescuentosResponse")]
        InfoArticulo[] TestDescuentos(string json);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDescuentos/TestDescuentos", ReplyAction="http://tempuri.org/IDescuentos/TestDescuentosResponse")]
        System.Threading.Tasks.Task<InfoArticulo[]> TestDescuentosAsync(string json);
    }
}

namespace Lanlanix.JalleBex.srv_LifeMiles
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="srv_LifeMiles.PostMilesProxyPortType")]
    public interface PostMilesProxyPortType
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/postMilesXml", ReplyAction="http://tempuri.org/IService/postMilesXmlResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Xml.XmlNode postMilesXml(System.Xml.XmlNode pMilesPostingRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/postMilesXml", ReplyAction="http://tempuri.org/IService/postMilesXmlResponse")]
        System.Threading.Tasks.Task<System.Xml.XmlNode> postMilesXmlAsync(System.Xml.XmlNode pMilesPostingRequest);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/postMilesStr", ReplyAction="http://tempuri.org/IService/postMilesStrResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        postMilesStrResponse postMilesStr(postMilesStrRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService/postMilesStr", ReplyAction="http://tempuri.org/IService/postMilesStrResponse")]
        System.Threading.Tasks.Task<postMilesStrResponse> postMilesStrAsync(postMilesStrRequest request);
    }
}

namespace Lanlanix.JalleBex.srv_Purchase
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="srv_Purchase.IOrden")]
    public interface IOrden
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceBase/NewMessage", ReplyAction="http://tempuri.org/IServiceBase/NewMessageResponse")]
        Message NewMessage();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceBase/NewMessage", ReplyAction="http://tempuri.org/IServiceBase/NewMessageResponse")]
        System.Threading.Tasks.Task<Message> NewMessageAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrden/NewFactura", ReplyAction="http://tempuri.org/IOrden/NewFacturaResponse")]
        Factura NewFactura();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrden/NewFactura", ReplyAction="http://tempuri.org/IOrden/NewFacturaResponse")]
        System.Threading.Tasks.Task<Factura> NewFacturaAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrden/Facturar", ReplyAction="http://tempuri.org/IOrden/FacturarResponse")]
        ResponseObject Facturar(Factura obj);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrden/Facturar", ReplyAction="http://tempuri.org/IOrden/FacturarResponse")]
        System.Threading.Tasks.Task<ResponseObject> FacturarAsync(Factura obj);
    }
}
