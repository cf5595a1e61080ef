/*
 * Derives a loan simulation's summary figures from its schedule rows in Transacciones. Each
 * summary property recomputes over the rows on every read and returns 0 when the collection is
 * null or empty. Monto, Plazo, Tasa and Cuota are plain stored inputs that these getters never
 * read.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Brinebex.CoopApp.Model
{
    public class Calculadora
    {
        public string Tipo { get; set; }
        public decimal Monto { get; set; }
        public int Plazo { get; set; }
        public decimal Tasa { get; set; }
        public decimal Cuota { get; set; }

        public ObservableCollection<TransacciónCalculadora> Transacciones { get; set; }
        public decimal CuotaCapital
        {
            get
            {
                // Takes the largest MontoCapital over all rows, not the first row's. Rows with
                // capital 100 and 110 give 110.
                return (Transacciones != null && Transacciones.Count > 0) ? Transacciones.Select(S => S.MontoCapital).Max()
                                                                          : 0;
            }
        }
        public decimal CuotaInterés
        {
            get
            {
                return (Transacciones != null && Transacciones.Count > 0) ? Transacciones.Select(S => S.PagoInterés).Max()
                                                                          : 0;
            }
        }
        public decimal CuotaMensual
        {
            get
            {
                // Adds the two maxima, which may come from different rows. Rows (capital 100,
                // interest 20) and (capital 110, interest 10) give 110 + 20 = 130.
                return (Transacciones != null && Transacciones.Count > 0) ? CuotaCapital + CuotaInterés
                                                                          : 0;
            }
        }
        public decimal TasaInterés
        {
            get
            {
                return (Transacciones != null && Transacciones.Count > 0) ? Transacciones.Select(S => S.TasaInterés).Max()
                                                                          : 0;
            }
        }
        public decimal InterésPlanificado
        {
            get
            {
                // Sums interest over every row. The two rows above give 20 + 10 = 30.
                return (Transacciones != null && Transacciones.Count > 0) ? Transacciones.Select(S => S.PagoInterés).Sum()
                                                                          : 0;
            }
        }
        public decimal TotalPagar
        {
            get
            {
                // Sums capital plus interest per row. The two rows above give 120 + 120 = 240.
                return (Transacciones != null && Transacciones.Count > 0) ? Transacciones.Select(S => S.MontoCapital + S.PagoInterés).Sum()
                                                                          : 0;
            }
        }
        public bool TieneTransacciones
        {
            get
            {
                return (Transacciones != null && Transacciones.Count > 0);
            }
        }
    }
}
