/*
 * Exercises loan requests from the SolicitudPréstamo list through the detail page, the
 * amortization view, the promissory note, the identity photos and the receipt, checking what the
 * server stores. AbrirListaAsync signs in and taps the loan icon, ListaAsync waits for the loaded
 * list, Solicitar finds a type's row button, and LlenarAsync opens that type and fills the amount
 * and term. Other tests cover which members may request which types, the amounts the seasonal loan
 * accepts, and ToText writing amounts in Spanish words. SinCréditos uses its own server because it
 * clears a member's credits in the store.
 */
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.View;
using Brinebex.CoopApp.ViewModel;
using CoopHost;
using Xamarin.Forms;
using Xunit;
using Detalle = Brinebex.CoopApp.Model.SolicitudPréstamoDetalle;

namespace CoopApp.Tests
{
    public class PrestamoTests : PruebaApp
    {
        public PrestamoTests(ServidorFixture Fixture) : base(Fixture) { }

        /// <summary>Signs in, taps the loan icon and waits for the list of loan types.</summary>
        async Task<SolicitudPréstamo> AbrirListaAsync(string Usuario, string Clave)
        {
            Tocar(await IngresarAsync(Usuario, Clave), "SolicitudPrestamo.png");
            return await ListaAsync();
        }

        /// <summary>The list of loan types on screen, once loaded.</summary>
        static async Task<SolicitudPréstamo> ListaAsync()
        {
            var Lista = await Esperar(() => Plataforma.PáginaActual as SolicitudPréstamo);
            // The list's Model is null until loaded; returning only after that keeps callers from
            // reading an empty list.
            await Esperar(() => ((SolicitudPréstamoViewModel)Lista.BindingContext).Model);
            return Lista;
        }

        /// <summary>The Solicitar button of the row of that type; only that row's cell is made.</summary>
        static Button Solicitar(SolicitudPréstamo Lista, int Tipo)
        {
            var Vista = Buscar<ListView>(Lista).Single();
            // The row is located by the type code's position in ItemsSource, which TemplatedItems
            // indexes the same way.
            var Índice = Vista.ItemsSource.Cast<Detalle>().ToList().FindIndex(D => D.Tipo.Tipo == Tipo);
            // Indexing TemplatedItems makes only that row's cell. The cast expects a ViewCell
            // whose View holds the Solicitar button.
            var Fila = (ViewCell)((ITemplatedItemsView<Cell>)Vista).TemplatedItems[Índice];
            return Buscar<Button>(Fila.View).Single(B => B.Text == "Solicitar");
        }

        /// <summary>Opens the type's detail page and types the amount and picks the months.</summary>
        static async Task<SolicitudPréstamoDetalle> LlenarAsync(SolicitudPréstamo Lista, int Tipo, string Monto, string Meses)
        {
            Solicitar(Lista, Tipo).SendClicked();
            var Página = await Esperar(() => Plataforma.PáginaActual as SolicitudPréstamoDetalle);
            Entrada(Página, "Monto").Text = Monto;
            var Plazo = Buscar<Picker>(Página).Single();
            // Meses is matched as an item's text; IndexOf gives -1 when it is absent, which leaves
            // no term selected.
            Plazo.SelectedIndex = Plazo.Items.IndexOf(Meses);
            return Página;
        }

