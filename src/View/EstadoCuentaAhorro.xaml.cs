/*
 * Shows a savings account statement: the constructor builds the XAML page, keeps the given Ahorro
 * and binds a view model made from it. Two event handlers leave the page, either by resetting the
 * app to Principal or by closing this modal page.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.ViewModel;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstadoCuentaAhorro : ContentPage
    {
        private Ahorro _Ahorro;
        public EstadoCuentaAhorro(Ahorro Ahorro)
        {
            InitializeComponent();
            _Ahorro = Ahorro;
            // Must run after the assignment, since the view model is built from _Ahorro.
            Load();
        }

        void checkConnection()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                DisplayAlert("Advertencia", Constants.NoInternet, "Ok");
                return;
            }
        }

        void Load()
        {
            var vm = new EstadoCuentaAhorroViewModel(_Ahorro);
            BindingContext = vm;
        }

        void GoToHomeClick(Object sender, EventArgs e)
        {
            // Replacing MainPage drops the whole navigation stack, not just this page.
            Application.Current.MainPage = new Principal();
        }

        void GoToBack(Object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
