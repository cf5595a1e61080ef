/*
 * Handles the buttons of the SolicitudPréstamoDetalle page: two replace the app's root page, and
 * one opens an Amortización page modally, built from this page's view model.
 */
using System;
using System.Net.Http;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudPréstamoDetalle : ContentPage
    {
        public SolicitudPréstamoDetalle()
        {
            InitializeComponent();
        }

        void GoToHomeClick(object sender, EventArgs e)
        {
            // Assigning MainPage replaces the whole navigation stack instead of pushing a page
            // onto it.
            Application.Current.MainPage = new Principal();
        }

        void GoToBack(object sender, EventArgs e)
        {
            Application.Current.MainPage = new SolicitudPréstamo();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // Requires this page's BindingContext to be a SolicitudPréstamoViewModel; its Calculo
            // becomes the Model of the new page's CalculadoraViewModel.
            var page = new Amortización
            {
                BindingContext = new CalculadoraViewModel { Model = (BindingContext as SolicitudPréstamoViewModel).Calculo }
            };

            Navigation.PushModalAsync(page);
        }
    }
}
