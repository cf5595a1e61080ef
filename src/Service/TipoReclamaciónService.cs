/*
 * Fetches the claim types through the shared service base, from the "TiposReclamaciones" endpoint,
 * as an observable collection.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class TipoReclamaciónService : ServiceBase<TipoReclamación>
    {
        public TipoReclamaciónService(bool ShowProgress) : base(ShowProgress) { }

        public async Task<ObservableCollection<TipoReclamación>> Search()
        {
            return await SearchCollection("TiposReclamaciones");
        }
    }
}
