/*
 * Plain data record of a seasonal loan type: amount range and step, annual rate and maximum term.
 * SolicitudPréstamoDetalle treats a TipoCuentaId above zero as a real seasonal loan.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;
using System;

namespace Brinebex.CoopApp.Model
{
	using System;

	public class TipoPrestamoTemporada
	{
		public Int64 TipoPrestamoTemporadaId { get; set; }
        public int TipoCuentaId { get; set; }
        public string TipoCuenta { get; set; }
        public decimal MontoDesde { get; set; }
        public decimal MontoHasta { get; set; }
        public decimal MontoIncremento { get; set; }
        public decimal TasaInterésAnual { get; set; }
        public int PlazoMáximoMeses { get; set; }
	}
}
