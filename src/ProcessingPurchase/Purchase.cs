/*
 * Defines two XML-serializable carriers of purchase data: Detail holds one numbered line's
 * article, quantity, price and tax values, and WayToPay holds one payment entry's amount,
 * references and payment form. Both consist only of field-backed properties with no checks or
 * computation, so every value is kept exactly as set. With XmlSerializer, each public property
 * becomes a child element named after the property.
 */
using System.Xml.Serialization;

namespace Lanlanix.JalleBex.ProcessingPurchase
{
    /// <summary>
    /// When a Detail is the root of an XmlSerializer document, its element is named Detail.
    /// </summary>
    [XmlRoot(ElementName = "Detail", IsNullable = false)]
    public class Detail
    {
        /// <summary>
        /// NumLinea defaults to 0, and nothing here keeps line numbers unique or in order.
        /// </summary>
        private int _numLinea;

        public int NumLinea
        {
            get { return _numLinea; }
            set { _numLinea = value; }
        }
        private string _sucDespacho;

        public string SucDespacho
        {
            get { return _sucDespacho; }
            set { _sucDespacho = value; }
        }
        private string _articulo;

        public string Articulo
        {
            get { return _articulo; }
            set { _articulo = value; }
        }
        private int _cantidad;

        public int Cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; }
        }
        /// <summary>
        /// DescCorp, PorcentajeImpuesto and Precio are doubles, not decimals as in Product, so
        /// these amounts are subject to binary rounding.
        /// </summary>
        private double _descCorp;

        public double DescCorp
        {
            get { return _descCorp; }
            set { _descCorp = value; }
        }
        private double _porcentajeImpuesto;

        public double PorcentajeImpuesto
        {
            get { return _porcentajeImpuesto; }
            set { _porcentajeImpuesto = value; }
        }
        /// <summary>
        /// Exento is kept as text rather than as a bool, and whatever string is set is stored
        /// unchecked.
        /// </summary>
        private string _exento;

        public string Exento
        {
            get { return _exento; }
            set { _exento = value; }
        }
        private double _precio;

        public double Precio
        {
            get { return _precio; }
            set { _precio = value; }
        }
    }

    /// <summary>
    /// The root element name is Purchase, not WayToPay, so XML read or written with this class as
    /// its root uses a Purchase element.
    /// </summary>
    [XmlRoot(ElementName = "Purchase", IsNullable = false)]
    public class WayToPay
    {
        /// <summary>
        /// Vencimiento is stored as plain text, with no date parsing or format applied.
        /// </summary>
        private string _vencimiento;

        public string Vencimiento
        {
            get { return _vencimiento; }
            set { _vencimiento = value; }
        }
        /// <summary>
        /// Monto and PagaCon are independent doubles; nothing here compares them or derives one
        /// from the other.
        /// </summary>
        private double _monto;

        public double Monto
        {
            get { return _monto; }
            set { _monto = value; }
        }
        private string _Referencia;

        public string Referencia
        {
            get { return _Referencia; }
            set { _Referencia = value; }
        }
        private string _autorizacion;

        public string Autorizacion
        {
            get { return _autorizacion; }
            set { _autorizacion = value; }
        }
        private string _numeroDocumento;

        public string NumeroDocumento
        {
            get { return _numeroDocumento; }
            set { _numeroDocumento = value; }
        }
        private string _formaPago;

        public string FormaPago
        {
            get { return _formaPago; }
            set { _formaPago = value; }
        }
        private string _observacionFormaPago;

        public string ObservacionFormaPago
        {
            get { return _observacionFormaPago; }
            set { _observacionFormaPago = value; }
        }
        private double _pagaCon;

        public double PagaCon
        {
            get { return _pagaCon; }
            set { _pagaCon = value; }
        }
    }    
}
