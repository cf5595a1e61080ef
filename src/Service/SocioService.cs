/*
 * Fetches the logged-in member's record from Constants.LoginUrl, passing null as the second
 * argument.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class SocioService : ServiceBase<Socio>
    {
        public SocioService(bool ShowProgress) : base(ShowProgress) { }

        public async Task<Socio> Search()
        {
            return await Search(Constants.LoginUrl, null);
        }
    }
}
