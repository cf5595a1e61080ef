/*
 * Builds the list cell for savings rows of the account statement: a grid whose first row is a
 * tinted header with an icon and the bound type description, and whose second row holds three
 * right-aligned amounts. The nested template class hands out a new cell on each LoadDataTemplate
 * call, and CreateAmountLabel places each amount in its column.
 */
using Xamarin.Forms;
namespace Brinebex.CoopApp.View
{
	public partial class EstadoCuenta : ContentPage
	{
		/// <summary>
		/// Hands out the savings rows of the statement's list.
		/// </summary>
		sealed class AhorroItemTemplate
		{
			internal object[] parentValues;
			internal EstadoCuenta root;

			internal object LoadDataTemplate ()
			{
				// Each call builds a new cell, so rows never share view instances.
				return CreateAhorroCell ();
			}
		}

		static ViewCell CreateAhorroCell ()
		{
			var grid = new Grid ();
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			// Equal star weights give each of the three columns a third of the width.
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (33, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (33, GridUnitType.Star) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (33, GridUnitType.Star) });

			var header = new StackLayout { Orientation = StackOrientation.Horizontal };
			header.Children.Add (new Image {
				Source = ImageSource.FromFile ("GridSelector.png"),
				WidthRequest = 15,
				HeightRequest = 15,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			});
			var tipoLabel = new Label { HorizontalTextAlignment = TextAlignment.Start };
			tipoLabel.SetBinding (Label.TextProperty, new Binding ("TipoDescripcion"));
			header.Children.Add (tipoLabel);

			var frame = new Frame {
				Margin = new Thickness (0),
				Padding = new Thickness (0),
				CornerRadius = 2f,
				BackgroundColor = Color.WhiteSmoke,
				Content = header
			};
			Grid.SetRow (frame, 0);
			// The header spans all three columns so it sits above every amount.
			Grid.SetColumnSpan (frame, 3);
			grid.Children.Add (frame);

			grid.Children.Add (CreateAmountLabel ("AplicadoAnterior", 0));
			grid.Children.Add (CreateAmountLabel ("AplicadoActual", 1));
			grid.Children.Add (CreateAmountLabel ("Balance", 2));

			return new ViewCell { View = grid };
		}

		static Label CreateAmountLabel (string path, int column)
		{
			var label = new Label {
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label)),
				HorizontalTextAlignment = TextAlignment.End
			};
			Grid.SetRow (label, 1);
			Grid.SetColumn (label, column);
			// The "{0:N}" format adds group separators and two decimals in the current culture, so
			// 1234.5 shows as 1,234.50 under en-US.
			label.SetBinding (Label.TextProperty, new Binding (path, stringFormat: "{0:N}"));
			return label;
		}
	}
}
