/*
 * Sets a new CalculadoraViewModel as the page's binding context and listens for its
 * ShowAmortización event. When that event fires and a connection is reported, it opens an
 * Amortización page modally; otherwise it shows a warning alert.
 */
using System;
using Brinebex.CoopApp.ViewModel;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brinebex.CoopApp.Helpers;
namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Calculadora : ContentPage
    {
        public Calculadora()
        {
            InitializeComponent();
            Load();
        }
        private void Load()
        {
            var viewModel = new CalculadoraViewModel();
            BindingContext = viewModel;
            viewModel.ShowAmortización += new EventHandler((s, e) =>
            {
                if (checkConnection())
                {
                    var view = new Amortización();
                    // The new page binds to whichever object raised the event.
                    view.BindingContext = s;
                    Navigation.PushModalAsync(view);
                }
            });
        }
        private bool checkConnection()
        {
            var connected = CrossConnectivity.Current.IsConnected;
            if (!connected)
            {
                // The alert is not awaited, so false is returned while it is still showing.
                DisplayAlert("Advertencia", Constants.NoInternet, "Ok");
            }
            return connected;
        }
        void GoToHomeClick(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
