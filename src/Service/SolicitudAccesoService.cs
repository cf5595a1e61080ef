/*
 * Lists access requests, creates one, and changes the password through the shared service base.
 * Crear sends every field as a query parameter and returns the new request's id, or 0.
 * ChangePassword reports success only on an explicit true from the service.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Service
{
    public class SolicitudAccesoService : ServiceBase<SolicitudAcceso>
    {
        public SolicitudAccesoService(bool ShowProgress) : base(ShowProgress) { }

        public async Task<ObservableCollection<SolicitudAcceso>> Buscar()
        {
            return await SearchCollection("BuscaSolicitudesAcceso");
        }

        public async Task<long> Crear(string Usuario, string Cédula, int CódigoSocio, string Nombres, string Apellidos,
                                      string CorreoElectrónico, string Teléfono, string Contraseña)
        {
            // Every string field is escaped, and null becomes an empty value. CódigoSocio goes in
            // as a plain integer.
            string Parameter = string.Format("CreaSolicitudAcceso?Usuario={0}&Cédula={1}&CódigoSocio={2}&Nombres={3}&Apellidos={4}&CorreoElectrónico={5}&Teléfono={6}&Contraseña={7}",
                                             Uri.EscapeDataString(Usuario ?? string.Empty),
                                             Uri.EscapeDataString(Cédula ?? string.Empty),
                                             CódigoSocio,
                                             Uri.EscapeDataString(Nombres ?? string.Empty),
                                             Uri.EscapeDataString(Apellidos ?? string.Empty),
                                             Uri.EscapeDataString(CorreoElectrónico ?? string.Empty),
                                             Uri.EscapeDataString(Teléfono ?? string.Empty),
                                             Uri.EscapeDataString(Contraseña ?? string.Empty));

            object Result = await Execute(Parameter);

            if (Result != null && Functions.IsNumeric(Result))
            {
                // The unboxing cast requires Result to be a long.
                return (long)Result;
            }

            return 0;
        }

        public async Task<bool> ChangePassword(string Password)
        {
            string Parameter = "CambiarContraseña?Contraseña=" + Uri.EscapeDataString(Password ?? string.Empty);

            object Result = await Execute(Parameter);

            // Null, a non-boolean or false all give false, so a failed call and a refusal look the
            // same.
            return (Functions.IsBoolean(Result) && (bool)Result);
        }
    }
}
