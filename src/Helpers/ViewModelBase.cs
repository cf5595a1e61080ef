/*
 * Gives view models one-line service calls that always show the loading dialog: each call creates
 * a fresh ServiceBase<T> with progress on, and failures come back as default values with the
 * reason in Constants.ExceptionMessageAsync.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Brinebex.CoopApp.Helpers
{
    /// <summary>
    /// Base of the view models that read their model from the service.
    /// </summary>
    public class ViewModelBase<T> : NotifyProperty
    {
        protected async Task<T> Search(string Url, object[] Args)
        {
            return await new ServiceBase<T>(true).Search(Url, Args);
        }

        protected async Task<ObservableCollection<T>> SearchCollection(string Url, object[] Args = null)
        {
            return await new ServiceBase<T>(true).SearchCollection(Url, Args);
        }

        protected async Task<object> Execute(string Url, object[] Args)
        {
            // Formats first because ServiceBase.Execute does not escape its input.
            return await new ServiceBase<T>(true).Execute(ServiceBase<T>.Format(Url, Args));
        }
    }
}
