/*
 * Loan request record: member code, type, amount, term in months as a byte, rate, installment,
 * date and a byte state, with a read-only text for the state.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

using System;

namespace Brinebex.CoopApp.Model
{
	public class SolicitudPréstamo
	{
        public int CódigoSocio { get; set; }
        public int Tipo { get; set; }
        public decimal Monto { get; set; }
        public byte Plazo { get; set; }
        public decimal Tasa { get; set; }
        public decimal Cuota { get; set; }
        public DateTime Fecha { get; set; }
        public Byte Estado { get; set; }

        /// <summary>
        /// Muestra la desripción según el estado.
        /// </summary>
        public string EstadoDescripción
        {
            get
            {
                // States 1, 2 and 3 map to requested, approved and rejected. Any other value,
                // including the default 0, yields an empty string.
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
