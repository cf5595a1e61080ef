/*
 * Raises PropertyChanged for a named property; a caller may omit the name and CallerMemberName
 * supplies the calling member's name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brinebex.CoopApp.Helpers
{
    /// <summary>
    /// Change notification for models and view models.
    /// </summary>
    public class NotifyProperty : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string PropertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }
    }
}
