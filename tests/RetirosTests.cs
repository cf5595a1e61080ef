/*
 * Drives the savings-withdrawal screens through the Xamarin.Forms UI against the test server: log
 * in, open the accounts list, pick a row, type an amount, request it, take the ID photos, and
 * reach the receipt. AbrirRetiros logs in and hands the page to Cargar, which waits for loading
 * before it reads the rows. Retirar needs rows from the latest Cargar, and Fotografiar expects the
 * Cédula page to be current. The assertions check both the UI state and what the server's store
 * recorded.
 */
using System.Linq;
using System.Threading.Tasks;
using Brinebex.CoopApp.Helpers;
using SolicitudRetiroAhorroModel = Brinebex.CoopApp.Model.SolicitudRetiroAhorroModel;
using Brinebex.CoopApp.View;
using Brinebex.CoopApp.ViewModel;
using CoopHost;
using Xamarin.Forms;
using Xunit;

namespace CoopApp.Tests
{
    // A savings withdrawal from the accounts list to the receipt.
    public class RetirosTests : PruebaApp
    {
        public RetirosTests(ServidorFixture Fixture) : base(Fixture) { }

        // Principal's withdrawal icon and the accounts page.
        async Task<(SolicitudRetiroAhorroViewModel Vm, Xamarin.Forms.View[] Filas)> AbrirRetiros(string Usuario, string Clave)
        {
            // IngresarAsync returns the menu page, and tapping this image on it opens the accounts
            // list.
            Tocar(await IngresarAsync(Usuario, Clave), "RETIRODEAHORROS.png");
            return await Cargar(Assert.IsType<SolicitudesRetirosAhorros>(Plataforma.PáginaActual));
        }

        // The accounts page once loaded, and the row cells its ListView builds.
        static async Task<(SolicitudRetiroAhorroViewModel Vm, Xamarin.Forms.View[] Filas)> Cargar(SolicitudesRetirosAhorros Página)
        {
            var Vm = (SolicitudRetiroAhorroViewModel)Página.BindingContext;
            // Generales being set marks the end of loading, so the rows are only read after the
            // ListView has its items.
            await Esperar(() => Vm.Generales != null);
            // The cast to ITemplatedItemsView<Cell> reaches TemplatedItems, the cells the ListView
            // built. Each cell is assumed to be a ViewCell.
            var Celdas = ((ITemplatedItemsView<Cell>)Buscar<ListView>(Página).Single()).TemplatedItems;
            return (Vm, Enumerable.Range(0, Celdas.Count).Select(I => ((ViewCell)Celdas[I]).View).ToArray());
        }

        /// <summary>
        /// Single throws when no row, or more than one row, carries that account code, so a wrong
        /// code fails the test here.
        /// </summary>
        static Xamarin.Forms.View Fila(Xamarin.Forms.View[] Filas, int Cuenta) =>
            Filas.Single(F => ((SolicitudRetiroAhorroModel)F.BindingContext).Cuenta.Codigo == Cuenta);

        // Retirar on that account's row, then the amount typed on SolicitudRetiroAhorro.
        static SolicitudRetiroAhorro Retirar(Xamarin.Forms.View[] Filas, int Cuenta, string Monto)
        {
            Botón(Fila(Filas, Cuenta), "Retirar").SendClicked();
            var Página = Assert.IsType<SolicitudRetiroAhorro>(Plataforma.PáginaActual);
            Entrada(Página, "Monto del retiro").Text = Monto;
            return Página;
        }

        /// <summary>
        /// Captures front and back every time, and the bank-account photo only when requested. It
        /// first asserts that the page's own RequiereCuentaBancaria agrees with the caller.
        /// </summary>
        static async Task Fotografiar(bool CuentaBancaria)
        {
            var Página = Assert.IsType<Cédula>(Plataforma.PáginaActual);
            var Fotos = (CédulaViewModel)Página.BindingContext;
            Assert.Equal(CuentaBancaria, Fotos.RequiereCuentaBancaria);
            await Fotos.Anverso.CapturarAsync();
            await Fotos.Reverso.CapturarAsync();
            if (CuentaBancaria)
                await Fotos.CuentaBancaria.CapturarAsync();
            Botón(Página, "Continuar").SendClicked();
        }

