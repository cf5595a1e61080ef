/*
 * Loan requests are read through the inherited SearchCollection and created through Execute.
 * Insert sends a query string and returns the reply as a long, or 0.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class SolicitudPréstamoService : ServiceBase<SolicitudPréstamo>
    {
        public SolicitudPréstamoService(bool ShowProgress) : base(ShowProgress) { }

        public async Task<ObservableCollection<SolicitudPréstamo>> Search()
        {
            return await SearchCollection("Solicitudes");
        }

        /// <summary>
        /// The decimals are formatted in the invariant culture, whatever the device's.
        /// </summary>
        public async Task<long> Insert(int Tipo, decimal Monto, short Plazo, decimal Tasa, decimal Cuota)
        {
            // Values go in unescaped and in order: Tipo 1 and Monto 1500.5 give
            // "CreaSolicitudPrestamo?Tipo=1&Monto=1500.5&…".
            string Parameter = string.Format(CultureInfo.InvariantCulture, "CreaSolicitudPrestamo?Tipo={0}&Monto={1}&Plazo={2}&Tasa={3}&Cuota={4}", Tipo, Monto, Plazo, Tasa, Cuota);

            object Result = await Execute(Parameter);

            // A null or non-numeric reply skips the cast.
            if (Result != null && Functions.IsNumeric(Result))
            {
                // Needs a boxed long; another numeric type throws.
                return (long)Result;
            }

            // 0 stands for both a null and a non-numeric reply, so callers can't tell them apart.
            return 0;
        }
    }
}
