/*
 * Plain data record of an institution with a card number and gross pay, discount and net pay
 * amounts; nothing here computes net pay from gross pay.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
    public class Institución
    {
        public int Institucion { get; set; }
        public string InstitucionDescripcion { get; set; }
        public string NumeroTarjeta { get; set; }
        public decimal SueldoBruto { get; set; }
        public decimal Descuento { get; set; }
        public decimal SueldoNeto { get; set; }
    }
}
