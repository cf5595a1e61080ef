/*
 * Holds one loan as shown to the user, with capital balance and pending interest kept apart. The
 * type description is capitalized only when read.
 */
using Brinebex.CoopApp.Helpers;
using System;

namespace Brinebex.CoopApp.Model
{
    public class Crédito
    {
        private string _TipoDescripcion;

        public int Id { get; set; }
        public int Tipo { get; set; }

        public string TipoDescripcion
        {
            get
            {
                // Capitalizes on each read, so the backing field keeps the setter's raw value.
                return _TipoDescripcion.Capitalize();
            }

            set
            {
                _TipoDescripcion = value;
            }
        }

        public int CodigoCuenta { get; set; }
        public DateTime Otorgamiento { get; set; }
        public decimal Descuento { get; set; }
        public decimal BalanceCapital { get; set; }
        public decimal InterésPendiente { get; set; }

        public decimal AplicadoAnterior { get; set; }
        public decimal AplicadoActual { get; set; }
    }
}
