/*
 * Lists savings requests and creates one for a savings type and amount. Insert returns the new
 * request's id, or 0 when the call fails or the result is not numeric.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class SolicitudAhorroService : ServiceBase<SolicitudAhorro>
    {
        public SolicitudAhorroService(bool ShowProgress) : base(ShowProgress) { }

        public async Task<ObservableCollection<SolicitudAhorro>> Search()
        {
            return await SearchCollection("BuscaSolicitudesAhorros");
        }

        /// <summary>
        /// Monto is formatted in the invariant culture, whatever the device's.
        /// </summary>
        public async Task<long> Insert(int TipoAhorroId, decimal Monto)
        {
            // Monto 1500.5 is sent as "Monto=1500.5" even on a device whose culture writes
            // "1500,5".
            string Parameter = string.Format(CultureInfo.InvariantCulture, "CreaSolicitudAhorro?TipoAhorroId={0}&Monto={1}", TipoAhorroId, Monto);

            object Result = await Execute(Parameter);

            if (Result != null && Functions.IsNumeric(Result))
            {
                // The unboxing cast requires Result to be a long.
                return (long)Result;
            }

            return 0;
        }
    }
}
