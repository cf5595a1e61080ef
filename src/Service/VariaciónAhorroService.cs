/*
 * Lists savings-variation requests and creates one for an account and a new amount. The class has
 * no access modifier, so it is internal to its assembly.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    class VariaciónAhorroService : ServiceBase<VariaciónAhorro>
    {
        public VariaciónAhorroService(bool ShowProgress) : base(ShowProgress) { }

        public async new Task<ObservableCollection<VariaciónAhorro>> Search()
        {
            return await SearchCollection("BuscarSolicitudVariacionAhorro");
        }

        public async Task<long> Insert(int CódigoCuenta, decimal Monto)
        {
            // The query keys are lower-case "cuenta" and "monto". Monto uses invariant formatting,
            // so 75.5 is sent as "75.5".
            string Parameter = string.Format(CultureInfo.InvariantCulture, "CreaSolicitudVariacionAhorros?cuenta={0}&monto={1}", CódigoCuenta, Monto);

            object Result = await Execute(Parameter);

            if (Result != null && Functions.IsNumeric(Result))
            {
                // The unboxing cast requires Result to be a long.
                return (long)Result;
            }

            return 0;
        }
    }
}
