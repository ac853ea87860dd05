/*
 * Holds one row with a Cantidad for a Sku at a CodigoFarmacia and Farmacia, linked to an IDCart,
 * plus creation audit fields. It has only auto-properties and no logic, so it enforces no rule on
 * its values.
 */
using System;


namespace Lanlanix.JalleBex.Model
{
    public class TempInventory
    {
        /// <summary>
        /// A 64-bit key, unlike the int IDIsoprinosineLanding key.
        /// </summary>
        public long IDTempInventory
        {
            get;
            set;
        }

        public int Cantidad
        {
            get;
            set;
        }

        public string CodigoFarmacia
        {
            get;
            set;
        }

        public string Sku
        {
            get;
            set;
        }

        public string Farmacia
        {
            get;
            set;
        }

        public DateTime CreateDate
        {
            get;
            set;
        }

        public string CreateUserId
        {
            get;
            set;
        }

        public string CreateProgId
        {
            get;
            set;
        }

        public string IDCart
        {
            get;
            set;
        }
        
    }
}
