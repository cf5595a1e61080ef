/*
 * Checks the account statement: the main page totals and month labels, each list's rows and the
 * detail pages they open, and then the model's totals on its own without any server. The page test
 * reads the lists by the item type of their ItemsSource and reads a row by building it from the
 * list's template. The model tests fill savings and credits the way the server does and check the
 * sums, the ordering and the month labels.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.View;
using Brinebex.CoopApp.ViewModel;
using CoopHost;
using Xamarin.Forms;
using Xunit;

namespace CoopApp.Tests
{
    public class EstadoCuentaTests : PruebaApp
    {
        public EstadoCuentaTests(ServidorFixture Fixture) : base(Fixture) { }

        /// <summary>
        /// Month abbreviations indexed by month minus one. In January the previous label is
        /// therefore Dic of the year before, because AddMonths(-1) also changes the year.
        /// </summary>
        static readonly string[] Meses = { "Ene", "Feb", "Mar", "Abr", "May", "Jun", "Jul", "Ago", "Sep", "Oct", "Nov", "Dic" };

        static string[] Textos(Element Raíz) => Buscar<Label>(Raíz).Select(L => L.Text).ToArray();

        /// <summary>The labels of the row that the list's template builds for that item.</summary>
        static string[] Fila(ListView Lista, object Item)
        {
            // Builds a new cell from the template instead of reading the list's own cells, binds
            // the item, and returns the label texts in layout order.
            var Celda = (ViewCell)Lista.ItemTemplate.CreateContent();
            Celda.BindingContext = Item;
            return Textos(Celda.View);
        }

        [Fact]
        public async Task ElEstadoDeCuentaMuestraLasCuentasConSusTotalesYAbreElDetalleDeCadaUna()
        {
            var Principal = await IngresarAsync("jperez", "clave123");
            Tocar(Principal, "EstadoCuenta.png");
            var Página = await Esperar(() => Plataforma.PáginaActual as Brinebex.CoopApp.View.EstadoCuenta);
            // Waits until Model is set before reading the labels, since an empty page would not
            // yet hold the figures.
            await Esperar(() => ((EstadoCuentaViewModel)Página.BindingContext).Model); // the page is read once it is filled
            // Meses anterior y actual; ahorros: balance 100,500; créditos: capital 40,000, interés 450;
            // deducciones: 3,450 de ahorros + 5,480.77 de créditos.
            var Hoy = DateTime.Today;
            var Esperados = new[] { Meses[Hoy.AddMonths(-1).Month - 1] + " " + Hoy.AddMonths(-1).Year, Meses[Hoy.Month - 1] + " " + Hoy.Year,
                                    "100,500.00", "40,000.00", "450.00", "8,930.77" };
            await Esperar(() => Esperados.All(Textos(Página).Contains));

            var Listas = new[] { typeof(Ahorro), typeof(Crédito), typeof(InterésGanado) }
                .Select(T => Buscar<ListView>(Página).Single(L => L.ItemsSource.GetType().GetGenericArguments()[0] == T)).ToArray();
            var Ahorros = Listas[0].ItemsSource.Cast<Ahorro>().ToArray();
            var Créditos = Listas[1].ItemsSource.Cast<Crédito>().ToArray();
            var Intereses = Listas[2].ItemsSource.Cast<InterésGanado>().ToArray();
            Assert.Equal(new[] { 200101, 200102, 200103 }, Ahorros.Select(A => A.CodigoCuenta));
            // The list is sized to its rows: 3 accounts × 45.
            Assert.Equal(3 * 45, Listas[0].HeightRequest);
            Assert.Equal(new[] { "1,950.00", "1,950.00", "85,000.00", "Aportaciones" }, Fila(Listas[0], Ahorros[0]));
            Assert.Equal(new[] { "2,880.77", "2,880.77", "35,000.00", "408.33", "Préstamo Educativo" }, Fila(Listas[1], Créditos[0]));
            Assert.Equal(new[] { "APORTACIONES", "2024", "3,890.25" }, Fila(Listas[2], Intereses[0]));

            // Selecting a row opens that account's detail page.
            Listas[0].SelectedItem = Ahorros[1];
            var PáginaAhorro = await Esperar(() => Plataforma.PáginaActual as EstadoCuentaAhorro);
            var VmAhorro = (EstadoCuentaAhorroViewModel)PáginaAhorro.BindingContext;
            await Esperar(() => VmAhorro.Model);
            Assert.Equal(6, VmAhorro.Model.Count);
            Assert.Contains("Ahorro Retirable", Textos(PáginaAhorro));

            // HomeBack returns to the same statement page instance, so its lists can be selected
            // again.
            Tocar(PáginaAhorro, "HomeBack.png");
            await Esperar(() => Plataforma.PáginaActual == Página);
            Listas[1].SelectedItem = Créditos[0];
            var PáginaCrédito = await Esperar(() => Plataforma.PáginaActual as EstadoCuentaCreditos);
            // Pagado: 10 descuentos de 2,500 sobre 60,000 otorgados, el último el 30-11-2026.
            await Esperar(() => new[] { "25,000.00", "30-11-2026", "41.67 %" }.All(Textos(PáginaCrédito).Contains));
            Assert.Equal(11, ((EstadoCuentaCreditosViewModel)PáginaCrédito.BindingContext).Model.Count);
        }

        /// <summary>
        /// Listed with Tipo 2 first. The model hands them back ordered by Tipo, as the last
        /// assertion checks.
        /// </summary>
        static Ahorro[] DosAhorros => new[] {
            new Ahorro { Tipo = 2, AplicadoAnterior = 1000, AplicadoActual = 1100, Descuento = 1200, Balance = 10000 },
            new Ahorro { Tipo = 1, AplicadoAnterior = 500, AplicadoActual = 600, Descuento = 700, Balance = 5000 } };

        static Crédito[] UnCrédito => new[] {
            new Crédito { Tipo = 3, AplicadoAnterior = 2000, AplicadoActual = 2100, Descuento = 2200, BalanceCapital = 30000, InterésPendiente = 300 } };

        [Fact]
        public void LasEtiquetasDeLosMesesSeLeenAntesDeLlegarYCortas()
        {
            var Modelo = new Brinebex.CoopApp.Model.EstadoCuenta { DescuentoActualLabel = "Dic" };

            // Setting only the current label leaves the previous one null.
            Assert.Equal((null, "Dic"), (Modelo.DescuentoAnteriorLabel, Modelo.DescuentoActualLabel));
        }

        /// <summary>
        /// Sums for the first row: previous 1,000 + 500 = 1,500, current 1,100 + 600 = 1,700,
        /// deductions 1,200 + 700 = 1,900, balance 10,000 + 5,000 = 15,000. With both present, the
        /// credit adds 2,000, 2,100 and 2,200.
        /// </summary>
        [Theory]
        [InlineData(true, false, 1500, 1700, 1900, 15000, 0)]
        [InlineData(false, true, 2000, 2100, 2200, 0, 30000)]
        [InlineData(true, true, 3500, 3800, 4100, 15000, 30000)]
        public void SummarySumaLosDescuentosDeAhorrosYCréditos(bool ConAhorros, bool ConCréditos, int Anterior, int Actual,
                                                              int Deducciones, int TotalAhorros, int TotalCréditos)
        {
            // Como lo llena el servidor: primero los ahorros, luego los créditos.
            var Modelo = new Brinebex.CoopApp.Model.EstadoCuenta {
                Ahorros = ConAhorros ? new ObservableCollection<Ahorro>(DosAhorros) : null,
                Créditos = ConCréditos ? new ObservableCollection<Crédito>(UnCrédito) : new ObservableCollection<Crédito>() };

            // Savings left null and credits given as an empty list must both count as zero in
            // every total.
            Assert.Equal(Anterior, Modelo.TotalDescuentoAnterior);
            Assert.Equal(Actual, Modelo.TotalDescuentoActual);
            Assert.Equal(Deducciones, Modelo.TotalDeducciones);
            Assert.Equal(TotalAhorros, Modelo.TotalAhorros);
            Assert.Equal(TotalCréditos, Modelo.TotalCréditos);
            Assert.Equal(ConCréditos ? 300 : 0, Modelo.TotalCréditosInterés);
            if (ConAhorros)
                Assert.Equal(new[] { 1, 2 }, Modelo.Ahorros.Select(A => A.Tipo));
        }
    }
}
