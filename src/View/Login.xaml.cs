/*
 * Login page code-behind: it binds a LoginViewModel, opens an external page or the phone dialer
 * when one of its images is tapped, and shows the new-user page modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brinebex.CoopApp.ViewModel;

namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = new LoginViewModel();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Turns an image source such as "File: website.png" into "WEBSITE" so it can match the
            // cases below; sources matching no case do nothing.
            string source = (((sender as Image).Source)?.ToString()).Replace("File:", string.Empty).Replace(".png", string.Empty).Trim().ToUpper();

            if (source == "FACEBOOK")
            {
                Device.OpenUri(new Uri("https://www.facebook.com/sampleunion/"));
            } else if (source == "INSTAGRAM")
            {
                Device.OpenUri(new Uri("https://www.instagram.com/sampleunion/"));
            }
            else  if (source == "TWITTER")
            {
                Device.OpenUri(new Uri("https://twitter.com/sampleunion"));
            }
            else if (source == "WEBSITE")
            {
                Device.OpenUri(new Uri("http://www.sampleunion.example"));
            }
            else if (source == "METROPHONEBLUE")
            {
                // The tel: scheme hands the number to the dialer.
                Device.OpenUri(new Uri("tel:555-010-0100"));
            }
        }


        void NuevoUsuario_Tapped(object sender, EventArgs e)
        {
            // The returned task is not awaited.
            Navigation.PushModalAsync(new NuevoUsuario());
        }
    }
}
