/*
 * Builds a VariaciónAhorroViewModel, sets it as the page's binding context and turns its events
 * into navigation. On Solicitando a Cédula page opens modally, and when it disappears its view
 * model is passed to Guardar. MuestraComprobante replaces the app's main page with a Comprobante
 * built from the view model's Comprobante.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VariaciónAhorro : ContentPage
	{
		public VariaciónAhorro()
		{
			InitializeComponent();

            Load();
        }

        void Load()
        {
            VariaciónAhorroViewModel Context = new VariaciónAhorroViewModel();

            Context.Solicitando += (s, e) =>
            {
                var SolicitudPage = new Cédula();

                // Disappearing fires whenever the modal page leaves the screen, so Guardar
                // receives whatever the Cédula view model holds at that moment.
                SolicitudPage.Disappearing += (Sender, EventArguments) =>
                {
                    var Cédula = (Sender as Cédula).BindingContext as CédulaViewModel;

                    Context.Guardar(Cédula);
                };

                this.Navigation.PushModalAsync(SolicitudPage);
            };

            Context.MuestraComprobante += (s, e) =>
            {
                var Pagina = new Comprobante(Context.Comprobante);

                // Replacing MainPage drops the current navigation stack, so the user does not come
                // back to this page.
                Application.Current.MainPage = Pagina;
            };

            this.BindingContext = Context;
        }

        void GoToHomeClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Principal();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            this.Navigation.PushModalAsync(new SolicitudAhorro());
        }
    }
}