        [Fact]
        public async Task PréstamoDeTemporadaDesdeElMenúHastaElComprobanteConPagaréYFotos()
        {
            // Back to the list once first: the next request still reaches the note and the photos.
            Tocar(await LlenarAsync(await AbrirListaAsync("mrodriguez", "maria2026"), 10000020, "20000", "12"), "HomeBack.png");
            // The second pass opens the same type again and fills the same amount and term.
            var Página = await LlenarAsync(await ListaAsync(), 10000020, "20000", "12");
            var VM = (SolicitudPréstamoViewModel)Página.BindingContext;
            Assert.Equal("Información", Plataforma.ÚltimaAlerta.Título); // bank account voucher notice

            Botón(Página, "Calcular").SendClicked();
            var Cálculo = await Esperar(() => VM.Calculo);
            Assert.True(VM.MostrarCalculo);
            // Twelve months give twelve amortization rows, and their capital parts add up to the
            // 20000 borrowed.
            Assert.Equal(12, Cálculo.Transacciones.Count);
            Assert.Equal(20000m, Cálculo.Transacciones.Sum(T => T.MontoCapital));

            Botón(Página, "Amortización").SendClicked();
            var Amortización = Assert.IsType<Amortización>(Plataforma.PáginaActual);
            // The amortization page receives the same calculation object, not a recomputed one.
            Assert.Same(Cálculo, ((CalculadoraViewModel)Amortización.BindingContext).Model);
            await Amortización.Navigation.PopModalAsync();

            Botón(Página, "Solicitar").SendClicked();
            var Pagaré = Assert.IsType<Pagare>(Plataforma.PáginaActual);
            var Html = ((HtmlWebViewSource)Buscar<WebView>(Pagaré).Single().Source).Html;
            // No bracketed placeholder of the note's template may be left unfilled in its HTML.
            Assert.DoesNotMatch(@"\[(AMOUNT|DAY|MONTH|YEAR|AMOUNTTOTEXT|TYPE|CODE|DISTRICT|ID|NAME)\]", Html);
            var Socio = Constants.Socio;
            // The total to pay must appear both formatted as ###,##0.00 and in words through
            // ToText, along with the loan type and the member's data from Constants.Socio.
            Assert.All(new[] { Cálculo.TotalPagar.ToString("###,##0.00"), Cálculo.TotalPagar.ToText(), "Préstamo de temporada",
                               Socio.Nombre, Socio.Cédula, Socio.Código.ToString(), Socio.DistritoCooperativo }, V => Assert.Contains(V, Html));
            // Written out, the total on this 20000 loan starts with veintiún mil, so it lies
            // between 21000 and 21999.99.
            Assert.Contains("veintiún mil", Html);

            Botón(Pagaré, "Acepto los términos y condiciones del pagaré").SendClicked();
            var Cédula = Assert.IsType<Cédula>(Plataforma.PáginaActual);
            var Capturar = Buscar<Button>(Cédula).Where(B => B.Text == "Capturar").ToList();
            Assert.Equal(3, Capturar.Count); // front, back and the bank account voucher
            Capturar.ForEach(B => B.SendClicked());
            var Continuar = Botón(Cédula, "Continuar");
            // The wait ends once Continuar turns enabled after the three captures.
            await Esperar(() => Continuar.IsEnabled);
            ComaDecimal(); // the rate and the fee still reach the server as numbers
            Continuar.SendClicked();

            var Comprobante = await Esperar(() => Plataforma.PáginaActual as Comprobante);
            var Recibo = (ComprobanteViewModel)Comprobante.BindingContext;
            // The receipt's Numero is the stored request id as text, which is how the stored
            // request is found.
            var Guardada = Servidor.Almacén.SolicitudesPréstamos.Single(S => S.SolicitudPréstamoId.ToString() == Recibo.Numero);
            // The stored request carries member code 1002, the type, the amount, Plazo as a byte
            // and Estado 1.
            Assert.Equal((1002, 10000020, 20000m, (byte)12, 1), (Guardada.CódigoSocio, Guardada.Tipo, Guardada.Monto, Guardada.Plazo, (int)Guardada.Estado));
            Assert.Equal(Cálculo.CuotaMensual, Guardada.Cuota);
            var Imágenes = Servidor.Almacén.Imágenes.Where(I => I.ReferenciaId == Guardada.SolicitudPréstamoId).ToList();
            // The images are stored in capture order: front, back and then the bank account
            // voucher.
            Assert.Equal(new[] { "Anverso", "Reverso", "Cuenta bancaria" }, Imágenes.Select(I => I.Nombre));
            Assert.All(Imágenes, I => { Assert.Equal("SolicitudesPrestamos", I.Entidad); Assert.NotEmpty(I.Data); });
        }

        [Fact]
        public async Task GuardarPideConfirmaciónCreaLaSolicitudYVuelveALaLista()
        {
            var Lista = await AbrirListaAsync("jperez", "clave123");
            var Página = await LlenarAsync(Lista, 10000009, "100000", "24");
            var VM = (SolicitudPréstamoViewModel)Página.BindingContext;
            Botón(Página, "Calcular").SendClicked();
            await Esperar(() => VM.Calculo);
            var Antes = Servidor.Almacén.SolicitudesPréstamos.Count;

            // RespuestaAlerta is the answer the platform helper gives to the next confirmation.
            // false declines, so nothing is saved and the page stays current.
            Plataforma.RespuestaAlerta = false; // "No Acepto"
            VM.GuardarCommand.Execute(null);
            await Esperar(() => Plataforma.ÚltimaAlerta?.Título == "Mensaje de confirmacion");
            Assert.Same(Página, Plataforma.PáginaActual);
            Assert.Equal(Antes, Servidor.Almacén.SolicitudesPréstamos.Count);

            Plataforma.RespuestaAlerta = true; // "Acepto"
            VM.GuardarCommand.Execute(null);
            // Accepting returns to the loan list, and ListaAsync waits for it to reload.
            var Nueva = await ListaAsync();
            var Guardada = Servidor.Almacén.SolicitudesPréstamos.Last();
            Assert.Equal((1001, 10000009, 100000m, (byte)24, VM.Calculo.CuotaMensual), (Guardada.CódigoSocio, Guardada.Tipo, Guardada.Monto, Guardada.Plazo, Guardada.Cuota));

            // The new pending request disables Solicitar for that same type and sets the list's
            // Mensaje.
            Assert.False(Solicitar(Nueva, 10000009).IsEnabled);
            Assert.Equal("Usted tiene una solicitud de Préstamo gerencial pendiente de aprobación.", ((SolicitudPréstamoViewModel)Nueva.BindingContext).Mensaje);
        }

