/*
 * Page that creates its view model, wires its two events and binds it. Solicitando opens a modal
 * Cédula page whose view model goes to Guardar once it closes, and MuestraComprobante replaces the
 * app's main page with a Comprobante page.
 */
using Brinebex.CoopApp.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudAhorro : ContentPage
    {
        public SolicitudAhorro()
        {
            InitializeComponent();
            Load();
        }

        private void GoToHomeClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Principal();
        }

        private void Load()
        {
            var Context = new SolicitudAhorroViewModel();

            Context.Solicitando += (s, e) =>
            {
                var CedulaView = new Cédula();

                // Saving waits for Disappearing, so Guardar reads the Cédula data only after the
                // modal page closes.
                CedulaView.Disappearing += (Sender, EventArguments) =>
                {
                    var Cédula = (Sender as Cédula).BindingContext as CédulaViewModel;
                    Context.Guardar(Cédula);
                };

                Navigation.PushModalAsync(CedulaView);
            };

            Context.MuestraComprobante += (s, e) =>
            {
                var ComprobanteView = new Comprobante(Context.Comprobante);
                // Assigning MainPage swaps out this page rather than pushing onto its navigation
                // stack.
                Application.Current.MainPage = ComprobanteView;
            };

            BindingContext = Context;
        }

        private void GoToBack(object sender, EventArgs e)
        {
            Application.Current.MainPage = new VariaciónAhorro();
        }
    }
}
