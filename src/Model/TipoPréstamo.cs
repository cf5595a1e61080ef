/*
 * Plain data record of a loan type: numeric type, description, maximum term as a byte, maximum
 * amount and annual rate.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
    public class TipoPréstamo
    {
        public int Tipo { get; set; }
        public string Descripción { get; set; }
        public byte PlazoMáximo { get; set; }
        public decimal MontoMáximo { get; set; }
        public decimal TasaInterésAnual { get; set; }
    }
}
