/*
 * Plain data record of a savings-account request: id, member code, savings type, amount, date,
 * byte state and user, plus the type's display text.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	using System;

	public class SolicitudAhorro
	{
        public Int64 SolicitudAhorroId { get; set; }
        public int CódigoSocio { get; set; }
        public int TipoAhorroId { get; set; }
        public decimal Monto { get; set; }
        public DateTime Fecha { get; set; }
        public Byte Estado { get; set; }
        public string Usuario { get; set; }

        public string TipoAhorroDescripción { get; set; }
	}
}