        [Fact]
        public async Task RetiroDesdeLaListaHastaElComprobanteConLaFotoDeLaCuentaBancaria()
        {
            var (Vm, Filas) = await AbrirRetiros("mrodriguez", "maria2026");
            var Página = Retirar(Filas, 200202, "5000.5");
            // For account 200202 the view model exposes 7000 available and a minimum of 1, so the
            // typed 5000.5 lies inside that range.
            Assert.Equal((7000m, 1m), (Vm.Entity.Cuenta.Disponible, Vm.MontoRetiroMinimo));

            // Sends a tap to every recognizer on each red-remove image. The platform records the
            // alerts in order, and the order expected is pledged first, then minimum.
            foreach (var Imagen in Buscar<Image>(Página).Where(I => (I.Source as FileImageSource)?.File == "ButtonRemoveRed.png"))
                foreach (var Gesto in Imagen.GestureRecognizers.OfType<TapGestureRecognizer>())
                    Gesto.SendTapped(Imagen);
            Assert.Equal(new[] { ("Monto pignorado", "Sin montos pignorados"), ("Monto mínimo", "Balance que debe permanecer en la cuenta para que este activa") },
                         Plataforma.Alertas.Select(A => (A.Título, A.Mensaje)));

            // Executing the command directly runs the request without a simulated click.
            Botón(Página, "Solicitar").Command.Execute(null);
            ComaDecimal(); // the amount still reaches the server as a number
            await Fotografiar(true);

            // Esperar yields the Comprobante page once it is current, and the receipt's Numero is
            // the stored request's id as text.
            var Recibo = (ComprobanteViewModel)(await Esperar(() => Plataforma.PáginaActual as Comprobante)).BindingContext;
            var Retiro = Servidor.Almacén.SolicitudesRetirosAhorros.Single(S => S.SolicitudRetiroAhorroId.ToString() == Recibo.Numero);
            // The cast makes the expected state a byte, matching the type it is compared with.
            Assert.Equal((1002, 10000004, 8000m, 5000.5m, (byte)1), (Retiro.CódigoSocio, Retiro.TipoCuentaId, Retiro.Balance, Retiro.MontoRetiro, Retiro.EstadoId));
            Assert.Equal(("Solicitud de retiro", "AHORRO INFANTIL"), (Recibo.Tipo, Recibo.Servicio));
            // Photos are linked to the request by entity name and reference id. The Select order
            // checks that all three were saved in capture order.
            var Imágenes = Servidor.Almacén.Imágenes.Where(I => I.Entidad == "SolicitudesRetirosAhorros" && I.ReferenciaId == Retiro.SolicitudRetiroAhorroId);
            Assert.Equal(new[] { "Anverso", "Reverso", "Cuenta bancaria" }, Imágenes.Select(I => I.Nombre));
            Assert.All(Imágenes, I => Assert.NotEmpty(I.Data));
        }

        [Fact]
        public async Task UnaFallaAlCargarLasCuentasSeMuestraYOcultaLaCarga()
        {
            var Menú = await IngresarAsync("jperez", "clave123");
            // The URL is swapped only after login, so just the accounts request goes to the
            // unserved path. The {0} placeholder keeps the format intact.
            Constants.RestUrl = Servidor.Dirección + "/no/{0}"; // a path the server does not serve
            Tocar(Menú, "RETIRODEAHORROS.png");
            var Vm = (SolicitudRetiroAhorroViewModel)Assert.IsType<SolicitudesRetirosAhorros>(Plataforma.PáginaActual).BindingContext;

            // "Not Found" is the reason phrase of the failed response, which appears as the
            // message while the loading flag ends false.
            await Esperar(() => Vm.Mensaje == "Not Found");
            Assert.False(Cargando);
        }

