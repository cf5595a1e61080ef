/*
 * Plain data record of salary figures: previous gross, discount and net pay, the current discount
 * and its change, and current and available net pay.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	public class Sueldo
	{
        public decimal SueldoBrutoAnterior { get; set; }
        public decimal DescuentoAnterior { get; set; }
        public decimal SueldoNetoAnterior { get; set; }
        public decimal DescuentoActual { get; set; }
        public decimal VariaciónDescuento { get; set; }
        public decimal SueldoNetoActual { get; set; }
        public decimal SueldoNetoDisponible { get; set; }
	}
}
