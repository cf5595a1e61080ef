/*
 * Shows a page bound to a view model built from an optional bank-account flag; continuing pops the
 * modal, while going home clears both photo flags and replaces the main page.
 */
using System;
using Xamarin.Forms.Xaml;

using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.ViewModel;
using static Brinebex.CoopApp.Helpers.Functions;


using Xamarin.Forms;

namespace Brinebex.CoopApp.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Cédula : ContentPage
	{
		CédulaViewModel Context;

		public Cédula(bool? RequiereCuentaBancaria = null)
		{
			InitializeComponent();
			Load(RequiereCuentaBancaria);
		}

		private void Load(bool? RequiereCuentaBancaria = null)
		{
			Context = new CédulaViewModel(RequiereCuentaBancaria);
			BindingContext = Context;				
		}

		private void Continuar_Clicked(object sender, EventArgs e)
		{
			Navigation.PopModalAsync();
		}

		private void GoToHomeClick(object sender, EventArgs e)
		{
			// Both photo flags are cleared before the main page is swapped out.
			Context.Anverso.TieneFoto = false;
			Context.Reverso.TieneFoto = false;
			App.Current.MainPage = new Principal();
		}


		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the hardware back press, so only the page's handlers leave
			// it.
			return true;
		}


	}
}
