/*
 * Drives the app's sign-in page, main menu and password page through the test platform against a
 * test server, checking what the pages show and what the server stores. Each test starts the app
 * or signs in through the base class helpers, acts on controls looked up by a string or an image
 * name, and then waits on a view model message or on the current page, because commands finish
 * asynchronously. Action sheets are answered by setting Plataforma.RespuestaHoja before the tap
 * that opens them. One test changes a member's password in the server's store, so any later
 * sign-in for that member needs the new one.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.View;
using CoopHost;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;

namespace CoopApp.Tests
{
    /// <summary>Sign in, links, main menu, password change.</summary>
    public class AccesoTests : PruebaApp
    {
        public AccesoTests(ServidorFixture Fixture) : base(Fixture) { }

        /// <summary>
        /// Reads Mensaje through dynamic so that any page's view model works here; a view model
        /// without that property throws at run time instead of failing to compile.
        /// </summary>
        static string Mensaje(Page Página) => ((dynamic)Página.BindingContext).Mensaje;

        /// <summary>
        /// Runs the Acceder command directly instead of tapping the button. The sign-in finishes
        /// later, so callers wait on the message or on the page rather than checking right away.
        /// </summary>
        static void Acceder(Page Login, string Usuario, string Clave)
        {
            Entrada(Login, "Nombre de usuario").Text = Usuario;
            Entrada(Login, "Clave").Text = Clave;
            Botón(Login, "Acceder").Command.Execute(null);
        }

        [Fact]
        public async Task IngresarConElParDeUnSocioMuestraPrincipalConSuSaludo()
        {
            var Principal = await IngresarAsync("jperez", "clave123");

            // The expected greeting comes from the local hour: below 12 is morning, 12 to 17 is
            // afternoon, 18 and later is evening. At 15 h, for example, the label must read Buenas
            // Tardes followed by the member's name and place.
            int Hora = DateTime.Now.Hour;
            string Saludo = Hora < 12 ? "Buenos Días" : Hora < 18 ? "Buenas Tardes" : "Buenas Noches";
            Assert.Contains(Buscar<Label>(Principal), L => L.Text == Saludo + " Juan Pérez Martínez Santo Domingo Este");
        }

        [Theory]
        [InlineData("jperez", "equivocada")]
        [InlineData("nadie", "clave123")]
        [InlineData("<DEFAULT_USERNAME>", "<DEFAULT_PASSWORD>")]
        public async Task ElServidorRechazaUnParDesconocidoYElDeInvitadoEnLogin(string Usuario, string Clave)
        {
            IniciarApp();
            var Login = Plataforma.PáginaActual;

            Acceder(Login, Usuario, Clave);

            // Each rejected pair, the guest pair included, ends with the same server message. The
            // app stays on the very same Login instance rather than opening a new one.
            await Esperar(() => Mensaje(Login) == "Usuario o contraseña incorrectos");
            Assert.Same(Login, Plataforma.PáginaActual);
        }

        [Fact]
        public async Task SinConexiónLoginDiceSinInternetYUnÍconoDePrincipalAlertaSinAbrirPágina()
        {
            var Principal = await IngresarAsync("jperez", "clave123");

            // Turns connectivity off for the rest of the test. The main page then raises the
            // NoInternet alert and opens nothing, while Login reports SinInternet in its own
            // message; these are two different constants.
            CrossConnectivity.Current.IsConnected = false;
            Tocar(Principal, "calculadora.png");
            Assert.Equal(Constants.NoInternet, Plataforma.ÚltimaAlerta.Mensaje);
            Assert.Same(Principal, Plataforma.PáginaActual);

            // Must be set before tapping the menu icon, because it is the answer the platform
            // gives to the action sheet that the tap opens.
            Plataforma.RespuestaHoja = "Salir del sistema";
            Tocar(Principal, "MenuIcon.png");
            var Login = await Esperar(() => Plataforma.PáginaActual as Login);
            Acceder(Login, "jperez", "clave123");
            Assert.Equal(Constants.SinInternet, Mensaje(Login));
            Assert.IsType<Login>(Plataforma.PáginaActual);
        }

        [Fact]
        public async Task LosÍconosDelPieDeLoginYPrincipalAbrenLasRedesYElTeléfono()
        {
            // The tap order sets the order of the URIs that are expected.
            string[] Íconos = { "FaceBook.png", "Instagram.png", "Twitter.png", "WebSite.png", "MetroPhoneBlue.png" };

            IniciarApp();
            foreach (var Ícono in Íconos)
                Tocar(Plataforma.PáginaActual, Ícono);
            // Captured before signing in. The second assertion expects only the five main page
            // links, so the login footer and the main page footer each open their own set of links
            // in tap order.
            var DeLogin = Plataforma.UrisAbiertas;
            var Principal = await IngresarAsync("jperez", "clave123");
            foreach (var Ícono in Íconos)
                Tocar(Principal, Ícono);

            Assert.Equal(new[]
            {
                "https://www.facebook.com/sampleunion/", "https://www.instagram.com/sampleunion/", "https://twitter.com/sampleunion",
                "http://www.sampleunion.example", "tel:555-010-0100",
            }, DeLogin);
            Assert.Equal(new[]
            {
                "https://www.facebook.com/examplecooperative/", "https://www.instagram.com/examplecooperative/",
                "https://twitter.com/examplecooperative", "http://www.cooperative.example", "tel:555-555-0100",
            }, Plataforma.UrisAbiertas);
        }

        [Fact]
        public async Task ElMenúAbreLaCalculadoraYSuHojaCambiaLaContraseñaOSaleDelSistema()
        {
            var Principal = await IngresarAsync("jperez", "clave123");

            Tocar(Principal, "calculadora.png");
            Assert.IsType<Calculadora>(Plataforma.PáginaActual);
            // The calculator is shown modally over Principal, which stays the MainPage, so popping
            // the modal is enough to come back.
            Assert.Same(Principal, Application.Current.MainPage);
            await Plataforma.PáginaActual.Navigation.PopModalAsync();

            Plataforma.RespuestaHoja = "Cambiar contraseña";
            Tocar(Principal, "MenuIcon.png");
            await Esperar(() => Plataforma.PáginaActual is Contraseña);
            // The sheet offers exactly these two choices, in this order.
            Assert.Equal(new[] { "Cambiar contraseña", "Salir del sistema" }, Plataforma.ÚltimaHoja.Botones);
            await Plataforma.PáginaActual.Navigation.PopModalAsync();

            Plataforma.RespuestaHoja = "Salir del sistema";
            Tocar(Principal, "MenuIcon.png");
            var Login = await Esperar(() => Plataforma.PáginaActual as Login);
            // Leaving the system clears both the stored password and the Clave entry of the Login
            // page it returns to.
            Assert.Equal(string.Empty, Constants.Login.Password);
            Assert.True(string.IsNullOrEmpty(Entrada(Login, "Clave").Text));
        }

        /// <summary>
        /// Opens the password page through the menu's action sheet and returns it once it is
        /// current.
        /// </summary>
        static async Task<Page> AbrirContraseña(Page Principal)
        {
            Plataforma.RespuestaHoja = "Cambiar contraseña";
            Tocar(Principal, "MenuIcon.png");
            return await Esperar(() => Plataforma.PáginaActual as Contraseña);
        }

        [Fact]
        public async Task CambiarLaContraseñaLaCambiaEnElServidorYElPróximoIngresoPideLaNueva()
        {
            var Página = await AbrirContraseña(await IngresarAsync("mrodriguez", "maria2026"));
            Assert.IsType<Contraseña>(Página);

            Entrada(Página, "Escriba aquí la contraseña actual").Text = "maria2026";
            Entrada(Página, "Escriba aquí la nueva contraseña").Text = "nueva2027";
            Entrada(Página, "Vuelva a escribir aquí la contraseña").Text = "nueva2027";
            // The spaces around the text are part of the button's text and must match exactly.
            var Guardar = Botón(Página, "  Guardar  ");
            Assert.True(Guardar.IsEnabled);
            Guardar.Command.Execute(null);

            await Esperar(() => Mensaje(Página) == "Contraseña cambiada");
            // Checks the server's own store, not only the app's message.
            Assert.Equal("nueva2027", Servidor.Almacén.Miembros.Single(M => M.Usuario == "mrodriguez").Contraseña);

            // Restarts the app to get a fresh Login page. The old password is now rejected, and
            // only the new one reaches Principal.
            IniciarApp();
            var Login = Plataforma.PáginaActual;
            Acceder(Login, "mrodriguez", "maria2026");
            await Esperar(() => Mensaje(Login) == "Usuario o contraseña incorrectos");
            Assert.IsType<Principal>(await IngresarAsync("mrodriguez", "nueva2027"));
        }

        /// <summary>
        /// Each row breaks one rule: a wrong current password, a new one of 3 characters (under the
        /// minimum of 4), a new one equal to the current one, and a repetition that differs.
        /// </summary>
        [Theory]
        [InlineData("otra", "nueva1", "nueva1", "Contraseña actual incorrecta")]
        [InlineData("clave123", "abc", "abc", "La contraseña no puede tener menos de 4 caracteres")]
        [InlineData("clave123", "clave123", "clave123", "La nueva contraseña debe de ser diferente a la actual")]
        [InlineData("clave123", "nueva1", "nueva2", "Las contraseñas no son iguales")]
        public async Task ContraseñaRechazaCadaReglaConSuMensajeYGuardarDeshabilitado(string Actual, string Nueva, string Repetida, string Esperado)
        {
            var Página = await AbrirContraseña(await IngresarAsync("jperez", "clave123"));

            Entrada(Página, "Escriba aquí la contraseña actual").Text = Actual;
            Entrada(Página, "Escriba aquí la nueva contraseña").Text = Nueva;
            Entrada(Página, "Vuelva a escribir aquí la contraseña").Text = Repetida;

            // No command is run, so the message must already be set from the entries alone.
            // Guardar must also be disabled at that point.
            Assert.Equal(Esperado, Mensaje(Página));
            Assert.False(Botón(Página, "  Guardar  ").IsEnabled);
        }
    }
}