        [Fact]
        public async Task TrasVolverALaListaLasFotosSeAbren()
        {
            var (_, Filas) = await AbrirRetiros("jperez", "clave123");
            // Opens the withdrawal, then goes back with HomeBack. The list is read again because
            // the current page's rows are the ones to use.
            Tocar(Retirar(Filas, 200102, "5000"), "HomeBack.png");
            (_, Filas) = await Cargar(Assert.IsType<SolicitudesRetirosAhorros>(Plataforma.PáginaActual));

            // On the second visit Solicitar must still open the Cédula photo page.
            Botón(Retirar(Filas, 200102, "5000"), "Solicitar").Command.Execute(null);
            Assert.IsType<Cédula>(Plataforma.PáginaActual);
        }

        [Theory]
        [InlineData("mrodriguez", "maria2026", 200203, false, "Su solicitud #401 se encuentra en proceso.")]
        [InlineData("mrodriguez", "maria2026", 200201, false, "Esta cuenta no tiene balance disponible para retiro")]
        [InlineData("jperez", "clave123", 200102, true, "Puede retirar hasta RD$11,500.00")]
        public async Task CadaCuentaDiceSiSePuedeRetirar(string Usuario, string Clave, int Cuenta, bool Puede, string Mensaje)
        {
            var (_, Filas) = await AbrirRetiros(Usuario, Clave);
            var Celda = Fila(Filas, Cuenta);

            // For each account, the button's enabled state, the model's PuedeRetirar and the row's
            // label must agree.
            Assert.Equal(Puede, Botón(Celda, "Retirar").IsEnabled);
            Assert.Equal(Puede, ((SolicitudRetiroAhorroModel)Celda.BindingContext).PuedeRetirar);
            Assert.Contains(Buscar<Label>(Celda), L => L.Text == Mensaje);
        }

        [Theory]
        [InlineData("0.5", false, "El retiro no puede ser inferior al mínimo")]
        [InlineData("11500.01", false, "El retiro no puede ser superior al disponible")]
        [InlineData("11500", true, "")]
        public async Task ElMontoDebeEstarEntreElMínimoYElDisponible(string Monto, bool Puede, string Mensaje)
        {
            // Account 200102 allows up to 11,500, so 0.5 is below the minimum, 11500.01 is one
            // cent over, and 11500 is accepted with an empty message.
            var (Vm, Filas) = await AbrirRetiros("jperez", "clave123");
            var Página = Retirar(Filas, 200102, Monto);

            Assert.Equal(Puede, Botón(Página, "Solicitar").IsEnabled);
            Assert.Equal(Mensaje, Vm.Mensaje);
        }

        [Fact]
        public async Task ElServidorRechazaMásQueElDisponible()
        {
            var (Vm, Filas) = await AbrirRetiros("jperez", "clave123");
            // A figure older than the server's (55,000): the app lets the amount through.
            ((SolicitudRetiroAhorroModel)Fila(Filas, 200101).BindingContext).Cuenta.Disponible = 65000;
            // The edited figure lets 60000 pass the app's check, so only the server can reject it.
            var Página = Retirar(Filas, 200101, "60000");
            Botón(Página, "Solicitar").Command.Execute(null);
            await Fotografiar(false);

            // The server's refusal shows in Vm.Mensaje. The form stays open and no request for
            // 60000 is stored.
            await Esperar(() => Vm.Mensaje == "El monto a retirar excede el disponible de la cuenta (RD$55,000.00)");
            Assert.IsType<SolicitudRetiroAhorro>(Plataforma.PáginaActual);
            Assert.DoesNotContain(Servidor.Almacén.SolicitudesRetirosAhorros, S => S.MontoRetiro == 60000);
        }
    }
}
