/*
 * Code-behind for a page that binds a new ContraseñaViewModel at construction and closes itself by
 * popping the modal navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brinebex.CoopApp.ViewModel;


namespace Brinebex.CoopApp.View
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class Contraseña : ContentPage
	{
		public Contraseña ()
		{
			InitializeComponent ();
            // Runs after InitializeComponent, so the XAML's bindings pick up the view model.
            Load();
		}

        private void Load()
        {
            ContraseñaViewModel contraseñaViewModel = new ViewModel.ContraseñaViewModel();
            this.BindingContext = contraseñaViewModel;
        }

        private void CerrarClick(object sender, EventArgs e)
        {
            // Removes the top modal page, which closes this one only if it was pushed modally.
            Navigation.PopModalAsync();
        }
    }
}
