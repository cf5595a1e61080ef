/*
 * Fetches the seasonal loan types through the shared service base, from the
 * "BuscaTiposPrestamosTemporada" endpoint, as an observable collection.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class TipoPrestamoTemporadaService : ServiceBase<TipoPrestamoTemporada>
    {
        public TipoPrestamoTemporadaService(bool ShowProgress) : base(ShowProgress) { }

        public async Task<ObservableCollection<TipoPrestamoTemporada>> Search()
        {
            return await SearchCollection("BuscaTiposPrestamosTemporada");
        }
    }
}
