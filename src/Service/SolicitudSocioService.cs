/*
 * Fetches the collection of membership requests through the shared service base, from the
 * "BuscaSolicitudesSocios" endpoint.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class SolicitudSocioService : ServiceBase<SolicitudSocio>
    {
        public SolicitudSocioService(bool ShowProgress) : base(ShowProgress) { }

        public async Task<ObservableCollection<SolicitudSocio>> Search()
        {
            return await SearchCollection("BuscaSolicitudesSocios");
        }
    }
}
