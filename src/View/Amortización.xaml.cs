using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
    /// <summary>
    /// The loan's schedule, a row a month; its BindingContext is the CalculadoraViewModel that
    /// computed it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Amortización : ContentPage
    {
        public Amortización()
        {
            InitializeComponent();
        }

        void GoToBack(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}