        /// <summary>
        /// The rows cover an unpaid normal loan, a pending request for the same type, and a net
        /// salary too low to cover the loan. Whenever Solicitar is enabled, Mensaje must be null.
        /// </summary>
        [Theory]
        [InlineData("mrodriguez", "maria2026", 10000009, false, "Usted tiene un préstamo normal con balance pendiente")]
        [InlineData("jperez", "clave123", 10000009, true, null)]
        [InlineData("mrodriguez", "maria2026", 10000020, true, null)]
        [InlineData("jperez", "clave123", 10000020, false, "Usted tiene una solicitud de Prestamos de temporada pendiente de aprobación.")]
        [InlineData("jperez", "clave123", 10000011, false, "Usted tiene una solicitud de Préstamo inversión pendiente de aprobación.")]
        [InlineData("pgomez", "pedro88", 10000009, false, "Su sueldo neto disponible (RD$3,000.00) no cubre")]
        public async Task PuedeSolicitarSegúnCréditosOfertaSolicitudesYDisponible(string Usuario, string Clave, int Tipo, bool Puede, string Mensaje)
        {
            var Lista = await AbrirListaAsync(Usuario, Clave);

            Assert.Equal(Puede, Solicitar(Lista, Tipo).IsEnabled);
            var Texto = ((SolicitudPréstamoViewModel)Lista.BindingContext).Mensaje;
            // StartsWith lets the salary message go on past the amount it shows.
            if (Mensaje == null) Assert.Null(Texto); else Assert.StartsWith(Mensaje, Texto);
        }

        [Fact]
        public async Task PuedeCalcularElPréstamoDeTemporadaSoloEnSusEscalones()
        {
            Solicitar(await AbrirListaAsync("mrodriguez", "maria2026"), 10000020).SendClicked();
            var Página = await Esperar(() => Plataforma.PáginaActual as SolicitudPréstamoDetalle);
            var Calcular = Botón(Página, "Calcular");
            Calcular.SendClicked(); // enabled on a fresh page, but with no months nor amount nothing is calculated
            Assert.Null(((SolicitudPréstamoViewModel)Página.BindingContext).Calculo);
            // Index 6 picks a term, so from here Calcular depends on the amount alone.
            Buscar<Picker>(Página).Single().SelectedIndex = 6;
            var Monto = Entrada(Página, "Monto");

            // Select is lazy: each amount is typed and Calcular read only when Assert.Equal
            // enumerates, one after another in order. 5000, 15000 and 30000 enable it; 12500, 2500
            // and 35000 do not.
            var Habilitado = new[] { "5000", "12500", "15000", "2500", "30000", "35000" }
                .Select(M => { Monto.Text = M; return Calcular.IsEnabled; });

            Assert.Equal(new[] { true, false, true, false, true, false }, Habilitado);
        }

        /// <summary>
        /// The rows cover shortened forms (veintiún, un peso, un centavo), cien for an exact
        /// hundred, millón against millones, de pesos after an exact million, and cero pesos.
        /// </summary>
        [Theory]
        [InlineData("1200.50", "mil doscientos pesos con cincuenta centavos")]
        [InlineData("100", "cien pesos")]
        [InlineData("21000", "veintiún mil pesos")]
        [InlineData("31071.21", "treinta y un mil setenta y un pesos con veintiún centavos")]
        [InlineData("112976.34", "ciento doce mil novecientos setenta y seis pesos con treinta y cuatro centavos")]
        [InlineData("2500000", "dos millones quinientos mil pesos")]
        [InlineData("0.99", "cero pesos con noventa y nueve centavos")]
        [InlineData("1", "un peso")]
        [InlineData("5050.01", "cinco mil cincuenta pesos con un centavo")]
        [InlineData("1000000", "un millón de pesos")]
        public void ToTextEscribeElMontoEnPalabras(string Monto, string Texto)
        {
            // InvariantCulture reads the dot as the decimal separator whatever the machine's
            // culture.
            Assert.Equal(Texto, decimal.Parse(Monto, CultureInfo.InvariantCulture).ToText());
        }

        /// <summary>A statement that comes with no credits list, on a server of its own.</summary>
        public class SinCréditos : PruebaApp
        {
            public SinCréditos(ServidorFixture Fixture) : base(Fixture) { }

            [Fact]
            public async Task ElRefinanciadoSeAbreConSuMontoMáximoComoLímite()
            {
                // With Créditos set to null in the store, the member's statement comes back with
                // no credits list.
                Servidor.Almacén.Miembros.Single(M => M.Usuario == "jperez").Créditos = null;
                Tocar(await IngresarAsync("jperez", "clave123"), "SolicitudPrestamo.png");
                var VM = (SolicitudPréstamoViewModel)(await LlenarAsync(await ListaAsync(), 10000009, "100000", "24")).BindingContext;

                // Without credits, the limit for the refinanced type equals its MontoMáximo.
                Assert.Equal(VM.Seleccion.Tipo.MontoMáximo, VM.LimiteCrédito);
            }
        }
    }
}
