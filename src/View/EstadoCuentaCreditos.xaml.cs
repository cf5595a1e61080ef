/*
 * Shows a given credit's account statement: the constructor stores the credit, then builds an
 * EstadoCuentaCreditosViewModel from it as the page's binding context, while two handlers leave
 * the page.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.ViewModel;
using Newtonsoft.Json;

namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EstadoCuentaCreditos : ContentPage
	{
        Crédito _Crédito;

        public EstadoCuentaCreditos(Crédito Crédito)
        {
            InitializeComponent();
            _Crédito = Crédito;
            // Must follow the assignment above, because Load passes _Crédito to the view model.
            Load();
        }

        private void Load()
        {
            var VM = new EstadoCuentaCreditosViewModel(_Crédito);
            BindingContext = VM;
        }

        void GoToHomeClick(object sender, System.EventArgs e)
        {
            // Replaces the whole main page with a new Principal rather than navigating.
            Application.Current.MainPage = new Principal();
        }

        private void GoToBack(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
