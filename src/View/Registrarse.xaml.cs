/*
 * Shows the registration web page in the Navegador view, and on the back button replaces the main
 * page with a new Login page.
 */
using Xamarin.Forms;

namespace Brinebex.CoopApp.View
{
    public partial class Registrarse : ContentPage
    {
        public Registrarse()
        {
            InitializeComponent();
            Navegador.Source = "http://www.brinebex.coop/registro";
        }
        
        private void Atras_Click(object sender, System.EventArgs e)
        {
            Application.Current.MainPage = new Login();
        }
    }
}
