/*
 * Backs the sign-in screen with a Login model edited by the view and two commands. Acceso is
 * enabled only when UserName and Password both hold non-blank text. Registrar opens the sign-up
 * page. Any property change on the model re-queries both commands, so the buttons follow the typed
 * values. Acceder publishes the model to Constants.Login and asks SocioService for the member. On
 * a hit it stores the member in Constants.Socio and replaces the main page; each failure path
 * reports through Mensaje.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Service;
using Brinebex.CoopApp.View;
using Login = Brinebex.CoopApp.Model.Login;
using Plugin.Connectivity;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brinebex.CoopApp.ViewModel
{
    public class LoginViewModel : ViewModelBase<Login>
    {
        private Login _Model;
        private string _Mensaje;

        public Login Model
        {
            get
            {
                return _Model;
            }
            set
            {
                _Model = value;
                OnPropertyChanged("Model");
                (AccesoCommand as RelayCommand).RaiseCanExecuteChanged();
            }
        }

        public string Mensaje
        {
            get
            {
                return _Mensaje;
            }
            set
            {
                _Mensaje = value;
                OnPropertyChanged("Mensaje");
            }
        }

        public ICommand AccesoCommand { get; private set; }
        public ICommand RegistrarCommand { get; private set; }

        public LoginViewModel()
        {
            // The commands must exist before Load runs, because the Model setter casts
            // AccesoCommand and calls RaiseCanExecuteChanged on it; with the order reversed the
            // cast would give null and the setter would throw.
            AccesoCommand = new RelayCommand(Acceder, PuedeAcceder);
            RegistrarCommand = new RelayCommand(Registrar);

            Load();

            // Hooks the instance Load just created, so every change to one of its properties
            // re-evaluates PuedeAcceder.
            Model.PropertyChanged += (Sender, EventArguments) =>
            {
                (AccesoCommand as RelayCommand).RaiseCanExecuteChanged();
                (RegistrarCommand as RelayCommand).RaiseCanExecuteChanged();
            };
        }

        private void Load()
        {
            Model = new Login();
        }

        private bool PuedeAcceder()
        {
            return Model != null && !string.IsNullOrWhiteSpace(Model.UserName) && !string.IsNullOrWhiteSpace(Model.Password);
        }

        private async void Acceder()
        {
            // Assigned before the connectivity check, so Constants.Login holds the typed
            // credentials even when the attempt stops offline.
            Constants.Login = Model;

            if (!CrossConnectivity.Current.IsConnected)
            {
                Mensaje = Constants.SinInternet;
                return;
            }

            Socio SocioEncontrado = await new SocioService(true).Search();

            if (SocioEncontrado != null)
            {
                Constants.Socio = SocioEncontrado;
                Application.Current.MainPage = new Principal();
            }
            else
            {
                Mensaje = Constants.ExceptionMessageAsync;
            }
        }

        private void Registrar()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                Mensaje = Constants.SinInternet;
                return;
            }

            Application.Current.MainPage = new Registrarse();
        }
    }
}
