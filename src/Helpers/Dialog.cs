/*
 * Thin static wrappers over the Acr.UserDialogs loading indicator; each ShowLoading should be
 * paired with a HideLoading or the indicator stays up.
 */
using Acr.UserDialogs;

namespace Brinebex.CoopApp.Helpers
{
    public static class Dialog
    {
        public static void ShowLoading()
        {
            UserDialogs.Instance.ShowLoading();
        }

        public static void HideLoading()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
