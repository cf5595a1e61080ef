/*
 * Drives the member menu end to end against the test server. Each test signs in, taps an icon on
 * Principal, waits for the page it opens, then checks that page's view model and the server's
 * store. The offices test sets the geolocator's shared position and puts it back in a finally
 * block. The support tests write through the chat entry and answer through
 * Almacén.AgregarRespuesta, then wait for the page's polling to show the answer.
 * MenúPrincipalTests uses a separate store and walks every icon in one session, coming back to the
 * same menu each time.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brinebex.CoopApp.View;
using Brinebex.CoopApp.ViewModel;
using CoopHost;
using Plugin.Geolocator;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xunit;

namespace CoopApp.Tests
{
    /// <summary>
    /// Offices, the support chat and the information requests, each opened from Principal.
    /// </summary>
    public class MenuTests : PruebaApp
    {
        public MenuTests(ServidorFixture Fixture) : base(Fixture) { }

        /// <summary>
        /// Signs in, by default as the first test member, and taps the named icon. The as cast
        /// gives null until the current page is a T, so the wait ends only on that page.
        /// </summary>
        async Task<T> Abrir<T>(string Icono, string Usuario = "jperez", string Clave = "clave123") where T : Page
        {
            Tocar(await IngresarAsync(Usuario, Clave), Icono);
            return await Esperar(() => Plataforma.PáginaActual as T);
        }

        /// <summary>
        /// Turns a map Position into a (latitude, longitude) tuple so positions compare with tuple
        /// equality, e.g. (19.3, -70.2) == (19.3, -70.2).
        /// </summary>
        static (double, double) Centro(Position P) => (P.Latitude, P.Longitude);

        [Fact]
        public async Task OficinasLlenanElSelectorYElMapaQueVaALaUbicaciónYALaOficinaElegida()
        {
            // The geolocator's position is global, so the original is kept and restored in finally
            // even when an assertion fails.
            var Original = CrossGeolocator.Current.Position;
            CrossGeolocator.Current.Position = new Plugin.Geolocator.Abstractions.Position(19.3, -70.2);
            try
            {
                var Página = await Abrir<Oficina>("Maps.png");
                var Mapa = Buscar<Map>(Página).Single();
                // The pins arrive after the page opens, so the count of five offices is awaited
                // rather than asserted at once.
                await Esperar(() => Mapa.Pins.Count == 5);
                Assert.Equal((19.4517, -70.697), Centro(Mapa.Pins.Single(P => P.Label == "Sucursal Santiago").Position));
                // The map first centres on the geolocator position set above, (19.3, -70.2), not
                // on any office.
                await Esperar(() => Mapa.VisibleRegion != null && Centro(Mapa.VisibleRegion.Center) == (19.3, -70.2));

                var Selector = Buscar<Picker>(Página).Single();
                Assert.Equal(5, Selector.Items.Count);
                // Choosing an office moves the map to it synchronously: the next assertion reads
                // the region without waiting.
                Selector.SelectedIndex = Selector.Items.IndexOf("Sucursal San Pedro de Macorís");
                Assert.Equal((18.4539, -69.3086), Centro(Mapa.VisibleRegion.Center));
            }
            finally
            {
                CrossGeolocator.Current.Position = Original;
            }
        }

        [Fact]
        public async Task SoporteListaLasReclamacionesEnvíaUnaYMuestraLaRespuestaDeLaCooperativa()
        {
            // Opened, closed and opened again: the first page goes on polling with its own list.
            var Primera = await Abrir<Reclamación>("Soporte.png");
            // The first page is left only after its chat has loaded, so its polling is running
            // when the second page opens.
            await Esperar(() => ((ReclamaciónViewModel)Primera.BindingContext).Model);
            Tocar(Primera, "HomeMenu.png");
            Tocar(Plataforma.PáginaActual, "Soporte.png");
            // The wait accepts only a Reclamación other than the first, which is also of that
            // type.
            var Página = await Esperar(() => Plataforma.PáginaActual is Reclamación R && R != Primera ? R : null);
            var Contexto = (ReclamaciónViewModel)Página.BindingContext;
            var Chat = await Esperar(() => Contexto.Model);
            // The server's store holds an answer for complaint 501 and none for 502.
            Assert.StartsWith("Buen día, el descuento", Chat.Single(D => D.Solicitud.ReclamaciónId == 501).Respuesta.Respuesta);
            Assert.False(Chat.Single(D => D.Solicitud.ReclamaciónId == 502).TieneRespuesta);

            const string Texto = "¿Puedo adelantar pagos de mi préstamo educativo?";
            Entrada(Página, "Escribe un mensaje").Text = Texto;
            Tocar(Página, "Send.png");
            // The sent message is found by its text, because its id is given by the server.
            var Nueva = await Esperar(() => Contexto.Model.FirstOrDefault(D => D.Solicitud.Descripción == Texto));
            // A new complaint starts at Estado 1; the answered one is expected at 2 further down.
            Assert.Equal(1, Nueva.Solicitud.Estado);
            Assert.False(Nueva.TieneRespuesta);
            var Guardada = Servidor.Almacén.Reclamaciones.Single(R => R.ReclamaciónId == Nueva.Solicitud.ReclamaciónId);
            // The stored complaint must carry the text, TipoReclamación 10 and member code 1001 of
            // the signed-in user.
            Assert.Equal((Texto, 10, 1001), (Guardada.Descripción, (int)Guardada.TipoReclamación, Guardada.CódigoSocio));
            Assert.Equal("", Entrada(Página, "Escribe un mensaje").Text);

            // The answer is written straight into the server's store, so it can reach the page
            // only through the page's polling.
            Servidor.Almacén.AgregarRespuesta(Guardada.ReclamaciónId, "Sí, en cualquier oficina.");
            // Passes 15 to Esperar for this wait, which depends on a later polling round.
            var Respondida = await Esperar(() => Contexto.Model.FirstOrDefault(D => D.Solicitud.ReclamaciónId == Guardada.ReclamaciónId && D.TieneRespuesta), 15);
            Assert.Equal("Sí, en cualquier oficina.", Respondida.Respuesta.Respuesta);
            Assert.Equal(2, Respondida.Solicitud.Estado);
        }

        [Fact]
        public async Task LaPrimeraReclamaciónDeUnSocioSinOtrasTambiénRecibeSuRespuesta()
        {
            // This member has no complaints, so Reclamaciones comes back empty; the first
            // complaint must still be polled for its answer.
            var Página = await Abrir<Reclamación>("Soporte.png", "pgomez", "pedro88");
            var Contexto = (ReclamaciónViewModel)Página.BindingContext;
            Assert.Empty(await Esperar(() => Contexto.Reclamaciones));

            Entrada(Página, "Escribe un mensaje").Text = "Hola, necesito ayuda.";
            Tocar(Página, "Send.png");
            // Model may still be null right after sending; the wait ends once it holds the single
            // new message.
            var Nueva = await Esperar(() => Contexto.Model?.SingleOrDefault());
            Servidor.Almacén.AgregarRespuesta(Nueva.Solicitud.ReclamaciónId, "Con gusto.");
            // Respuesta stays null until the answer arrives, hence the ?. before reading its text.
            await Esperar(() => Contexto.Model.Single().Respuesta?.Respuesta == "Con gusto.", 15);
        }

        /// <summary>
        /// Three cases: only spaces, 501 letters (one over the limit) and exactly 500 letters. Only
        /// the last one may reach the server.
        /// </summary>
        [Theory]
        [InlineData(" ", 3, false)]
        [InlineData("a", 501, false)]
        [InlineData("a", 500, true)]
        public async Task EnviarSóloConTextoNoEnBlancoDeHasta500Caracteres(string Letra, int Veces, bool Envía)
        {
            var Página = await Abrir<Reclamación>("Soporte.png");
            var Contexto = (ReclamaciónViewModel)Página.BindingContext;
            await Esperar(() => Contexto.Model);
            var Texto = string.Concat(Enumerable.Repeat(Letra, Veces));

            Entrada(Página, "Escribe un mensaje").Text = Texto;
            // The send icon's file follows validity: Send.png when the text may be sent,
            // SendDisable.png otherwise. The tap goes to whichever icon is shown.
            Tocar(Página, Envía ? "Send.png" : "SendDisable.png");

            if (Envía)
                await Esperar(() => Servidor.Almacén.Reclamaciones.Any(R => R.Descripción == Texto));
            else
                Assert.DoesNotContain(Servidor.Almacén.Reclamaciones, R => R.Descripción == Texto);
        }

        [Fact]
        public async Task SolicitudesListaLasDelSocioYElIconoAgregarGuardaUnaConSuComprobante()
        {
            var Página = await Abrir<SolicitudSocio>("Solicitud.png");
            var Contexto = (SolicitudSocioViewModel)Página.BindingContext;
            // A fresh view model is read before its types load and must give null rather than
            // throw.
            Assert.Null(new SolicitudSocioViewModel().TiposSolicitudes); // read before the types are in, as a binding may
            var Solicitudes = await Esperar(() => Contexto.Solicitudes);
            Assert.Contains(Solicitudes, S => S.SolicitudSocioId == 101 && S.Tipo == "Nuevo préstamo" && S.SubTipo == "Préstamo Inversión");
            Assert.Contains(Solicitudes, S => S.SolicitudSocioId == 201 && S.Tipo == "Nueva cuenta de ahorro" && S.SubTipo == "Ahorro Vacacional");
            await Esperar(() => Contexto.TiposSolicitudes);

            Assert.True(Buscar<Image>(Página).Single(I => (I.Source as FileImageSource)?.File == "AddButton.png").IsVisible);
            Tocar(Página, "AddButton.png");
            var Detalle = await Esperar(() => Plataforma.PáginaActual as SolicitudSocioDetalle);
            var Tipo = Buscar<Picker>(Detalle).Single();
            // The picker offers the three information types first and leaves out the support chat
            // type.
            Assert.Equal(new[] { "Información de préstamos", "Información de ahorros", "Estado de cuenta" }, Tipo.Items.Take(3));
            Assert.DoesNotContain("Chat de soporte", Tipo.Items);
            Tipo.SelectedIndex = Tipo.Items.IndexOf("Estado de cuenta");
            Entrada(Detalle, "Escriba aquí su solicitud").Text = "Necesito mi estado de cuenta de diciembre.";
            // The button text has spaces around it, so the lookup uses it exactly as displayed.
            Botón(Detalle, " Solicitar ").Command.Execute(null);

            var Recibo = await Esperar(() => Plataforma.PáginaActual as Comprobante);
            var Guardada = Servidor.Almacén.Reclamaciones.Single(R => R.Descripción == "Necesito mi estado de cuenta de diciembre.");
            // Estado de cuenta is stored as TipoReclamación 3, for member 1001.
            Assert.Equal((3, 1001), ((int)Guardada.TipoReclamación, Guardada.CódigoSocio));
            var Datos = (ComprobanteViewModel)Recibo.BindingContext;
            // The receipt shows the chosen service name and the stored id, as text, as its number.
            Assert.Equal(("Estado de cuenta", Guardada.ReclamaciónId.ToString()), (Datos.Servicio, Datos.Numero));
        }

        /// <summary>
        /// Each row gives a request id, its expected Tipo, the Texto lines and the TextoFinal
        /// lines, with | standing for a line break. TextoFinal is null for an information request.
        /// </summary>
        [Theory]
        [InlineData(502L, "Información", "Solicito información sobre la tasa de interés del ahorro navideño.", null)]
        [InlineData(101L, "Nuevo préstamo", "Monto solicitado:|Plazo de meses:|Tasa de interés:|Monto de la cuota:|Total, a pagar:",
                    "RD$ 150,000.00|60|18%|RD$ 3,809.01|RD$ 228,540.60")]
        [InlineData(302L, "Modificar de cuenta de ahorro", "Nuevo descuento:", "RD$1,000.00")]
        [InlineData(201L, "Nueva cuenta de ahorro", "Descuento:", "RD$1,000.00")]
        public async Task CadaTipoDeSolicitudMuestraSuTextoYSuValor(long Id, string Tipo, string Texto, string TextoFinal)
        {
            var Página = await Abrir<SolicitudSocio>("Solicitud.png");
            var Contexto = (SolicitudSocioViewModel)Página.BindingContext;
            var Solicitud = (await Esperar(() => Contexto.Solicitudes)).Single(S => S.SolicitudSocioId == Id);

            Assert.Equal(Tipo, Solicitud.Tipo);
            // Replace turns | into Environment.NewLine, so the expected text uses the platform's
            // line ending.
            Assert.Equal(Texto.Replace("|", Environment.NewLine), Solicitud.Texto);
            Assert.Equal(TextoFinal?.Replace("|", Environment.NewLine), Solicitud.TextoFinal);
        }

        [Fact]
        public async Task ElNúmeroEscritoFiltraLasSolicitudesYBorrarloLasDevuelveTodas()
        {
            var Página = await Abrir<SolicitudSocio>("Solicitud.png");
            var Contexto = (SolicitudSocioViewModel)Página.BindingContext;
            var Todas = await Esperar(() => Contexto.Solicitudes);
            var Número = Entrada(Página, "Escriba aquí su número de solicitud");

            // Each keystroke filters at once, in the order typed.
            Número.Text = "5";
            Número.Text = "50";
            // With "50" only requests 501 and 502 remain. The ids are sorted first because the
            // filtered order is not part of the check.
            Assert.Equal(new long[] { 501, 502 }, Contexto.Solicitudes.Select(S => S.SolicitudSocioId).OrderBy(N => N));

            Número.Text = "";
            // Clearing the text restores the very same list instance, not a new list with the same
            // items.
            Assert.Same(Todas, Contexto.Solicitudes);
        }
    }

    /// <summary>
    /// The whole main menu, on a store of its own: each icon of Principal opens its page with the member's data.
    /// </summary>
    public class MenúPrincipalTests : PruebaApp
    {
        public MenúPrincipalTests(ServidorFixture Fixture) : base(Fixture) { }

        [Fact]
        public async Task CadaIconoDelMenúAbreSuPáginaConLosDatosDelSocio()
        {
            // Each case pairs an icon with the page type it opens, a read of that page's binding
            // context and the expected value. dynamic lets one lambda shape read a different view
            // model per page, and ?. keeps each read null until the data loads.
            var Casos = new (string Icono, Type Página, Func<dynamic, object> Valor, object Esperado)[]
            {
                ("EstadoCuenta.png", typeof(EstadoCuenta), C => C.Model?.TotalAhorros, 100500m),
                ("calculadora.png", typeof(Calculadora), C => C.TipoCuenta?[0].Nombre, "Préstamo normal"),
                ("VariacionAhorro.png", typeof(VariaciónAhorro), C => C.Variaciones?[0].SolicitudVariaciónAhorroId, 302L),
                ("SolicitudPrestamo.png", typeof(SolicitudPréstamo), C => C.Model?[2].TieneSolicitud, true),
                ("RETIRODEAHORROS.png", typeof(SolicitudesRetirosAhorros), C => C.Model?[0].Cuenta.Balance, 85000m),
                ("Solicitud.png", typeof(SolicitudSocio), C => C.Solicitudes?[0].SolicitudSocioId, 502L),
                ("Maps.png", typeof(Oficina), C => C.Oficinas?.Count, 5),
                ("Soporte.png", typeof(Reclamación), C => C.Model?[0].Respuesta?.ReclamaciónId, 501L),
            };
            var Menú = await IngresarAsync("jperez", "clave123");

            foreach (var Caso in Casos)
            {
                Tocar(Menú, Caso.Icono);
                var Página = await Esperar(() => Caso.Página.IsInstanceOfType(Plataforma.PáginaActual) ? Plataforma.PáginaActual : null);
                // Equals compares boxed values, so the expected value must have the exact type.
                // 100500m is a decimal and 302L a long; an int 302 would never match.
                await Esperar(() => Equals(Caso.Valor(Página.BindingContext), Caso.Esperado));
                // Each page is closed with PopModalAsync, and the menu must be current again
                // before the next icon is tapped.
                await Menú.Navigation.PopModalAsync();
                Assert.Same(Menú, Plataforma.PáginaActual);
            }
        }
    }
}
