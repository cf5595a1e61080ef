/*
 * Bindable username and password pair. Each setter stores the value and then raises a
 * property-change notification through the NotifyProperty base, so bound views refresh.
 */
namespace Brinebex.CoopApp.Model
{
    using Brinebex.CoopApp.Helpers;
	  using Brinebex.CoopApp;
	  public class Login : NotifyProperty
    {
        private string _UserName;
        public string UserName
        {
            get {  return _UserName; }
            set {
                _UserName = value;
                OnPropertyChanged();
            }
        }

        private string _Password;
        public string Password
        {
            get { return _Password; }
            set
            {
                _Password = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Inicialiador vació.
        /// </summary>
        public Login()
        {
        }

        /// <summary>
        /// Inicialiador.
        /// </summary>
        /// <param name="Default">Valor para saber si se ongue el usuario y password por defecto.</param>
        public Login(bool Default)
        {
            // Only a true flag fills in the default credentials. With false, both fields stay null
            // and no change notification is raised, since no setter runs.
            if (Default)
            {
                UserName = "<DEFAULT_USERNAME>";
                Password = "<DEFAULT_PASSWORD>";
            }
        }
    }
}
