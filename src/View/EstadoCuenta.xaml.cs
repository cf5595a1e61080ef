/*
 * Binds a new EstadoCuentaViewModel to the page and subscribes to its two selection events, each
 * opening an EstadoCuentaAhorro or EstadoCuentaCreditos page modally for the chosen item. Both
 * handlers first call checkConnection, which shows a warning and blocks navigation when there is
 * no network. A home button pops the top modal page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Brinebex.CoopApp.ViewModel;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Helpers;

using Plugin.Media;
using Plugin.Media.Abstractions;



namespace Brinebex.CoopApp.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EstadoCuenta : ContentPage
	{
        public EstadoCuenta()
        {
            InitializeComponent();

            // Runs after InitializeComponent so the XAML elements exist when the binding context
            // is set.
            Load();
        }
        
        private void Load()
        {
                 
            var model = new EstadoCuentaViewModel();

            this.BindingContext = model;

            model.AhorroSelected += (Ahorro EventArgument) => {

                // The modal push is not awaited, so the handler returns before the page appears.
                if (checkConnection())
                {
                    var editAhorro = new EstadoCuentaAhorro(EventArgument);
                    this.Navigation.PushModalAsync(editAhorro);
                }
            };

            model.CréditoSelected += (Crédito EventArgument) => {

                if (checkConnection())
                {
                    var editCrédito = new EstadoCuentaCreditos(EventArgument);
                    this.Navigation.PushModalAsync(editCrédito);
                }
            };
        }

        bool checkConnection()
        {
            var isConnected = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;
            // The alert is not awaited, so false is returned immediately while the warning is
            // still showing.
            if (!isConnected)
            {
                this.DisplayAlert("Advertencia", Constants.NoInternet, "Ok");
            }
            return isConnected;
        }

        void GoToHomeClick(object sender, EventArgs e)
        {
            // Removes the top page from the modal stack without awaiting it.
            this.Navigation.PopModalAsync();
        }
	}
}
