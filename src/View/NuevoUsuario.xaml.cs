using Brinebex.CoopApp.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
    /// <summary>
    /// Page which show the page to create a new user in the app
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NuevoUsuario : ContentPage
    {
        #region Attributes

        private NuevoUsuarioViewModel Context;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public NuevoUsuario()
        {
            InitializeComponent();
            Load();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Set the data loaded in the screen
        /// </summary>
        private void Load()
        {
            // The same instance is kept in Context so the event handlers act on the object the
            // XAML bindings read from.
            Context = new NuevoUsuarioViewModel();
            BindingContext = Context;
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Methos thar perform the initial create user
        /// </summary>
        /// <param name="sender">Origin of the event</param>
        /// <param name="e">event</param>
        private void ContinuarClick(object sender, EventArgs e)
        {
            // Context is always set by the constructor, so it is not null here.
            Context.Continuar();
        }

        private void Home_Tapped(object sender, EventArgs e)
        {
            // Closes this page and returns to the one beneath it, so the page is expected to have
            // been pushed modally. The returned task is not awaited, so the handler returns before
            // the animation ends.
            Navigation.PopModalAsync();
        }

        #endregion Events
    }
}
