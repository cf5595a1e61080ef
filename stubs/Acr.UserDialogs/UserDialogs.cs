// Stand-in replacing the NuGet package Acr.UserDialogs, which is not served here:
// the single instance the app reaches through UserDialogs.Instance.
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public bool IsLoading { get; private set; }

        public void ShowLoading(string title = null)
        {
            IsLoading = true;
        }

        public void HideLoading()
        {
            IsLoading = false;
        }

        /// <summary>
        /// Shown with DisplayAlert on the page in front: the top of the main page's modal stack,
        /// or the main page itself when nothing is open modally.
        /// </summary>
        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            Page mainPage = Application.Current?.MainPage;
            if (mainPage == null)
                throw new InvalidOperationException("There is no page to show the confirm on.");

            Page page = mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            return page.DisplayAlert(config.Title, config.Message, config.OkText, config.CancelText);
        }
    }
}
