/*
 * Builds one row of the interest-earned list: a three-column grid showing the item's Tipo, the
 * year of its Fecha and its Monto in N format, wrapped in a ViewCell. The page assigns
 * parentValues and root before hooking LoadDataTemplate into the list's DataTemplate.
 */
namespace Brinebex.CoopApp.View {
    using Xamarin.Forms;
    
    
	public partial class EstadoCuenta {
		private sealed partial class InteresItemTemplate {
			internal object[] parentValues;
			internal EstadoCuenta root;

			/// <summary>
			/// The list calls this once for each cell it creates, so every row gets its own fresh
			/// grid and labels.
			/// </summary>
			internal object LoadDataTemplate() {
				Xamarin.Forms.Grid grid = new Xamarin.Forms.Grid();
				// Star widths split the row 65:15:20, e.g. a 300-unit row gives 195, 45 and 60.
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(65, Xamarin.Forms.GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(15, Xamarin.Forms.GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(20, Xamarin.Forms.GridUnitType.Star) });

				Xamarin.Forms.Label tipo = new Xamarin.Forms.Label();
				Xamarin.Forms.Grid.SetColumn(tipo, 0);
				tipo.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("Tipo"));
				// Micro is the smallest of the platform's named font sizes.
				tipo.FontSize = Xamarin.Forms.Device.GetNamedSize(Xamarin.Forms.NamedSize.Micro, typeof(Xamarin.Forms.Label));
				tipo.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
				grid.Children.Add(tipo);

				Xamarin.Forms.Label fecha = new Xamarin.Forms.Label();
				Xamarin.Forms.Grid.SetColumn(fecha, 1);
				fecha.FontSize = Xamarin.Forms.Device.GetNamedSize(Xamarin.Forms.NamedSize.Micro, typeof(Xamarin.Forms.Label));
				// Only the four-digit year of the bound date is shown.
				fecha.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("Fecha", stringFormat: "{0:yyyy}"));
				fecha.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;
				grid.Children.Add(fecha);

				Xamarin.Forms.Label monto = new Xamarin.Forms.Label();
				Xamarin.Forms.Grid.SetColumn(monto, 2);
				monto.FontSize = Xamarin.Forms.Device.GetNamedSize(Xamarin.Forms.NamedSize.Micro, typeof(Xamarin.Forms.Label));
				monto.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("Monto", stringFormat: "{0:N}"));
				monto.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End;
				grid.Children.Add(monto);

				Xamarin.Forms.ViewCell vc = new Xamarin.Forms.ViewCell();
				vc.View = grid;
				return vc;
			}
		}
	}
}
