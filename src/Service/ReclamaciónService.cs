/*
 * Lists the member's claims and files a new claim through the shared service base. Insert returns
 * the new claim's id, or 0 when the call fails or yields no number.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class ReclamaciónService : ServiceBase<Reclamación>
    {
        public ReclamaciónService(bool ShowProgress) : base(ShowProgress) { }

        public async Task<ObservableCollection<Reclamación>> Search()
        {
            return await SearchCollection("Reclamaciones");
        }

        public async Task<long> Insert(byte TipoReclamación, string Descripción)
        {
            // A null description is sent as empty. The type byte is written as its number.
            string Parameter = string.Format("CrearReclamacion?TipoReclamacion={0}&Descripcion={1}", TipoReclamación, Uri.EscapeDataString(Descripción ?? string.Empty));

            object Result = await Execute(Parameter);

            if (Result != null && Functions.IsNumeric(Result))
            {
                // The cast unboxes, so it succeeds only when Result holds a long.
                return (long)Result;
            }

            return 0;
        }
    }
}
