// Stand-in replacing the NuGet package Acr.UserDialogs, which is not served here:
// the dialogs the app uses (a loading flag and a yes/no confirm).
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        /// <summary>True between ShowLoading and HideLoading. Nothing is drawn.</summary>
        bool IsLoading { get; }

        void ShowLoading(string title = null);

        void HideLoading();

        /// <summary>Asks the question on the current page; true when the user picks the OK text.</summary>
        Task<bool> ConfirmAsync(ConfirmConfig config);
    }
}
