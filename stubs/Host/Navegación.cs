// Stand-in for the phone (not the real Android/iOS platform): the modal stack that a
// platform keeps. It becomes the Inner of Application.NavigationProxy, as Android's Platform
// does, so every page's Navigation.PushModalAsync/PopModalAsync ends here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CoopHost
{
    sealed class Navegación : INavigation
    {
        readonly List<Page> modales = new List<Page>();
        Page principal; // the MainPage last shown

        public IReadOnlyList<Page> ModalStack
        {
            get { lock (modales) return modales.ToArray(); }
        }

        public IReadOnlyList<Page> NavigationStack => Array.Empty<Page>();

        Page Arriba
        {
            get { lock (modales) return modales.Count > 0 ? modales[modales.Count - 1] : principal; }
        }

        // Like Android: the page underneath disappears, the pushed page appears.
        public Task PushModalAsync(Page modal, bool animated)
        {
            if (modal == null) throw new ArgumentNullException(nameof(modal));
            Page debajo = Arriba;
            lock (modales) modales.Add(modal);
            debajo?.SendDisappearing();
            Plataforma.Mostrar(modal);
            return Task.CompletedTask;
        }

        public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

        // The popped page disappears, then the page under it appears again.
        public Task<Page> PopModalAsync(bool animated)
        {
            Page sacada;
            lock (modales)
            {
                if (modales.Count == 0) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
                sacada = modales[modales.Count - 1];
                modales.RemoveAt(modales.Count - 1);
            }
            sacada.SendDisappearing();
            Arriba?.SendAppearing();
            return Task.FromResult(sacada);
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        // A new MainPage replaces the whole screen: the visible page disappears, the modals are
        // dropped (as a platform does on SetPage) and the new page appears.
        public void CambiarPrincipal(Page nueva)
        {
            List<Page> anteriores;
            lock (modales)
            {
                anteriores = modales.AsEnumerable().Reverse().ToList();
                if (principal != null) anteriores.Add(principal);
                modales.Clear();
                principal = nueva;
            }
            foreach (var página in anteriores)
                if (página != nueva) página.SendDisappearing(); // no-op for pages already hidden
            if (nueva != null) Plataforma.Mostrar(nueva);
        }

        // Without a NavigationPage, a phone refuses page (non-modal) navigation.
        static Exception SinNavigationPage() =>
            new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");

        public void InsertPageBefore(Page page, Page before) => throw SinNavigationPage();
        public Task<Page> PopAsync() => throw SinNavigationPage();
        public Task<Page> PopAsync(bool animated) => throw SinNavigationPage();
        public Task PopToRootAsync() => throw SinNavigationPage();
        public Task PopToRootAsync(bool animated) => throw SinNavigationPage();
        public Task PushAsync(Page page) => throw SinNavigationPage();
        public Task PushAsync(Page page, bool animated) => throw SinNavigationPage();
        public void RemovePage(Page page) => throw SinNavigationPage();
    }
}
