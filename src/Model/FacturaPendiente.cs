/*
 * Plain data holder for pending invoices: a count, an amount and a total.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	public class FacturaPendiente
	{
        public int Cantidad { get; set; }
        public decimal Monto { get; set; }
        public decimal Total { get; set; }
	}
}
