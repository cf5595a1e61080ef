/*
 * Lists all savings-withdrawal requests or only the pending ones, and creates a new request from
 * an account type and its amounts. The new modifier on Search hides an inherited member with the
 * same name.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class SolicitudRetiroAhorroService : ServiceBase<SolicitudRetiroAhorro>
    {
        public SolicitudRetiroAhorroService(bool ShowProgress) : base(ShowProgress) { }

        /// <summary>
        /// Hides the base Search, so the call resolves to this one only through this type.
        /// </summary>
        public async new Task<ObservableCollection<SolicitudRetiroAhorro>> Search()
        {
            return await SearchCollection("BuscaSolicitudesRetiro");
        }

        public async Task<ObservableCollection<SolicitudRetiroAhorro>> SearchPending()
        {
            return await SearchCollection("BuscaSolicitudesRetirosPendientes");
        }

        /// <summary>
        /// Returns the new request's id or 0. The amounts use the invariant culture's number format.
        /// </summary>
        public async Task<long> Insert(int TipoCuentaId, decimal Balance, decimal MontoPignorado, decimal MontoRetiro)
        {
            // Balance 2000, MontoPignorado 500 and MontoRetiro 250.75 become
            // "Balance=2000&MontoPignorado=500&MontoRetiro=250.75". A decimal keeps its scale, so
            // 2000.00m is sent as "2000.00".
            string Parameter = string.Format(CultureInfo.InvariantCulture, "CreaSolicitudRetiroAhorro?TipoCuentaId={0}&Balance={1}&MontoPignorado={2}&MontoRetiro={3}", TipoCuentaId, Balance, MontoPignorado, MontoRetiro);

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
