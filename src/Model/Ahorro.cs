/*
 * Holds one savings account as shown to the user. The type description is stored as given and
 * capitalized only when read.
 */
using Brinebex.CoopApp.Helpers;

namespace Brinebex.CoopApp.Model
{
    public class Ahorro
    {
        private string _TipoDescripcion;

        public int Tipo { get; set; }

        public string TipoDescripcion
        {
            get
            {
                // Capitalize runs on every read, so the backing field keeps the raw text the
                // setter received.
                return _TipoDescripcion.Capitalize();
            }

            set
            {
                _TipoDescripcion = value;
            }
        }

        public int CodigoCuenta { get; set; }
        public System.DateTime Apertura { get; set; }
        public decimal Descuento { get; set; }
        public decimal Balance { get; set; }

        public decimal AplicadoAnterior { get; set; }
        public decimal AplicadoActual { get; set; }
    }
}
