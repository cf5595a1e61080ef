/*
 * Loads the general parameters as one ParámetrosGenerales object through the base Search, using a
 * fixed action name.
 */
using System;
using System.Threading.Tasks;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Helpers;

namespace Brinebex.CoopApp.Service
{
    public class ParámetrosGeneralesService:ServiceBase<ParámetrosGenerales>
    {
		public ParámetrosGeneralesService(bool ShowProgress)
            :base(ShowProgress)
        { }

        public async Task<ParámetrosGenerales> Search()
        {
            return await Search("BuscaParámetrosGenerales");
        }
    }
}
