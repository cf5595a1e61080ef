/*
 * Retrieves the member's account statement as one EstadoCuenta object from the configured
 * statement URL through the base Search.
 */
using System;
using System.Threading.Tasks;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Helpers;

namespace Brinebex.CoopApp.Service
{
    public class EstadoCuentaService : ServiceBase<EstadoCuenta>
    {
        public EstadoCuentaService(bool ShowProgress)
            : base(ShowProgress)
        { }

        public async Task<EstadoCuenta> Search()
        {
            return await Search(Constants.EstadoCuentaUrl);
        }
    }
}
