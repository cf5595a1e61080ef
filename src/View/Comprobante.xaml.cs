using Brinebex.CoopApp.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
    /// <summary>
    /// The receipt of a request: its type, service, number, date and time.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Comprobante : ContentPage
    {
        public Comprobante(ComprobanteViewModel Context)
        {
            InitializeComponent();
            BindingContext = Context;
        }

        void GoToHomeClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new Principal();
        }
    }
}
