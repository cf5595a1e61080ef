/*
 * Code-behind for a Xamarin.Forms page that binds to a new ReclamaciónViewModel and keeps the
 * Reclamaciones list scrolled to its newest entry. The view model asks for scrolls through its
 * ScrollTo event, and the page scrolls itself as rows appear.
 */
using System;
using System.Linq;
using Brinebex.CoopApp.ViewModel;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;


namespace Brinebex.CoopApp.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Reclamación : ContentPage
    {

        /// <summary>
        /// Remembers the item last scrolled to, so repeated ItemAppearing calls scroll only once
        /// per new newest item.
        /// </summary>
        private ReclamaciónDetalle _UltimaReclamación;
        private ReclamaciónViewModel Context;
        public Reclamación()
        {
            InitializeComponent();
            Load();
        }

        private void Load()
        {
            Context = new ReclamaciónViewModel();
            BindingContext = Context;

            Context.ScrollTo += (ReclamaciónDetalle EventArguments) =>
            {
                try
                {
                    Reclamaciones.ScrollTo(EventArguments, ScrollToPosition.End, false);
                }
                catch (Exception)
                    {
                }
            };

            Reclamaciones.ItemAppearing += (object Sender, ItemVisibilityEventArgs EventArguments) =>
            {
                if (Reclamaciones.ItemsSource != null)
                {

                    // The cast gives null for any other collection type, which skips scrolling.
                    var Colección = Reclamaciones.ItemsSource as ObservableCollection<ReclamaciónDetalle>;

                    if (Colección != null && Colección.Any())
                    {
                        // The newest item is chosen by ReclamaciónId, not list position: with ids
                        // 3, 7 and 5, the item with 7 wins.
                        var Reclamación = Colección.OrderByDescending(O => O.Solicitud.ReclamaciónId).First();

                        if (_UltimaReclamación != Reclamación)
                        {
                            _UltimaReclamación = Reclamación;

                            Reclamaciones.ScrollTo(Reclamación, ScrollToPosition.End, true);
                        }
                    }

                }

            };
        }

        private void GoToHomeClick(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();

        }

        private void EnviarClick(object sender, EventArgs e)
        {
            Context.Enviar();
        }

    }
}
