/*
 * Request to change a savings account's amount, with member and account codes, date and a byte
 * state, plus a read-only text for the state.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;
using System;

namespace Brinebex.CoopApp.Model
{
    public class VariaciónAhorro
    {
        public long SolicitudVariaciónAhorroId { get; set; }
        public int CódigoSocio { get; set; }
        public int CódigoCuenta { get; set; }
        public decimal Monto { get; set; }
        public DateTime Fecha { get; set; }
        public byte Estado { get; set; }

        public string EstadoDescripción
        {
            get
            {
                // Uses the same state mapping as SolicitudPréstamo: 1, 2 and 3 give requested,
                // approved and rejected, and any other value gives an empty string.
                switch (Estado)
                {
                    case 1:
                        return "En solicitud";
                    case 2:
                        return "Solicitud aprobada";
                    case 3:
                        return "Solicitud rechazada";
                }
                return string.Empty;
            }
        }
    }
}
