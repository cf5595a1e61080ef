/*
 * Builds the page's view model, turns three of its events into navigation, and binds the page to
 * it. A request opens a modal Cédula page and hands that page's view model to Guardar when the
 * page disappears. A receipt replaces the main page with Comprobante, and the promissory-note
 * event opens a modal Pagare.
 */
using Brinebex.CoopApp.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudPréstamo : ContentPage
    {
        public SolicitudPréstamo()
        {
            InitializeComponent();
            Load();
        }

        private void Load()
        {
            SolicitudPréstamoViewModel Context = new SolicitudPréstamoViewModel();

            Context.Solicitando += (s, e) =>
            {
                Cédula Page = new Cédula(Context.Generales.RequiereCuentaBancaria);

                Page.Disappearing += (Sender, EventArguments) =>
                {
                    // Guardar receives null if the sender is not a Cédula or its binding context
                    // is not a CédulaViewModel.
                    CédulaViewModel ViewModel = (Sender as Cédula)?.BindingContext as CédulaViewModel;

                    Context.Guardar(ViewModel);
                };

                Application.Current.MainPage.Navigation.PushModalAsync(Page);
            };

            Context.MuestraComprobante += (s, e) =>
            {
                Comprobante Page = new Comprobante(Context.Comprobante);
                // Replacing MainPage discards the current page instead of stacking the receipt
                // over it.
                Application.Current.MainPage = Page;
            };

            BindingContext = Context;

            Context.MostrarPagaré += (s, e) =>
            {
                // The event sender is cast, so Pagare gets null if the sender is not a
                // SolicitudPréstamoViewModel.
                Pagare Page = new Pagare(s as SolicitudPréstamoViewModel);
                Application.Current.MainPage.Navigation.PushModalAsync(Page);
            };
        }

        private void GoToHomeClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Principal();
        }
    }
}
