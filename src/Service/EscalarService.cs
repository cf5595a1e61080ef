/*
 * Posts scalar queries and member validation to the REST service and unpacks its JSON envelope.
 * Before each request, Load replaces the HttpClient and rebuilds the body from the current
 * Constants.Login. The URL is built from Constants.RestUrl plus an escaped query string. Failures
 * are not thrown. Each call returns null, 0 or false and leaves the reason in the static
 * Constants.ExceptionMessageAsync, which callers read afterwards. ExecuteDecimal and
 * ExecuteInteger wrap Execute and map any non-numeric result to 0. ValidaSocio first installs a
 * fresh login, so its body carries that login instead of the previous one.
 */
using Acr.UserDialogs;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brinebex.CoopApp.Service
{
    public class EscalarService
    {
        private HttpClient Client;
        private StringContent Body;
        private bool _ShowProgress;

        public EscalarService(bool ShowProgress)
        {
            _ShowProgress = ShowProgress;
            Load();
        }

        private void Load()
        {
            // Disposes the previous client before replacing it, since Load runs once per request.
            Client?.Dispose();
            // A response larger than 1,024,000 bytes, or one slower than 45 seconds, throws. That
            // exception is caught by the calling method and becomes ExceptionMessageAsync.
            Client = new HttpClient()
            {
                MaxResponseContentBufferSize = 1024000,
                Timeout = TimeSpan.FromSeconds(45),
            };

            // The body is the serialized login, encoded as UTF-16 and sent as "text/json". It is
            // fixed when Load runs, so later changes to Constants.Login only take effect on the
            // next call.
            Body = new StringContent(JsonConvert.SerializeObject(Constants.Login), System.Text.Encoding.Unicode, "text/json");
        }

        private Uri GetUrl(string Parameters)
        {
            return new Uri(string.Format(Constants.RestUrl, Parameters));
        }

        /// <summary>
        /// Returns the service's record on an "OK" result, otherwise null with the reason in
        /// Constants.ExceptionMessageAsync. A non-success HTTP status also yields null, with its
        /// reason phrase as that message.
        /// </summary>
        public async Task<object> Execute(string Selección, string Parámetro, string TipoRespuesta)
        {
            try
            {
                Constants.ExceptionMessageAsync = string.Empty;

                if (!Functions.IsConnected())
                {
                    Constants.ExceptionMessageAsync = Constants.SinInternet;
                    return null;
                }

                Constants.ExceptionMessageAsync = string.Empty;
                
                Load();

                if (_ShowProgress)
                {
                    Dialog.ShowLoading();
                }

                // Each argument is escaped, and null becomes an empty value. For example,
                // Parámetro "a b" is sent as "a%20b".
                string Parameters = string.Format("SelecciónEscalar?Selección={0}&Parámetro={1}&TipoRespuesta={2}",
                                                  Uri.EscapeDataString(Selección ?? string.Empty),
                                                  Uri.EscapeDataString(Parámetro ?? string.Empty),
                                                  Uri.EscapeDataString(TipoRespuesta ?? string.Empty));
                Uri url = GetUrl(Parameters);

                var response = await Client.PostAsync(url, Body);

                if (_ShowProgress)
                {
                    UserDialogs.Instance.HideLoading();
                }

                if (response.IsSuccessStatusCode)
                {
                    // Json.NET fills an object-typed Record with a long for JSON integers and a
                    // double for fractional numbers. The typed wrappers below convert from those.
                    var data = JsonConvert.DeserializeObject<ServiceResult<object>>(await response.Content.ReadAsStringAsync());

                    if (data.Result == "OK")
                    {
                        return data.Record;
                    }
                    else
                    {
                        Constants.ExceptionMessageAsync = data.Message;
                    }
                }
                else
                {
                    Constants.ExceptionMessageAsync = response.ReasonPhrase;
                }
            }
            catch (Exception ex)
            {
                Constants.ExceptionMessageAsync = ex.Message;
                
                if (_ShowProgress)
                {
                    UserDialogs.Instance.HideLoading();
                }
            }

            return null;
        }

        public async Task<decimal> ExecuteDecimal(string Selección, string Parámetro)
        {
            // The result is 0 both on failure and on a real zero, so callers must check
            // ExceptionMessageAsync to tell them apart.
            object Valor = await Execute(Selección, Parámetro, "Decimal");

            if (Functions.IsDecimal(Valor))
            {
                return Convert.ToDecimal(Valor);
            }

            return 0;
        }

        public async Task<int> ExecuteInteger(string Selección, string Parámetro)
        {
            object Valor = await Execute(Selección, Parámetro, "Int32");

            if (Functions.IsNumeric(Valor))
            {
                return Convert.ToInt32(Valor);
            }

            return 0;
        }

        public async Task<bool> ValidaSocio(string Cédula, int CódigoSocio, DateTime FechaNacimiento)
        {
            try
            {
                // Replaces the global login before Load serializes it into the body.
                Constants.Login = new Model.Login(true);
                Constants.ExceptionMessageAsync = string.Empty;

                if (!Functions.IsConnected())
                {
                    Constants.ExceptionMessageAsync = Constants.SinInternet;
                    return false;
                }

                Load();

                if (_ShowProgress)
                {
                    Dialog.ShowLoading();
                }

                // The birth date is sent as ISO yyyy-MM-dd, so 5 March 1990 becomes "1990-03-05".
                string Parameters = string.Format("ValidaSocio?Cédula={0}&CódigoSocio={1}&FechaNacimiento={2}", Uri.EscapeDataString(Cédula ?? string.Empty), CódigoSocio, FechaNacimiento.ToString("yyyy-MM-dd"));
                Uri url = GetUrl(Parameters);

                var response = await Client.PostAsync(url, Body);

                // This hides the loading indicator even when _ShowProgress is false.
                Dialog.HideLoading();

                if (response.IsSuccessStatusCode)
                {
                    var data = JsonConvert.DeserializeObject<ServiceResult<bool>>(await response.Content.ReadAsStringAsync());

                    if (data.Result == "OK")
                    {
                        return data.Record;
                    }
                    else
                    {
                        Constants.ExceptionMessageAsync = data.Message;
                    }
                }
                else
                {
                    Constants.ExceptionMessageAsync = response.ReasonPhrase;
                }
            }
            catch (Exception ex)
            {
                Constants.ExceptionMessageAsync = ex.Message;
                Dialog.HideLoading();
            }

            return false;
        }
    }
}
