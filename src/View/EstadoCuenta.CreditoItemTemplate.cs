/*
 * Builds the cell used for each credit row of the account statement list. LoadDataTemplate calls
 * CrearCeldaEstadoCuenta, which lays out a two-row, four-column grid. Row 0 holds a header
 * spanning all columns with an icon and the bound TipoDescripcion. Row 1 holds four right-aligned
 * amounts, each made by CrearMonto from a property path and a column index.
 */
using Xamarin.Forms;
namespace Brinebex.CoopApp.View
{
    public partial class EstadoCuenta : ContentPage
    {
        /// <summary>
        /// Hands out the credit rows of the statement's list.
        /// </summary>
        private sealed class CreditoItemTemplate
        {
            internal object[] parentValues;
            internal EstadoCuenta root;

            /// <summary>
            /// Builds a new cell on every call, so rows never share view instances.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return CrearCeldaEstadoCuenta();
            }
        }

        private static ViewCell CrearCeldaEstadoCuenta()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // All four columns weigh 25 stars, so each takes a quarter of the width; only their
            // ratio matters.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            var encabezado = new StackLayout { Orientation = StackOrientation.Horizontal };
            encabezado.Children.Add(new Image
            {
                Source = ImageSource.FromFile("GridSelector.png"),
                WidthRequest = 15,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            });
            var tipo = new Label { HorizontalTextAlignment = TextAlignment.Start };
            tipo.SetBinding(Label.TextProperty, new Binding("TipoDescripcion"));
            encabezado.Children.Add(tipo);

            var marco = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                CornerRadius = 2f,
                BackgroundColor = Color.WhiteSmoke,
                Content = encabezado
            };
            // Row 0 with a span of 4 puts the header full width above the amounts.
            Grid.SetRow(marco, 0);
            Grid.SetColumnSpan(marco, 4);
            grid.Children.Add(marco);

            // Each path's column index sets the left-to-right order: previous applied, current
            // applied, capital balance, then pending interest.
            grid.Children.Add(CrearMonto("AplicadoAnterior", 0));
            grid.Children.Add(CrearMonto("AplicadoActual", 1));
            grid.Children.Add(CrearMonto("BalanceCapital", 2));
            grid.Children.Add(CrearMonto("InterésPendiente", 3));

            return new ViewCell { View = grid };
        }

        private static Label CrearMonto(string ruta, int columna)
        {
            var label = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.End
            };
            // Row 1 puts every amount under the header; only the column varies between calls.
            Grid.SetRow(label, 1);
            Grid.SetColumn(label, columna);
            // The "{0:N}" format adds group separators and the culture's default decimals, so
            // 1234.5 shows as "1,234.50" under en-US.
            label.SetBinding(Label.TextProperty, new Binding(ruta, stringFormat: "{0:N}"));
            return label;
        }
    }
}
