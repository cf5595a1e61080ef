/*
 * Checks the loan calculator both through its page and by calling the calculator service against
 * the test server. The page tests fill the type picker and the two entries, run Calcular, wait for
 * the server's figures among the page's labels and open the amortization list. The service tests
 * check the invariants of each schedule: one row per month, capital adding up to the amount, first
 * interest from the annual rate, strictly falling balance ending at zero. Rejected input returns
 * null and leaves the server's message in Constants.ExceptionMessageAsync.
 */
using System.Linq;
using System.Threading.Tasks;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Service;
using Brinebex.CoopApp.ViewModel;
using CoopHost;
using Xamarin.Forms;
using Xunit;
using Amortización = Brinebex.CoopApp.View.Amortización;
using Calculadora = Brinebex.CoopApp.View.Calculadora;

namespace CoopApp.Tests
{
    public class CalculadoraTests : PruebaApp
    {
        public CalculadoraTests(ServidorFixture Fixture) : base(Fixture) { }

        static string[] Textos(Element Raíz) => Buscar<Label>(Raíz).Select(L => L.Text).ToArray();

        static void Llenar(Calculadora Página, int Tipo, string Meses, string Monto)
        {
            // Tipo is the picker index; -1 leaves nothing selected.
            Buscar<Picker>(Página).Single().SelectedIndex = Tipo;
            Entrada(Página, "Meses").Text = Meses;
            Entrada(Página, "Monto").Text = Monto;
        }

        [Fact]
        public async Task LaCalculadoraMuestraElCálculoDelServidorYSuAmortización()
        {
            var Principal = await IngresarAsync("jperez", "clave123");
            Tocar(Principal, "calculadora.png");
            var Página = await Esperar(() => Plataforma.PáginaActual as Calculadora);

            // Préstamo gerencial (12 % anual), 12 meses, 24,000: cuota fija 2,132.37.
            Llenar(Página, 1, "12", "24000");
            // The trailing letter is rejected and Monto keeps 24000.
            Entrada(Página, "Monto").Text = "24000x";
            Assert.Equal("24000", ((CalculadoraViewModel)Página.BindingContext).Monto);
            Botón(Página, "Calcular").Command.Execute(null);

            // Capital mayor 2,111.26 + interés mayor 240 = 2,351.26; interés 1,588.44 (12 × 2,132.37 − 24,000).
            var Esperados = new[] { "2,111.26", "240.00", "2,351.26", "12%", "1,588.44", "25,588.44" };
            // Passes once every expected figure appears among the labels, in any order.
            await Esperar(() => Esperados.All(Textos(Página).Contains));

            Botón(Página, "Amortización").Command.Execute(null);
            var Amortización = await Esperar(() => Plataforma.PáginaActual as Amortización);
            var Filas = Buscar<ListView>(Amortización).Single().ItemsSource.Cast<TransacciónCalculadora>().ToArray();
            // Twelve rows numbered 1 to 12, the last one paying the balance off to zero.
            Assert.Equal(Enumerable.Range(1, 12), Filas.Select(F => F.Índice));
            Assert.Equal(0, Filas.Last().Balance);
        }

        [Theory]
        [InlineData(1, "12", "24000", true)]
        [InlineData(1, "12", "abc", false)]
        [InlineData(1, "256", "24000", false)]
        [InlineData(-1, "12", "24000", false)]
        public void CalcularSeHabilitaSoloConTipoPlazoYMontoVálidos(int Tipo, string Meses, string Monto, bool Habilitado)
        {
            IniciarApp();
            var Página = new Calculadora();
            Llenar(Página, Tipo, Meses, Monto);

            // Checks CanExecute, so the command itself rejects bad input, not only the button.
            Assert.Equal(Habilitado, Botón(Página, "Calcular").Command.CanExecute(null));
        }

        [Theory]
        [InlineData(10000000, 36, 50000, 18)]
        [InlineData(10000011, 120, 100000, 18)]
        [InlineData(10000009, 1, 5000, 12)]
        public async Task ElServidorAmortizaElMontoEnUnaFilaPorMesHastaBalanceCero(int Tipo, byte Plazo, int Monto, int Tasa)
        {
            await IngresarAsync("jperez", "clave123");

            var Cálculo = await new CalculadoraService(false).Search(Tipo, Plazo, Monto);

            var Filas = Cálculo.Transacciones;
            Assert.Equal(Plazo, Filas.Count);
            Assert.Equal(Monto, Filas.Sum(F => F.MontoCapital));
            // The first month's interest is the whole amount at the monthly rate: 50,000 × 18 /
            // 1200 = 750.00.
            Assert.Equal(System.Math.Round(Monto * Tasa / 1200m, 2), Filas[0].PagoInterés);
            Assert.All(Filas, F => Assert.Equal(Tasa, F.TasaInterés));
            // Pairs each row with the one before it, so every balance must be strictly lower than
            // the previous one.
            Assert.All(Filas.Skip(1).Zip(Filas), P => Assert.True(P.First.Balance < P.Second.Balance));
            Assert.Equal(0, Filas.Last().Balance);
        }

        [Theory]
        [InlineData(10000000, 0, 50000, "El plazo debe estar entre 1 y 255 meses")]
        [InlineData(10000000, 12, 0, "El monto debe ser mayor que cero")]
        [InlineData(99, 12, 50000, "El tipo de préstamo 99 no existe")]
        public async Task ElServidorRechazaUnCálculoSinPlazoMontoOTipo(int Tipo, byte Plazo, int Monto, string Mensaje)
        {
            await IngresarAsync("jperez", "clave123");

            // A rejected calculation returns null, and the server's text is left in
            // Constants.ExceptionMessageAsync.
            Assert.Null(await new CalculadoraService(false).Search(Tipo, Plazo, Monto));
            Assert.Equal(Mensaje, Constants.ExceptionMessageAsync);
        }
    }
}
