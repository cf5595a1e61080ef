/*
 * Binds the page to one view model created at construction, filters it by the number typed in the
 * entry, and shares that instance with a modal detail page.
 */
using Brinebex.CoopApp.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SolicitudSocio : ContentPage
	{
        SolicitudSocioViewModel Context;
		public SolicitudSocio ()
		{
			InitializeComponent ();
		    Load();
		}

	    void Load()
	    {
            Context = new SolicitudSocioViewModel();
            BindingContext = Context;
	    }

        void GoToHomeClick(object sender, System.EventArgs e)
        {
            Application.Current.MainPage = new Principal();
        }

	    void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
	    {
	        long parsedId;
	        // Text that isn't a whole number gives null: "42" passes 42, while "" or "4a" passes
	        // null.
	        var SolicitudSocioId = long.TryParse((sender as Entry).Text, out parsedId) ? (long?)parsedId : null;
	        // Buscar runs on the UI thread, so each keystroke's filter lands in the order typed.
	        Context.Buscar(SolicitudSocioId);
	    }

	    void AddButton_Click(object sender, System.EventArgs e)
	    {
	        var detalle = new SolicitudSocioDetalle();
            // The detail page gets this page's view model instance, not a new one.
            detalle.BindingContext = Context;
	        Navigation.PushModalAsync(detalle);
	    }
    }
}
