/*
 * Drives the savings flows from the main menu: the account list with a Modificar button per row,
 * the amount page, the Cédula photo page and the receipt. Each request is then checked against
 * what the test server stored, images included. AbrirAhorros waits for the list's view model to
 * load, Fila finds the cell the ListView built for an item, Fotografiar takes the two required
 * photos and continues, and AsertarImágenes compares the stored images with the captured files.
 * The nested class makes one of the page's loading calls fail on purpose by clearing data in the
 * server's store.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.View;
using Brinebex.CoopApp.ViewModel;
using CoopHost;
using Xamarin.Forms;
using Xunit;
using Vista = Brinebex.CoopApp.View;
using Modelo = Brinebex.CoopApp.Model;

namespace CoopApp.Tests
{
    // A savings deduction change and a new savings account, with the ID photos and the receipt.
    public class AhorrosTests : PruebaApp
    {
        public AhorrosTests(ServidorFixture Fixture) : base(Fixture) { }

        // Principal's savings icon: the accounts page once its view model has loaded.
        async Task<Vista.VariaciónAhorro> AbrirAhorros(Page Menú)
        {
            Tocar(Assert.IsType<Principal>(Menú), "VariacionAhorro.png");
            var Página = Assert.IsType<Vista.VariaciónAhorro>(Plataforma.PáginaActual);
            // Generales being set marks the load as done. The tests then read Generales, Minimo
            // and Disponible from this view model.
            await Esperar(() => ((VariaciónAhorroViewModel)Página.BindingContext).Generales != null);
            return Página;
        }

        // The list's row (its cell, as the ListView builds it) whose item matches.
        static Xamarin.Forms.View Fila(ListView Lista, System.Func<object, bool> Es)
        {
            // Reads the cells the ListView actually created from its template, so the buttons
            // found are the bound ones whose IsEnabled reflects the item. First throws if no row's
            // item matches.
            var Celdas = ((ITemplatedItemsView<Cell>)Lista).TemplatedItems;
            return Enumerable.Range(0, Celdas.Count).Select(I => ((ViewCell)Celdas[I]).View).First(V => Es(V.BindingContext));
        }

        // Takes the two photos on the Cédula page and presses Continuar.
        async Task Fotografiar()
        {
            var Página = Assert.IsType<Cédula>(Plataforma.PáginaActual);
            var Fotos = (CédulaViewModel)Página.BindingContext;
            // Both captures run asynchronously, hence the wait for TieneFoto on both before
            // Continuar, which is disabled until then.
            Fotos.Anverso.CapturarCommand.Execute(null);
            Fotos.Reverso.CapturarCommand.Execute(null);
            await Esperar(() => Fotos.Anverso.TieneFoto && Fotos.Reverso.TieneFoto);
            // SendClicked raises Clicked as a tap does, rather than running a command.
            Botón(Página, "Continuar").SendClicked();
        }

        void AsertarImágenes(string Entidad, long Id)
        {
            // Images are stored under the entity name and the request id. Exactly two are
            // expected, Anverso then Reverso.
            var Imágenes = Servidor.Almacén.Imágenes.Where(I => I.Entidad == Entidad && I.ReferenciaId == Id).ToList();
            Assert.Equal(new[] { "Anverso", "Reverso" }, Imágenes.Select(I => I.Nombre));
            // Each stored image must equal, byte for byte, the .jpg under the temporary folder's
            // Plugin.Media directory named by its Descripción.
            Assert.All(Imágenes, I => Assert.Equal(File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "Plugin.Media", I.Descripción + ".jpg")), I.Data));
        }

        /// <summary>The savings page when one of the server's answers fails, on a server of its own.</summary>
        public class FallaAlCargar : PruebaApp
        {
            public FallaAlCargar(ServidorFixture Fixture) : base(Fixture) { }

            [Theory]
            [InlineData("jperez", "clave123", false)]     // the pending changes fail
            [InlineData("mrodriguez", "maria2026", true)] // the general parameters fail
            public async Task LaCargaSeOcultaYLasCuentasSeListanSoloConSusCambios(string Usuario, string Clave, bool Cuentas)
            {
                var Menú = await IngresarAsync(Usuario, Clave);
                var Miembro = Servidor.Almacén.Miembros.Single(M => M.Usuario == Usuario);
                // Clears data in the server's store after sign-in but before the page opens, so
                // only this page's loading fails. A null Sueldo makes the general parameters fail;
                // a null Socio makes the pending changes fail.
                if (Cuentas) Miembro.Sueldo = null; else Miembro.Socio = null;
                Tocar(Menú, "VariacionAhorro.png");
                var Vm = (VariaciónAhorroViewModel)Assert.IsType<Vista.VariaciónAhorro>(Plataforma.PáginaActual).BindingContext;

                // The loading flag must drop in both cases. The accounts are listed only when the
                // pending changes loaded, even if the general parameters did not.
                await Esperar(() => !Cargando);
                Assert.Equal(Cuentas, Vm.Model != null);
            }
        }

        [Fact]
        public async Task VariaciónDeAhorroDesdeLaListaHastaElComprobanteYQuedaPendiente()
        {
            var Lista = await AbrirAhorros(await IngresarAsync("jperez", "clave123"));
            var Vm = (VariaciónAhorroViewModel)Lista.BindingContext;
            var ListView = Buscar<ListView>(Lista).Single();
            // Account 200103's Modificar starts disabled, while 200101's is pressed like a user
            // tap.
            Assert.False(Botón(Fila(ListView, F => ((Modelo.VariaciónAhorroDetalle)F).Cuenta.CodigoCuenta == 200103), "Modificar").IsEnabled);
            Botón(Fila(ListView, F => ((Modelo.VariaciónAhorroDetalle)F).Cuenta.CodigoCuenta == 200101), "Modificar").SendClicked();

            var Detalle = Assert.IsType<Vista.VariaciónAhorroDetalle>(Plataforma.PáginaActual);
            // 1950 is 3% of the previous gross salary of 65,000. Disponible is the general
            // available amount plus that 1950.
            Assert.Equal(1950m, Vm.Minimo);
            Assert.Equal(Vm.Generales.Disponible + 1950m, Vm.Disponible);
            Buscar<Entry>(Detalle).Single().Text = "2500";
            Botón(Detalle, "Solicitar").Command.Execute(null);
            await Fotografiar();

            var Recibo = (ComprobanteViewModel)(await Esperar(() => Plataforma.PáginaActual as Comprobante)).BindingContext;
            // The receipt's Numero is the stored request id as text, which links the page to the
            // server row.
            var Variación = Servidor.Almacén.VariacionesAhorros.Single(V => V.SolicitudVariaciónAhorroId.ToString() == Recibo.Numero);
            // 1001 is jperez's member code. The request keeps account 200101, the 2,500 that was
            // entered and state 1.
            Assert.Equal((1001, 200101, 2500m, (byte)1), (Variación.CódigoSocio, Variación.CódigoCuenta, Variación.Monto, Variación.Estado));
            Assert.Equal(("Solicitud de variación de ahorro", "Aportaciones"), (Recibo.Tipo, Recibo.Servicio));
            AsertarImágenes("SolicitudesVariacionesAhorros", Variación.SolicitudVariaciónAhorroId);

            // Returns to the main menu and reopens the list, so it is reloaded from the server.
            // The new request is now attached to row 200101, and that row's Modificar is disabled.
            Tocar(Plataforma.PáginaActual, "HomeMenu.png");
            Lista = await AbrirAhorros(Plataforma.PáginaActual);
            var Pendiente = ((VariaciónAhorroViewModel)Lista.BindingContext).Model.Single(F => F.Cuenta.CodigoCuenta == 200101);
            Assert.Equal(Variación.SolicitudVariaciónAhorroId, Pendiente.Variación.SolicitudVariaciónAhorroId);
            Assert.False(Botón(Fila(Buscar<ListView>(Lista).Single(), F => F == Pendiente), "Modificar").IsEnabled);
        }

        [Fact]
        public async Task NuevoAhorroDesdeElÍconoAgregarHastaElComprobante()
        {
            var Lista = await AbrirAhorros(await IngresarAsync("mrodriguez", "maria2026"));
            Tocar(Lista, "AddButton.png");
            var Página = Assert.IsType<Vista.SolicitudAhorro>(Plataforma.PáginaActual);
            var Vm = (SolicitudAhorroViewModel)Página.BindingContext;
            await Esperar(() => Vm.TiposAhorros != null);

            // Choosing the type through the list's SelectedItem sets the minimum for that type,
            // here 200.
            Buscar<ListView>(Página).First().SelectedItem = Vm.TiposAhorros.Single(T => T.TipoAhorroId == 10000008);
            Assert.Equal(200m, Vm.Minimo);
            Buscar<Entry>(Página).Single().Text = "750";
            Botón(Página, "Solicitar").Command.Execute(null);
            await Fotografiar();

            var Recibo = (ComprobanteViewModel)(await Esperar(() => Plataforma.PáginaActual as Comprobante)).BindingContext;
            var Solicitud = Servidor.Almacén.SolicitudesAhorros.Single(S => S.SolicitudAhorroId.ToString() == Recibo.Numero);
            // 1002 is mrodriguez's member code. The receipt shows the chosen type's name as the
            // service.
            Assert.Equal((1002, 10000008, 750m, (byte)1), (Solicitud.CódigoSocio, Solicitud.TipoAhorroId, Solicitud.Monto, Solicitud.Estado));
            Assert.Equal(("Solicitud de nuevo ahorro", "Ahorro Vacacional"), (Recibo.Tipo, Recibo.Servicio));
            AsertarImágenes("SolicitudesAhorros", Solicitud.SolicitudAhorroId);
        }

        [Theory]
        [InlineData(200101, 1950)]   // Aportaciones: 3% of the previous gross salary (65,000)
        [InlineData(200102, 200)]    // Ahorro retirable
        public async Task VariaciónSoloSePuedeSolicitarEntreElMínimoYElDisponible(int Cuenta, decimal Mínimo)
        {
            var Vm = (VariaciónAhorroViewModel)(await AbrirAhorros(await IngresarAsync("jperez", "clave123"))).BindingContext;
            Vm.ModificarCommand.Execute(Vm.Model.Single(F => F.Cuenta.CodigoCuenta == Cuenta));
            var Detalle = Plataforma.PáginaActual;
            Assert.Equal(Mínimo, Vm.Minimo);

            // Both bounds are inclusive. For 200102 with minimum 200, 199 disables Solicitar and
            // 200 enables it; the same holds at Disponible and Disponible + 1.
            foreach (var (Monto, Puede) in new[] { (Mínimo - 1, false), (Mínimo, true), (Vm.Disponible, true), (Vm.Disponible + 1, false) })
            {
                // The invariant culture keeps the decimal point fixed whatever the machine's
                // culture.
                Buscar<Entry>(Detalle).Single().Text = Monto.ToString(System.Globalization.CultureInfo.InvariantCulture);
                Assert.Equal(Puede, Botón(Detalle, "Solicitar").IsEnabled);
            }
        }

        [Theory]
        [InlineData(10000002, false, 3900)]  // 6% of 65,000
        [InlineData(10000002, true, 1300)]   // 2% with a credit of the same type still owed
        [InlineData(10000007, false, 200)]
        public async Task MínimoDelNuevoAhorroSegúnElTipo(int Tipo, bool ConCrédito, decimal Mínimo)
        {
            Tocar(await AbrirAhorros(await IngresarAsync("jperez", "clave123")), "AddButton.png");
            var Página = Plataforma.PáginaActual;
            var Vm = (SolicitudAhorroViewModel)Página.BindingContext;
            await Esperar(() => Vm.TiposAhorros != null);
            // The credit is added to the loaded statement before the type is selected. With a
            // balance owed on the same type, the minimum for 10000002 drops from 6% to 2% of
            // 65,000, that is from 3,900 to 1,300.
            if (ConCrédito)
                Vm.EstadoCuenta.Créditos.Add(new Crédito { Tipo = Tipo, BalanceCapital = 50000 });

            Buscar<ListView>(Página).First().SelectedItem = Vm.TiposAhorros.Single(T => T.TipoAhorroId == Tipo);
            Assert.Equal(Mínimo, Vm.Minimo);
        }

        [Fact]
        public async Task NuevoAhorroOfreceSoloLosTiposSinCuentaNiSolicitudPendiente()
        {
            // jperez holds 10000000, 10000001 and 10000003 and has request #201 (10000008) pending.
            Tocar(await AbrirAhorros(await IngresarAsync("jperez", "clave123")), "AddButton.png");
            var Vm = (SolicitudAhorroViewModel)Plataforma.PáginaActual.BindingContext;
            await Esperar(() => Vm.TiposAhorros != null);
            // Types the member already holds and type 10000008, which has a pending request, are
            // left out; the rest are listed in ascending order.
            Assert.Equal(new[] { 10000002, 10000004, 10000007, 10000012 }, Vm.TiposAhorros.Select(T => T.TipoAhorroId));
        }

        [Fact]
        public async Task SinFotosLaSolicitudNoSeEnvía()
        {
            var Vm = (VariaciónAhorroViewModel)(await AbrirAhorros(await IngresarAsync("jperez", "clave123"))).BindingContext;
            Vm.ModificarCommand.Execute(Vm.Model.Single(F => F.Cuenta.CodigoCuenta == 200102));
            Buscar<Entry>(Plataforma.PáginaActual).Single().Text = "300";
            Botón(Plataforma.PáginaActual, "Solicitar").Command.Execute(null);

            // Without photos Continuar is disabled. Going home from the Cédula page sets the
            // message on the savings view model and sends nothing.
            var Cédula = Assert.IsType<Cédula>(Plataforma.PáginaActual);
            Assert.False(Botón(Cédula, "Continuar").IsEnabled);
            Tocar(Cédula, "HomeMenu.png");

            Assert.Equal("La captura de la cédula es obligatoria", Vm.Mensaje);
            // Nothing was stored, so there is no id to look up; the check goes by account and
            // amount.
            Assert.DoesNotContain(Servidor.Almacén.VariacionesAhorros, V => V.CódigoCuenta == 200102 && V.Monto == 300);
        }

        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, false)]
        [InlineData(true, true, true)]
        public async Task ContinuarPideLaFotoDeLaCuentaBancariaSoloSiSeRequiere(bool Requiere, bool FotoCuenta, bool Puede)
        {
            IniciarApp();
            // The constructor flag says whether the bank account photo is required. Rows: not
            // required passes with two photos, required without it fails, required with it passes.
            var Página = new Cédula(Requiere);
            var Fotos = (CédulaViewModel)Página.BindingContext;
            // CapturarAsync is awaited directly, so the photos exist without any wait.
            // PuedeContinuar and the button's IsEnabled must agree.
            await Fotos.Anverso.CapturarAsync();
            await Fotos.Reverso.CapturarAsync();
            if (FotoCuenta)
                await Fotos.CuentaBancaria.CapturarAsync();

            Assert.Equal(Puede, Fotos.PuedeContinuar());
            Assert.Equal(Puede, Botón(Página, "Continuar").IsEnabled);
        }
    }
}
