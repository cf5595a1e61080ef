/*
 * Code-behind for a savings-withdrawal request page. Navigation replaces the app's whole main
 * page, either home or back to the request list, and two tap handlers show informational alerts.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Brinebex.CoopApp.ViewModel;

namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitudRetiroAhorro : ContentPage
    {
        public SolicitudRetiroAhorro()
        {
            InitializeComponent();
        }

        private void GoToHomeClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Principal();
        }

        private void GoToBack(object sender, EventArgs e)
        {
            // "Back" builds a new list page instead of popping a navigation stack, so the list's
            // earlier state is not kept.
            Application.Current.MainPage = new SolicitudesRetirosAhorros();
        }

        private void Pignorado_Tapped(object sender, EventArgs e)
        {
            var vm = this.BindingContext as SolicitudRetiroAhorroViewModel;

            // The tap does nothing unless the binding context is this view model, it has an
            // entity, and the pledged message is non-empty.
            if (vm != null && vm.Entity != null && !String.IsNullOrEmpty(vm.Entity.Cuenta.PignoradoMensaje))
            {
                this.DisplayAlert("Monto pignorado", vm.Entity.Cuenta.PignoradoMensaje, "Ok");
            }
        }

        private void Minimo_Tapped(object sender, EventArgs e)
        {
            this.DisplayAlert("Monto mínimo", "Balance que debe permanecer en la cuenta para que este activa", "Ok");
        }
    }
}
