/*
 * Loads the responses to claims as an observable collection through the base collection search,
 * using a fixed action name, with the progress indicator chosen by the caller.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;

namespace Brinebex.CoopApp.Service
{
    public class ReclamaciónRespuestaService : ServiceBase<ReclamaciónRespuesta>
    {
		public ReclamaciónRespuestaService(bool ShowProgress)
            : base(ShowProgress)
        { }

        public async Task<ObservableCollection<ReclamaciónRespuesta>> Search()
        {
            return await SearchCollection("BuscarReclamacionesRespuestas");
        }
    }
}
