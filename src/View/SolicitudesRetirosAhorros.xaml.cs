/*
 * Uses a new SolicitudRetiroAhorroViewModel as this page's binding context and navigates in
 * response to its events: Solicitando opens a Cédula modal whose bound CédulaViewModel is passed
 * to Guardar when it closes, and MuestraComprobante swaps the app's root page for a Comprobante
 * screen.
 */
using System;
using Brinebex.CoopApp.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SolicitudesRetirosAhorros : ContentPage
	{
		public SolicitudesRetirosAhorros()
		{
			InitializeComponent();
			Load();
		}

		void Load()
		{
			var Context = new SolicitudRetiroAhorroViewModel();

			Context.Solicitando += (s, e) =>
			{
				var Cedula = new Cédula(Context.Generales.RequiereCuentaBancaria);

				// Saving waits until the modal leaves the screen.
				Cedula.Disappearing += (Sender, EventArguments) =>
				{
					var viewModel = (Sender as Cédula).BindingContext as CédulaViewModel;

					Context.Guardar(viewModel);
				};

				Application.Current.MainPage.Navigation.PushModalAsync(Cedula); 
			};

			Context.MuestraComprobante += (s, e) => {

				var Pantalla = new Comprobante(Context.Comprobante);
				// Replacing MainPage drops the whole current navigation stack, this page included.
				Application.Current.MainPage = Pantalla;
			};

			BindingContext = Context;
		}

		void GoToHomeClick(object sender, EventArgs e)
		{
			Application.Current.MainPage = new Principal();
		}
	}
}
