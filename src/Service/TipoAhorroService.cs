/*
 * Fetches the list of savings types through the shared service base, from the "BuscaTiposAhorros"
 * endpoint.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class TipoAhorroService : ServiceBase<TipoAhorro>
    {
        public TipoAhorroService(bool ShowProgress) : base(ShowProgress) { }

        public async Task<ObservableCollection<TipoAhorro>> Search()
        {
            return await SearchCollection("BuscaTiposAhorros");
        }
    }
}
