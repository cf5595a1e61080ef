/*
 * Starts the app by building its resources and opening the Login page as the initial root page.
 */
using Brinebex.CoopApp.View;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new Login();
        }
    }
}
