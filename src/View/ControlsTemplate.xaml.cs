/*
 * Code-behind for a Xamarin.Forms page whose content comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ControlsTemplate : ContentPage
	{
		public ControlsTemplate ()
		{
			// Builds the XAML-declared controls; named elements are unset until this runs.
			InitializeComponent ();
		}
	}
}
