/*
 * Code-behind for a page that loads its compiled XAML and has two handlers: one makes Principal
 * the app's root page, the other closes this modal page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brinebex.CoopApp;
using Brinebex.CoopApp.View;
using Plugin.Connectivity;

namespace Brinebex.CoopApp.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SolicitudSocioDetalle : ContentPage
	{
		public SolicitudSocioDetalle ()
		{
            InitializeComponent();

		}

        private void GoToHomeClick(object sender, EventArgs e)
        {
            // Replacing MainPage drops the whole navigation stack, this modal included, rather
            // than popping back.
            Application.Current.MainPage = new Principal();

        }

        private void GoToBack(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();

        }
	}
}
