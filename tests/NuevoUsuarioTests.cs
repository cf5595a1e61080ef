/*
 * Walks the new-user access request through the NuevoUsuario page. Identificarse opens the page
 * from Login's tap link and fills the identity fields, Validar checks them against the server, and
 * LlenarDatos fills the user data shown after Continuar. Fields are found the way a person reads
 * the form, by the label placed before them. The nested Solicitud class uses a server of its own
 * because it stores a request for a cédula the other tests expect to be free.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Service;
using Brinebex.CoopApp.View;
using Brinebex.CoopApp.ViewModel;
using CoopHost;
using Xamarin.Forms;
using Xunit;

namespace CoopApp.Tests
{
    /// <summary>The new user's access request and the web registration.</summary>
    public class NuevoUsuarioTests : PruebaApp
    {
        public NuevoUsuarioTests(ServidorFixture Fixture) : base(Fixture) { }

        static NuevoUsuarioViewModel Modelo(Page Página) => (NuevoUsuarioViewModel)Página.BindingContext;

        /// <summary>The field that follows its label, as a person finds it on the form.</summary>
        static T Campo<T>(Page Página, string Etiqueta) where T : View
        {
            var Label = Buscar<Label>(Página).Single(L => L.Text == Etiqueta);
            // The label's parent must be a Layout<View>. The field is the child right after the
            // label, so a label placed last would give an index out of range.
            var Hijos = ((Layout<View>)Label.Parent).Children;
            var Siguiente = Hijos[Hijos.IndexOf(Label) + 1];
            // If the next child is not itself a T, such as a layout wrapping the entry, the first
            // T inside it is used.
            return Siguiente as T ?? Buscar<T>(Siguiente).First();
        }

        /// <summary>
        /// Visibility is read from the label's parent view, so a label counts as hidden when its
        /// container is.
        /// </summary>
        static bool Visible(Page Página, string Etiqueta) => ((View)Buscar<Label>(Página).Single(L => L.Text == Etiqueta).Parent).IsVisible;

        /// <summary>
        /// Passes the inherited IniciarApp to the static overload, which the nested Solicitud class
        /// calls with its own.
        /// </summary>
        Page Identificarse(string Cédula, string Código, DateTime Nacimiento) => Identificarse(() => IniciarApp(), Cédula, Código, Nacimiento);

        /// <summary>Starts the app, opens NuevoUsuario from Login's link and fills tab 0.</summary>
        static Page Identificarse(Action IniciarApp, string Cédula, string Código, DateTime Nacimiento)
        {
            IniciarApp();
            var Login = Plataforma.PáginaActual;
            // The link is a label, which has no click; SendTapped on each of its tap recognizers
            // stands in for the tap.
            foreach (var Gesto in Buscar<Label>(Login).Single(L => L.Text == "SOLICITAR ACCESO AL SISTEMA").GestureRecognizers.OfType<TapGestureRecognizer>())
                Gesto.SendTapped(null);
            var Página = Assert.IsType<NuevoUsuario>(Plataforma.PáginaActual);

            Campo<Entry>(Página, "Cédula").Text = Cédula;
            Campo<Entry>(Página, "Código de socio").Text = Código;
            Campo<DatePicker>(Página, "Fecha de nacimiento").Date = Nacimiento;
            return Página;
        }

        static async Task Validar(Page Página)
        {
            Botón(Página, "Validar").Command.Execute(null);
            // Validation either enables Continuar or sets a message, so the wait ends on whichever
            // comes first; callers then read the outcome.
            await Esperar(() => Botón(Página, "Continuar").IsEnabled || !string.IsNullOrEmpty(Modelo(Página).Mensaje));
        }

        static void LlenarDatos(Page Página, string Usuario, string Correo, string Teléfono, string Clave, string Repetida)
        {
            Campo<Entry>(Página, "Usuario").Text = Usuario;
            Campo<Entry>(Página, "Nombres").Text = "Ana Lucía";
            Campo<Entry>(Página, "Apellidos").Text = "Fernández Reyes";
            Campo<Entry>(Página, "Correo electrónico").Text = Correo;
            // The area code is picked and the seven digits go into the one entry beside the
            // picker; 809 and 5551234 are stored together as 8095551234.
            Campo<Picker>(Página, "Teléfono").SelectedItem = "809";
            Buscar<Entry>(Campo<Picker>(Página, "Teléfono").Parent).Single().Text = Teléfono;
            Campo<Entry>(Página, "Contraseña").Text = Clave;
            Campo<Entry>(Página, "Repetir contraseña").Text = Repetida;
        }

        [Fact]
        public void RegistrarAbreLaPáginaWebDeRegistroYAtrásVuelveALogin()
        {
            IniciarApp();
            ((LoginViewModel)Plataforma.PáginaActual.BindingContext).RegistrarCommand.Execute(null);

            var Página = Assert.IsType<Registrarse>(Plataforma.PáginaActual);
            // The page's web view must load its registration address through a UrlWebViewSource.
            Assert.Equal("http://www.brinebex.coop/registro", ((UrlWebViewSource)Buscar<WebView>(Página).Single().Source).Url);
            Botón(Página, "Atrás").SendClicked();
            Assert.IsType<Login>(Plataforma.PáginaActual);
        }

        /// <summary>
        /// Only the first row is valid. The others have ten digits, a letter in the cédula, a birth
        /// date one day short of eighteen, an empty code, or a code with the letter O in place of a
        /// zero.
        /// </summary>
        [Theory]
        [InlineData("03100456789", "0", 0, true)]
        [InlineData("0310045678", "0", 0, false)]
        [InlineData("0310045678A", "0", 0, false)]
        [InlineData("03100456789", "0", 1, false)]
        [InlineData("03100456789", "", 0, false)]
        [InlineData("03100456789", "1O04", 0, false)]
        public void ValidarPideCédulaDeOnceDígitosCódigoNuméricoYDieciochoAños(string Cédula, string Código, int DíasParaLosDieciocho, bool Habilitado)
        {
            // DíasParaLosDieciocho shifts the birth date from exactly eighteen years ago. 0 is a
            // member turning eighteen today, who is enabled; 1 is one day short, who is not.
            var Página = Identificarse(Cédula, Código, DateTime.Today.AddYears(-18).AddDays(DíasParaLosDieciocho));

            Assert.Equal(Habilitado, Botón(Página, "Validar").IsEnabled);
        }

        /// <summary>
        /// The first row's cédula is already registered; the other two give a code or birth date
        /// that matches no member.
        /// </summary>
        [Theory]
        [InlineData("00112345678", "1001", "1980-05-14", "Cédula ya registrada, comuníquese con el departamento de mesa de ayuda para más información")]
        [InlineData("03100456789", "1003", "1992-07-21", "¡Error en la validación, los datos no coinciden!")]
        [InlineData("03100456789", "0", "1992-07-22", "¡Error en la validación, los datos no coinciden!")]
        public async Task UnaCédulaYaRegistradaOLosDatosDeNadieNoPasanDeLaIdentificación(string Cédula, string Código, string Nacimiento, string Mensaje)
        {
            var Página = Identificarse(Cédula, Código, DateTime.Parse(Nacimiento));
            await Validar(Página);

            Assert.Equal(Mensaje, Modelo(Página).Mensaje);
            Assert.False(Botón(Página, "Continuar").IsEnabled);
        }

        [Fact]
        public async Task UnaRespuestaFallidaDelServidorOcultaLaCargaYDejaSuMotivo()
        {
            IniciarApp();
            // RestUrl holds {0} for the resource, so every call goes to a missing path and gets
            // Not Found.
            Constants.RestUrl = Servidor.Dirección + "/no/{0}"; // a path the server does not serve
            var Servicio = new EscalarService(true);

            // On failure ValidaSocio gives false and Execute gives null. Both leave the response's
            // reason phrase in Constants.ExceptionMessageAsync and set Cargando to false, so
            // loading is not shown afterwards.
            Assert.False(await Servicio.ValidaSocio("03100456789", 1004, new DateTime(1992, 7, 21)));
            Assert.Equal(("Not Found", false), (Constants.ExceptionMessageAsync, Cargando));
            Assert.Null(await Servicio.Execute("Cedula registrada", "03100456789", "Int32"));
            Assert.Equal(("Not Found", false), (Constants.ExceptionMessageAsync, Cargando));
        }

        /// <summary>
        /// Each row keeps every field valid except one, and the page must show that rule's own
        /// message.
        /// </summary>
        [Theory]
        [InlineData("afernandez", "ana@correo.example", "555123A", "clave1", "clave1", "El número telefónico no puede contener caracteres")]
        [InlineData("afernandez", "ana@correo.example", "555123", "clave1", "clave1", "El número telefónico debe estar compuesto por 7 dígitos")]
        [InlineData("afernandez", "ana.correo.example", "5551234", "clave1", "clave1", "El formato del correo electrónico es incorrecto")]
        [InlineData("afer", "ana@correo.example", "5551234", "clave1", "clave1", "El nombre de usuario debe tener una longitud mínima de 6 caracteres")]
        [InlineData("afernandez1", "ana@correo.example", "5551234", "clave1", "clave1", "El nombre de usuario solo puede tener letras")]
        [InlineData("afernandez", "ana@correo.example", "5551234", "cla", "cla", "La contraseña no puede tener menos de 4 caracteres")]
        [InlineData("afernandez", "ana@correo.example", "5551234", "clave1", "clave2", "Las contraseñas no son iguales")]
        public async Task LosDatosDelUsuarioRechazanCadaReglaConSuMensaje(string Usuario, string Correo, string Teléfono, string Clave, string Repetida, string Mensaje)
        {
            var Página = Identificarse("03100456789", "1004", new DateTime(1992, 7, 21));
            await Validar(Página);
            // This Continuar only moves from identity to user data. The rules are checked as the
            // fields are set, so the message is read without another click.
            Botón(Página, "Continuar").SendClicked();

            LlenarDatos(Página, Usuario, Correo, Teléfono, Clave, Repetida);

            Assert.Equal(Mensaje, Modelo(Página).Mensaje);
            Assert.False(Botón(Página, "Continuar").IsEnabled);
        }

        /// <summary>The request stores Ana's cédula: a server of its own, so the tests above still find it free.</summary>
        public class Solicitud : PruebaApp
        {
            public Solicitud(ServidorFixture Fixture) : base(Fixture) { }

            [Fact]
            public async Task UnSocioSinUsuarioSolicitaAccesoYElComprobanteMuestraElNúmero()
            {
                // Uses the static overload with this class's IniciarApp, since the short form is
                // an instance member of the outer class.
                var Página = Identificarse(() => IniciarApp(), "03100456789", "1004", new DateTime(1992, 7, 21));
                Assert.True(Visible(Página, "Cédula"));
                await Validar(Página);
                Botón(Página, "Continuar").SendClicked();
                // After Continuar the identity section is hidden and the user section shown, on
                // the same page.
                Assert.True(Visible(Página, "Usuario") && !Visible(Página, "Cédula"));

                LlenarDatos(Página, "afernandez", "ana@correo.example", "5551234", "clave1", "clave1");
                // When every rule passes, Mensaje is an empty string, not null.
                Assert.Equal(string.Empty, Modelo(Página).Mensaje);
                // The second Continuar sends the request itself.
                Botón(Página, "Continuar").SendClicked();

                var Comprobante = await Esperar(() => Modelo(Página).Comprobante);
                // Single holds because only this test adds an access request to this class's
                // server.
                var Solicitud = Servidor.Almacén.SolicitudesAcceso.Single();
                Assert.Equal(("afernandez", "03100456789", 1004, "8095551234"), (Solicitud.Usuario, Solicitud.Cédula, Solicitud.CódigoSocio, Solicitud.Teléfono));
                Assert.True(Visible(Página, "Número: " + Solicitud.SolicitudAccesoId));
                // The receipt's Servicio is the user name in capitals.
                Assert.Equal("AFERNANDEZ", Comprobante.Servicio);
            }
        }
    }
}
