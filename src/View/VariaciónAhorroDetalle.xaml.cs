/*
 * Page whose two handlers navigate by replacing the app's main page with a new Principal or
 * VariaciónAhorro instance.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VariaciónAhorroDetalle : ContentPage
	{
		public VariaciónAhorroDetalle ()
		{
			InitializeComponent ();
		}
		private void GoToHomeClick(object sender,EventArgs e)
		{
			App.Current.MainPage = new Principal ();
		}

		private void GoToBack(object sender, EventArgs e)
		{
			// Assigning MainPage swaps the root page instead of popping a navigation stack, so
			// returning rebuilds the previous page.
			App.Current.MainPage = new VariaciónAhorro();
		}
	}
}
