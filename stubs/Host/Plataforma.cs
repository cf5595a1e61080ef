// Stand-in for the phone (not the real Android/iOS platform): starts Xamarin.Forms without a
// device, shows pages (Appearing/Disappearing), answers alerts and records what the app asked
// of the phone, for the app's start (Program) and for the tests.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Brinebex.CoopApp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CoopHost
{
    /// <summary>An alert the app showed (DisplayAlert). Aceptar is null for a one-button alert.</summary>
    public sealed record Alerta(string Título, string Mensaje, string Aceptar, string Cancelar);

    /// <summary>An action sheet the app showed (DisplayActionSheet).</summary>
    public sealed record Hoja(string Título, string Cancelar, string Destruir, IReadOnlyList<string> Botones);

    public static class Plataforma
    {
        static readonly object candado = new object();
        static readonly List<string> uris = new List<string>();
        static readonly List<Alerta> alertas = new List<Alerta>();
        static Hoja últimaHoja;
        static bool iniciada;
        static Application conectada;
        static Navegación navegación;

        /// <summary>Answer to two-button alerts: true presses Aceptar, false Cancelar.</summary>
        public static bool RespuestaAlerta { get; set; } = true;

        /// <summary>Button pressed in action sheets; null presses Cancelar.</summary>
        public static string RespuestaHoja { get; set; }

        /// <summary>Text typed in prompts (DisplayPromptAsync); null cancels.</summary>
        public static string RespuestaTexto { get; set; }

        /// <summary>Every URI the app opened (Device.OpenUri), in order.</summary>
        public static IReadOnlyList<string> UrisAbiertas { get { lock (candado) return uris.ToArray(); } }

        /// <summary>Every alert shown since the last Reiniciar, in order.</summary>
        public static IReadOnlyList<Alerta> Alertas { get { lock (candado) return alertas.ToArray(); } }

        public static Alerta ÚltimaAlerta { get { lock (candado) return alertas.LastOrDefault(); } }

        public static Hoja ÚltimaHoja { get { lock (candado) return últimaHoja; } }

        /// <summary>The page on screen: the top modal page if any, else MainPage.</summary>
        public static Page PáginaActual
        {
            get
            {
                var app = Application.Current;
                if (app == null) return null;
                var modales = app.NavigationProxy.ModalStack;
                return modales.Count > 0 ? modales[modales.Count - 1] : app.MainPage;
            }
        }

        /// <summary>Sets up Xamarin.Forms as the phone would. Safe to call more than once.</summary>
        public static void Iniciar()
        {
            lock (candado)
            {
                if (iniciada) return;
                Device.PlatformServices = new ServiciosPlataforma();
                Device.Info = new InfoDispositivo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new RecursosDelSistema());

                MessagingCenter.Subscribe<Page, AlertArguments>(candado, Page.AlertSignalName, (página, a) =>
                {
                    lock (candado) alertas.Add(new Alerta(a.Title, a.Message, a.Accept, a.Cancel));
                    a.SetResult(a.Accept != null && RespuestaAlerta);
                });
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(candado, Page.ActionSheetSignalName, (página, a) =>
                {
                    lock (candado) últimaHoja = new Hoja(a.Title, a.Cancel, a.Destruction, a.Buttons?.ToArray() ?? Array.Empty<string>());
                    a.SetResult(RespuestaHoja ?? a.Cancel);
                });
                MessagingCenter.Subscribe<Page, PromptArguments>(candado, Page.PromptSignalName, (página, a) =>
                    a.SetResult(RespuestaTexto));
                iniciada = true;
            }
        }

        /// <summary>Clears what was recorded and restores the default answers (between tests).</summary>
        public static void Reiniciar()
        {
            lock (candado)
            {
                uris.Clear();
                alertas.Clear();
                últimaHoja = null;
                RespuestaAlerta = true;
                RespuestaHoja = null;
                RespuestaTexto = null;
            }
        }

        /// <summary>The app's start: points the app at the server, creates the App and shows its MainPage.</summary>
        /// <param name="restUrl">Format of the server's URLs, e.g. "http://127.0.0.1:5080/api/{0}"; null keeps the app's own.</param>
        public static App IniciarApp(string restUrl = null)
        {
            Iniciar();
            if (restUrl != null) Brinebex.CoopApp.Helpers.Constants.RestUrl = restUrl;
            var app = new App();
            Conectar(app);
            return app;
        }

        /// <summary>Puts an already created Application on the screen: starts it and shows its MainPage,
        /// then follows its MainPage changes and modal pages. Replaces the previously connected one.</summary>
        public static void Conectar(Application app)
        {
            Iniciar();
            lock (candado)
            {
                if (conectada != null) conectada.PropertyChanged -= CambióPropiedad;
                conectada = app;
                navegación = new Navegación();
            }
            app.NavigationProxy.Inner = navegación;
            app.PropertyChanged += CambióPropiedad;
            app.SendStart();
            navegación.CambiarPrincipal(app.MainPage);
        }

        static void CambióPropiedad(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(Application.MainPage)) return;
            Navegación nav;
            lock (candado)
            {
                if (sender != conectada) return;
                nav = navegación;
            }
            nav.CambiarPrincipal(((Application)sender).MainPage);
        }

        // Shows a page: the platform renders it (IsPlatformEnabled), lays it out on the screen and
        // then it appears.
        internal static void Mostrar(Page página)
        {
            Habilitar(página);
            foreach (var hijo in página.Descendants()) Habilitar(hijo);
            página.DescendantAdded -= HijoAgregado;
            página.DescendantAdded += HijoAgregado;
            página.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            página.SendAppearing();
        }

        static void HijoAgregado(object sender, ElementEventArgs e) => Habilitar(e.Element);

        static void Habilitar(Element elemento)
        {
            if (elemento is VisualElement visual) visual.IsPlatformEnabled = true;
        }

        internal static void RegistrarUri(Uri uri)
        {
            lock (candado) uris.Add(uri.OriginalString);
        }
    }
}
