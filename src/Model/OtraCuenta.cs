/*
 * Plain data record of another account type with its description, previous and current applied
 * amounts and balance.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	public class OtraCuenta
	{
		public string Tipo { get; set; }
        public string TipoDescripcion { get; set; }
        public decimal AplicadoAnterior { get; set; }
        public decimal AplicadoActual { get; set; }
        public decimal Balance { get; set; }
	}
}
