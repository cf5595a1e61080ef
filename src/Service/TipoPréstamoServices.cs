/*
 * Fetches the loan types through the shared service base. The endpoint comes from
 * Constants.TiposSolicitudesUrl instead of a literal.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class TipoPréstamoServices : ServiceBase<TipoPréstamo>
    {
        public TipoPréstamoServices(bool ShowProgress) : base(ShowProgress) { }

        public async Task<ObservableCollection<TipoPréstamo>> Search()
        {
            return await SearchCollection(Constants.TiposSolicitudesUrl);
        }
    }
}
