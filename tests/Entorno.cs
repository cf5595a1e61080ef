using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Brinebex.CoopApp;
using CoopHost;
using CoopServer;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;

// Application.Current, Constants and the host's records are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CoopApp.Tests
{
    /// <summary>
    /// A server of its own for each test class, on a free loopback port, with a fresh store.
    /// </summary>
    public sealed class ServidorFixture : IAsyncLifetime
    {
        public Servidor Servidor { get; private set; }

        public async Task InitializeAsync() => Servidor = await Servidor.IniciarAsync();

        public async Task DisposeAsync() => await Servidor.DisposeAsync();
    }

    /// <summary>
    /// Starts the app on the host stand-in against the class's server and drives its pages.
    /// </summary>
    public abstract class PruebaApp : IClassFixture<ServidorFixture>
    {
        protected readonly Servidor Servidor;

        protected PruebaApp(ServidorFixture Fixture)
        {
            Servidor = Fixture.Servidor;
        }

        protected App IniciarApp()
        {
            Plataforma.Reiniciar();
            CrossConnectivity.Current.IsConnected = true;
            return Plataforma.IniciarApp(Servidor.Dirección + "/api/{0}");
        }

        /// <summary>
        /// Signs in from the Login page as a person does and waits for Principal.
        /// </summary>
        protected async Task<Brinebex.CoopApp.View.Principal> IngresarAsync(string Usuario, string Clave)
        {
            IniciarApp();
            var Login = Plataforma.PáginaActual;
            Entrada(Login, "Nombre de usuario").Text = Usuario;
            Entrada(Login, "Clave").Text = Clave;
            Botón(Login, "Acceder").Command.Execute(null);
            return await Esperar(() => Plataforma.PáginaActual as Brinebex.CoopApp.View.Principal);
        }

        /// <summary>
        /// A device whose culture writes decimals with a comma, for the rest of the test and the
        /// work that it starts.
        /// </summary>
        protected static void ComaDecimal()
        {
            var Cultura = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            Cultura.NumberFormat.NumberDecimalSeparator = ",";
            Cultura.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = Cultura;
        }

        /// <summary>Whether the loading dialog is shown.</summary>
        protected static bool Cargando => UserDialogs.Instance.IsLoading;

        /// <summary>
        /// Waits until the value is there (the app's commands are async void).
        /// </summary>
        protected static async Task<T> Esperar<T>(Func<T> Valor, int Segundos = 20) where T : class
        {
            var Límite = DateTime.UtcNow.AddSeconds(Segundos);
            while (DateTime.UtcNow < Límite)
            {
                var Resultado = Valor();
                if (Resultado != null)
                {
                    // The app's code that set it may still be running on a pool thread (there is
                    // no UI thread here): let it end before the test goes on.
                    await Task.Delay(25);
                    return Resultado;
                }
                await Task.Delay(25);
            }
            throw new TimeoutException("Esperado y no llegó: " + typeof(T).Name + "; página: " + Plataforma.PáginaActual?.GetType().Name + "; alerta: " + Plataforma.ÚltimaAlerta?.Mensaje);
        }

        protected static async Task Esperar(Func<bool> Condición, int Segundos = 20)
        {
            await Esperar(() => Condición() ? "" : null, Segundos);
        }

        protected static IEnumerable<T> Buscar<T>(Element Raíz) where T : Element
        {
            return Raíz.Descendants().OfType<T>();
        }

        protected static Entry Entrada(Element Raíz, string Placeholder)
        {
            return Buscar<Entry>(Raíz).Single(E => E.Placeholder == Placeholder);
        }

        protected static Button Botón(Element Raíz, string Texto)
        {
            return Buscar<Button>(Raíz).First(B => B.Text == Texto);
        }

        /// <summary>
        /// Taps the image whose file is that one, as a finger does.
        /// </summary>
        protected static void Tocar(Element Raíz, string Archivo)
        {
            var Imagen = Buscar<Image>(Raíz).First(I => (I.Source as FileImageSource)?.File == Archivo);
            foreach (var Gesto in Imagen.GestureRecognizers.OfType<TapGestureRecognizer>())
                Gesto.SendTapped(Imagen);
        }
    }
}
