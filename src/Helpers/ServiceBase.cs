/*
 * Sends one request per call and reports failure through a shared slot: after a default result,
 * callers read Constants.ExceptionMessageAsync to learn why. The search methods escape their
 * arguments into the URL, Execute expects them already escaped, and every path runs through Post,
 * which also toggles the loading dialog when asked.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Helpers
{
    /// <summary>
    /// Calls the service as EscalarService does: the login as the POST body, the arguments in the
    /// query string; an "OK" result gives the record, anything else leaves its message in
    /// Constants.ExceptionMessageAsync and gives the default value.
    /// </summary>
    public class ServiceBase<T>
    {
        private readonly bool _ShowProgress;

        public ServiceBase(bool ShowProgress)
        {
            _ShowProgress = ShowProgress;
        }

        #region Search
        public async Task<T> Search(string Url)
        {
            return await Search(Url, null);
        }

        public async Task<T> Search(string Url, object[] Args)
        {
            return await Post<T>(Format(Url, Args));
        }

        public async Task<ObservableCollection<T>> SearchCollection(string Url, object[] Args = null)
        {
            return await Post<ObservableCollection<T>>(Format(Url, Args));
        }
        #endregion
        #region Execute
        /// <summary>
        /// Parameters is used as given, so arguments must already be escaped with Format.
        /// </summary>
        public async Task<object> Execute(string Parameters)
        {
            return await Post<object>(Parameters);
        }
        #endregion
        #region Post
        /// <summary>
        /// Each argument is escaped so a text cannot split the query; numbers take the invariant
        /// culture's format.
        /// </summary>
        public static string Format(string Url, object[] Args)
        {
            // Without arguments the URL is returned untouched, so any braces in it stay literal.
            if (Args == null)
                return Url;

            // E.g. template "a={0}&b={1}" with arguments "x y" and 12.5m gives "a=x%20y&b=12.5"; a
            // null argument becomes an empty value.
            return string.Format(Url, Args.Select(A => (object)Uri.EscapeDataString(Convert.ToString(A, CultureInfo.InvariantCulture) ?? string.Empty)).ToArray());
        }

        private async Task<R> Post<R>(string Parameters)
        {
            // Cleared first so a successful call leaves no stale message behind.
            Constants.ExceptionMessageAsync = string.Empty;

            // Returns before the loading dialog is shown, so there is nothing to hide.
            if (!Functions.IsConnected())
            {
                Constants.ExceptionMessageAsync = Constants.SinInternet;
                return default(R);
            }

            if (_ShowProgress)
                Dialog.ShowLoading();

            try
            {
                // A 45-second timeout surfaces as an exception and is reported through the catch
                // below.
                using (HttpClient Client = new HttpClient() { Timeout = TimeSpan.FromSeconds(45) })
                {
                    var Body = new StringContent(JsonConvert.SerializeObject(Constants.Login), System.Text.Encoding.Unicode, "text/json");
                    var Response = await Client.PostAsync(new Uri(string.Format(Constants.RestUrl, Parameters)), Body);

                    // Returning here still runs the finally block, which hides the dialog.
                    if (!Response.IsSuccessStatusCode)
                    {
                        Constants.ExceptionMessageAsync = Response.ReasonPhrase;
                        return default(R);
                    }

                    var Data = JsonConvert.DeserializeObject<ServiceResult<R>>(await Response.Content.ReadAsStringAsync());

                    // Only the exact text "OK" counts as success; any other result stores the
                    // service's message.
                    if (Data.Result == "OK")
                        return Data.Record;

                    Constants.ExceptionMessageAsync = Data.Message;
                }
            }
            catch (Exception ex)
            {
                Constants.ExceptionMessageAsync = ex.Message;
            }
            finally
            {
                if (_ShowProgress)
                    Dialog.HideLoading();
            }

            return default(R);
        }
        #endregion
    }
}
