/*
 * Loads the accounts open to withdrawal as an observable collection through the base collection
 * search, using a fixed action name.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Helpers;

namespace Brinebex.CoopApp.Service
{
    public class CuentaRetiroService : ServiceBase<CuentaRetiro>
    {
        public CuentaRetiroService(bool ShowProgress)
            : base(ShowProgress)
        { }

        public async Task<ObservableCollection<CuentaRetiro>> Search()
        {
            return await SearchCollection("BuscaCuentasParaRetiro");
        }
    }
}
