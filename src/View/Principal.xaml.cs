/*
 * Main menu page: it binds a SocioViewModel, then sends taps on menu images to modal pages,
 * external links or logout, choosing the action from the tapped image's file name. Taps other than
 * the close icon are refused with an alert when the device reports no connection. Logout can start
 * from the close icon, the Salir handler or the menu sheet, and each path clears the password in
 * Constants.Login and replaces the application's main page with a new Login page. Each time the
 * page appears it resets the shared Constants.SelectedPage to empty.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Brinebex.CoopApp.ViewModel;
using Brinebex.CoopApp.Helpers;


namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Principal : ContentPage
    {
        public Principal()
        {
            this.InitializeComponent();
            // Each Principal instance gets its own SocioViewModel, which stays the binding context
            // for the page's lifetime.
            this.BindingContext = new SocioViewModel();

            // Runs each time the page is shown, not only once, so the shared SelectedPage value is
            // cleared whenever this menu becomes visible again.
            this.Appearing += (Sender, EventArguments) =>
            {
                Constants.SelectedPage = string.Empty;
            };
        }

        private void Salir_Click(object sender, EventArgs e)
        {
            // Only the password is cleared; the rest of Constants.Login is left as it is. Setting
            // MainPage replaces this page and anything pushed above it with a fresh Login page.
            Constants.Login.Password = String.Empty;
            Application.Current.MainPage = new Login();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Builds a key from the image file name: a source whose text is "File:
            // estadocuenta.png" becomes "ESTADOCUENTA". The cast assumes the sender is an Image,
            // and the case labels below must match the upper-cased file names without the
            // extension.
            var source = (sender as Image).Source.ToString().Replace("File:", string.Empty).Replace(".png", string.Empty).Trim().ToUpper();

            // CLOSE is exempt so the user can still log out while offline. Every other key stops
            // here with an alert, even ones that open no page.
            if (!CrossConnectivity.Current.IsConnected && source != "CLOSE")
            {
                DisplayAlert("Advertencia", Constants.NoInternet, "Ok");
                return;
            }

            switch (source)
            {
                case "ESTADOCUENTA":
                    {
                        // Every page-opening case except CALCULADORA shows the loading dialog
                        // before its modal push.
                        Helpers.Dialog.ShowLoading();
                        Navigation.PushModalAsync(new EstadoCuenta());

                        break;
                    }
                case "CALCULADORA":
                    {
                        Navigation.PushModalAsync(new Calculadora());
                        break;
                    }
                case "VARIACIONAHORRO":
                    {
                        Helpers.Dialog.ShowLoading();
                        Navigation.PushModalAsync(new VariaciónAhorro());
                        break;
                    }
                case "SOLICITUDPRESTAMO":
                    {
                        Helpers.Dialog.ShowLoading();
                        Navigation.PushModalAsync(new SolicitudPréstamo());
                        break;
                    }
                case "RETIRODEAHORROS":
                    {
                        Helpers.Dialog.ShowLoading();
                        Navigation.PushModalAsync(new SolicitudesRetirosAhorros());
                        break;
                    }
                case "MAPS":
                    {
                        Helpers.Dialog.ShowLoading();
                        Navigation.PushModalAsync(new Oficina());
                        break;
                    }
                case "SOPORTE":
                    {
                        Helpers.Dialog.ShowLoading();
                        Navigation.PushModalAsync(new Reclamación());
                        break;
                    }
                case "SOLICITUD":
                    {
                        Helpers.Dialog.ShowLoading();
                        Navigation.PushModalAsync(new SolicitudSocio());
                        break;
                    }
                case "PERFILUSUARIO":
                    {
                        break;
                    }
                case "CLOSE":
                    {
                        Constants.Login.Password = String.Empty;
                        Application.Current.MainPage = new Login();
                        break;
                    }
                case "FACEBOOK":
                    {
                        // Opens the address outside the app through the device. No loading dialog
                        // is shown for these links.
                        Device.OpenUri(new Uri("https://www.facebook.com/examplecooperative/")); 
                        break;
                    }

                case "INSTAGRAM":
                    {
                        Device.OpenUri(new Uri("https://www.instagram.com/examplecooperative/"));
                        break;
                    }
                case "TWITTER":
                    {
                        Device.OpenUri(new Uri("https://twitter.com/examplecooperative"));
                        break;
                    }
                case "WEBSITE":
                    {
                        Device.OpenUri(new Uri("http://www.cooperative.example"));
                        break;
                    }
                case "METROPHONEBLUE":
                    {
                        // A tel: URI lets the device pass the number to its dialer.
                        Device.OpenUri(new Uri("tel:555-555-0100"));
                        break;
                    }
            }
        }

        private async void MenuIconClick(object sender, EventArgs e)
        {
            // The sheet returns the text of the tapped button, so the case labels must match the
            // button labels exactly. Cancel or dismissal falls through to default.
            var action = await DisplayActionSheet("Versión 11.0", "Cancelar", null, "Cambiar contraseña", "Salir del sistema");

            switch (action)
            {
                case "Cambiar contraseña":
                    // This push is awaited, unlike the pushes in the tap handler.
                    await Navigation.PushModalAsync(new Contraseña());
                    break;
                case "Salir del sistema":
                    Constants.Login.Password = String.Empty;
                    Application.Current.MainPage = new Login();
                    break;
                default:
                    break;

            }
        }
    }
}
