/*
 * Builds the account statement page in code: a header with a title and a tappable home icon, then
 * a scrolling stack of framed sections for savings, credits, interest earned and overall totals.
 * Every changing value is bound to a Model.* path on the page's BindingContext, amounts use the N
 * format, and each list gets its row layout from a nested loader that is handed the chain of
 * ancestors up to this page.
 */
#pragma warning disable 109

using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Brinebex.CoopApp.View {
	public partial class EstadoCuenta : global::Xamarin.Forms.ContentPage {
		/// <summary>
		/// When a XAML resource or file provider returns content for this page, the tree is loaded
		/// from XAML at runtime instead and the code-built layout below is skipped.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent() {
			if (ResourceLoader.ResourceProvider != null && ResourceLoader.ResourceProvider(global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Brinebex.CoopApp.View.EstadoCuenta)).Assembly.GetName(), "View/EstadoCuenta.xaml") != null)
			{ __InitComponentRuntime (); return; }
			if (XamlLoader.XamlFileProvider != null && XamlLoader.XamlFileProvider(base.GetType ()) != null)
			{ __InitComponentRuntime (); return; }

			var textColor = Color.FromRgb (2, 45, 65);
			var smallFontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label));

			var rootGrid = new Grid ();
			rootGrid.Style = FindStyle ("MainContainer");
			rootGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });

			var headerImage = new Image {
				Source = ImageSource.FromFile ("MenuPrincipal.png"),
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Aspect = Aspect.AspectFit
			};
			Grid.SetColumn (headerImage, 0);
			rootGrid.Children.Add (headerImage);

			var headerGrid = new Grid ();
			Grid.SetRow (headerGrid, 0);
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (40) });
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (40) });

			var titleLabel = new Label { Text = "ESTADO DE CUENTA " };
			Grid.SetColumn (titleLabel, 1);
			titleLabel.Style = FindStyle ("Title");
			headerGrid.Children.Add (titleLabel);

			var homeImage = new Image {
				Source = ImageSource.FromFile ("HomeMenu.png"),
				WidthRequest = 35.0,
				HeightRequest = 35.0,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				TranslationX = -5.0
			};
			Grid.SetColumn (homeImage, 2);
			var homeTap = new TapGestureRecognizer ();
			homeTap.Tapped += GoToHomeClick;
			homeImage.GestureRecognizers.Add (homeTap);
			headerGrid.Children.Add (homeImage);
			rootGrid.Children.Add (headerGrid);

			var scrollView = new ScrollView {
				Margin = new Thickness (0.0),
				Padding = new Thickness (0.0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = ScrollOrientation.Vertical
			};
			Grid.SetRow (scrollView, 1);

			var stack = new StackLayout {
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness (0, 2, 0, 0),
				HorizontalOptions = LayoutOptions.Start
			};

			// Ahorros
			var ahorrosFrame = new Frame {
				CornerRadius = 5f,
				Margin = new Thickness (5, 2),
				Padding = new Thickness (0)
			};
			var ahorrosGrid = new Grid ();
			for (int i = 0; i < 5; i++)
				ahorrosGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			var ahorrosTitle = new Label { Text = "Ahorros" };
			Grid.SetRow (ahorrosTitle, 0);
			ahorrosTitle.Style = FindStyle ("SubTitle");
			ahorrosGrid.Children.Add (ahorrosTitle);

			var ahorrosLine = new BoxView ();
			Grid.SetRow (ahorrosLine, 1);
			ahorrosGrid.Children.Add (ahorrosLine);

			var ahorrosHeader = new Grid {
				Margin = new Thickness (2, 0),
				Padding = new Thickness (0)
			};
			Grid.SetRow (ahorrosHeader, 2);
			ahorrosHeader.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			for (int i = 0; i < 3; i++)
				ahorrosHeader.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (33, GridUnitType.Star) });

			var ahorrosAnteriorHeader = new Label { HorizontalTextAlignment = TextAlignment.End, TextColor = textColor };
			Grid.SetRow (ahorrosAnteriorHeader, 0);
			Grid.SetColumn (ahorrosAnteriorHeader, 0);
			ahorrosAnteriorHeader.SetBinding (Label.TextProperty, new Binding ("Model.DescuentoAnteriorLabel"));
			ahorrosHeader.Children.Add (ahorrosAnteriorHeader);

			var ahorrosActualHeader = new Label { HorizontalTextAlignment = TextAlignment.End, TextColor = textColor };
			Grid.SetRow (ahorrosActualHeader, 0);
			Grid.SetColumn (ahorrosActualHeader, 1);
			ahorrosActualHeader.SetBinding (Label.TextProperty, new Binding ("Model.DescuentoActualLabel"));
			ahorrosHeader.Children.Add (ahorrosActualHeader);

			var ahorrosBalanceHeader = new Label {
				Text = "Balance",
				HorizontalTextAlignment = TextAlignment.End,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				TextColor = textColor
			};
			Grid.SetRow (ahorrosBalanceHeader, 0);
			Grid.SetColumn (ahorrosBalanceHeader, 2);
			ahorrosHeader.Children.Add (ahorrosBalanceHeader);
			ahorrosGrid.Children.Add (ahorrosHeader);

			var ahorrosList = new ListView {
				Margin = new Thickness (2, 0),
				SeparatorColor = Color.Green,
				HasUnevenRows = true,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow (ahorrosList, 3);
			ahorrosList.SetBinding (ListView.ItemsSourceProperty, new Binding ("Model.Ahorros"));
			ahorrosList.SetBinding (ListView.SelectedItemProperty, new Binding ("Model.AhorroSelected"));
			ahorrosList.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Model.AhorrosHeightRequest"));
			var ahorrosTemplate = new DataTemplate ();
			var ahorrosTemplateLoader = new AhorroItemTemplate ();
			ahorrosTemplateLoader.parentValues = new object[] { ahorrosTemplate, ahorrosList, ahorrosGrid, ahorrosFrame, stack, scrollView, rootGrid, this };
			ahorrosTemplateLoader.root = this;
			((IDataTemplate)ahorrosTemplate).LoadTemplate = ahorrosTemplateLoader.LoadDataTemplate;
			ahorrosList.ItemTemplate = ahorrosTemplate;
			ahorrosGrid.Children.Add (ahorrosList);

			var ahorrosTotals = new Grid {
				Margin = new Thickness (2, 0),
				BackgroundColor = Color.Silver,
				Padding = new Thickness (0)
			};
			Grid.SetRow (ahorrosTotals, 4);
			ahorrosTotals.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			for (int i = 0; i < 3; i++)
				ahorrosTotals.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (33, GridUnitType.Star) });
			ahorrosTotals.Children.Add (CreateAmountLabel (0, 0, smallFontSize, "Model.TotalDescuentoAnteriorAhorros", textColor));
			ahorrosTotals.Children.Add (CreateAmountLabel (0, 1, smallFontSize, "Model.TotalDescuentoActualAhorros", textColor));
			ahorrosTotals.Children.Add (CreateAmountLabel (0, 2, smallFontSize, "Model.TotalAhorros", textColor));
			ahorrosGrid.Children.Add (ahorrosTotals);

			ahorrosFrame.Content = ahorrosGrid;
			stack.Children.Add (ahorrosFrame);

			// Créditos
			var creditosFrame = new Frame {
				CornerRadius = 5f,
				Margin = new Thickness (5),
				Padding = new Thickness (0)
			};
			var creditosGrid = new Grid ();
			for (int i = 0; i < 5; i++)
				creditosGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			var creditosTitle = new Label { Text = "Créditos" };
			Grid.SetRow (creditosTitle, 0);
			creditosTitle.Style = FindStyle ("SubTitle");
			creditosGrid.Children.Add (creditosTitle);

			var creditosLine = new BoxView { HeightRequest = 1.0 };
			Grid.SetRow (creditosLine, 1);
			creditosGrid.Children.Add (creditosLine);

			var creditosHeader = new Grid {
				Margin = new Thickness (2, 0),
				Padding = new Thickness (0)
			};
			Grid.SetRow (creditosHeader, 2);
			creditosHeader.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			for (int i = 0; i < 4; i++)
				creditosHeader.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (25, GridUnitType.Star) });
			creditosHeader.Children.Add (CreateHeaderLabel (0, 0, smallFontSize, textColor, "Model.DescuentoAnteriorLabel", null));
			creditosHeader.Children.Add (CreateHeaderLabel (0, 1, smallFontSize, textColor, "Model.DescuentoActualLabel", null));
			creditosHeader.Children.Add (CreateHeaderLabel (0, 2, smallFontSize, textColor, null, "Balance capital"));
			creditosHeader.Children.Add (CreateHeaderLabel (0, 3, smallFontSize, textColor, null, "Balance interés"));
			creditosGrid.Children.Add (creditosHeader);

			var creditosList = new ListView {
				Margin = new Thickness (2, 0),
				SeparatorColor = Color.Green,
				HasUnevenRows = true,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow (creditosList, 3);
			creditosList.SetBinding (ListView.ItemsSourceProperty, new Binding ("Model.Créditos"));
			creditosList.SetBinding (ListView.SelectedItemProperty, new Binding ("Model.CréditoSelected"));
			creditosList.SetBinding (VisualElement.HeightRequestProperty, new Binding ("Model.CréditosHeightRequest"));
			var creditosTemplate = new DataTemplate ();
			var creditosTemplateLoader = new CreditoItemTemplate ();
			creditosTemplateLoader.parentValues = new object[] { creditosTemplate, creditosList, creditosGrid, creditosFrame, stack, scrollView, rootGrid, this };
			creditosTemplateLoader.root = this;
			((IDataTemplate)creditosTemplate).LoadTemplate = creditosTemplateLoader.LoadDataTemplate;
			creditosList.ItemTemplate = creditosTemplate;
			creditosGrid.Children.Add (creditosList);

			var creditosTotals = new Grid {
				Margin = new Thickness (2, 0),
				BackgroundColor = Color.Silver,
				Padding = new Thickness (0)
			};
			Grid.SetRow (creditosTotals, 4);
			creditosTotals.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			for (int i = 0; i < 4; i++)
				creditosTotals.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (25, GridUnitType.Star) });
			creditosTotals.Children.Add (CreateAmountLabel (0, 0, smallFontSize, "Model.TotalDescuentoAnteriorCréditos", textColor));
			creditosTotals.Children.Add (CreateAmountLabel (0, 1, smallFontSize, "Model.TotalDescuentoActualCréditos", textColor));
			creditosTotals.Children.Add (CreateAmountLabel (0, 2, smallFontSize, "Model.TotalCréditos", textColor));
			creditosTotals.Children.Add (CreateAmountLabel (0, 3, smallFontSize, "Model.TotalCréditosInterés", textColor));
			creditosGrid.Children.Add (creditosTotals);

			creditosFrame.Content = creditosGrid;
			stack.Children.Add (creditosFrame);

			// Intereses ganados
			var interesesFrame = new Frame {
				CornerRadius = 5f,
				Margin = new Thickness (5),
				Padding = new Thickness (5),
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			var interesesList = new ListView {
				SeparatorColor = Color.Green,
				HasUnevenRows = true,
				HeightRequest = 45.0
			};
			interesesList.SetBinding (ListView.ItemsSourceProperty, new Binding ("Model.InteresesGanados"));
			var interesesTemplate = new DataTemplate ();
			var interesesTemplateLoader = new InteresItemTemplate ();
			interesesTemplateLoader.parentValues = new object[] { interesesTemplate, interesesList, interesesFrame, stack, scrollView, rootGrid, this };
			interesesTemplateLoader.root = this;
			((IDataTemplate)interesesTemplate).LoadTemplate = interesesTemplateLoader.LoadDataTemplate;
			interesesList.ItemTemplate = interesesTemplate;
			interesesFrame.Content = interesesList;
			stack.Children.Add (interesesFrame);

			// Totales
			var totalesFrame = new Frame {
				CornerRadius = 5f,
				Margin = new Thickness (5),
				BackgroundColor = Color.Silver,
				Padding = new Thickness (5),
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			var totalesGrid = new Grid {
				Margin = new Thickness (2, 0),
				Padding = new Thickness (0)
			};
			Grid.SetRow (totalesGrid, 0);
			totalesGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			totalesGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			totalesGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (10, GridUnitType.Star) });
			totalesGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (30, GridUnitType.Star) });
			totalesGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (30, GridUnitType.Star) });
			totalesGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (30, GridUnitType.Star) });

			var calculatorImage = new Image {
				WidthRequest = 40.0,
				HeightRequest = 40.0,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Source = ImageSource.FromFile ("AccessoriesCalculator.png")
			};
			Grid.SetRow (calculatorImage, 0);
			Grid.SetRowSpan (calculatorImage, 2);
			Grid.SetColumn (calculatorImage, 0);
			totalesGrid.Children.Add (calculatorImage);

			totalesGrid.Children.Add (CreateHeaderLabel (0, 1, smallFontSize, Color.White, "Model.DescuentoAnteriorLabel", null));
			totalesGrid.Children.Add (CreateHeaderLabel (0, 2, smallFontSize, Color.White, "Model.DescuentoActualLabel", null));
			totalesGrid.Children.Add (CreateHeaderLabel (0, 3, smallFontSize, Color.White, null, "Descuento"));
			totalesGrid.Children.Add (CreateAmountLabel (1, 1, smallFontSize, "Model.TotalDescuentoAnterior", Color.White));
			totalesGrid.Children.Add (CreateAmountLabel (1, 2, smallFontSize, "Model.TotalDescuentoActual", Color.White));
			totalesGrid.Children.Add (CreateAmountLabel (1, 3, smallFontSize, "Model.TotalDeducciones", Color.White));

			totalesFrame.Content = totalesGrid;
			stack.Children.Add (totalesFrame);

			scrollView.Content = stack;
			rootGrid.Children.Add (scrollView);
			this.SetValue (global::Xamarin.Forms.ContentPage.ContentProperty, rootGrid);
		}

		private void __InitComponentRuntime () {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (global::Brinebex.CoopApp.View.EstadoCuenta));
		}

		/// <summary>
		/// Builds a right-aligned header cell; a non-null bindingPath wins and text is ignored, so
		/// pass null for the path to show fixed text.
		/// </summary>
		private static Label CreateHeaderLabel (int row, int column, double fontSize, Color color, string bindingPath, string text) {
			var label = new Label { FontSize = fontSize };
			Grid.SetRow (label, row);
			Grid.SetColumn (label, column);
			if (bindingPath != null)
				label.SetBinding (Label.TextProperty, new Binding (bindingPath));
			else
				label.Text = text;
			label.HorizontalTextAlignment = TextAlignment.End;
			label.VerticalTextAlignment = TextAlignment.Center;
			label.TextColor = color;
			return label;
		}

		/// <summary>
		/// Unlike CreateHeaderLabel it always binds; there is no fixed-text form.
		/// </summary>
		private static Label CreateAmountLabel (int row, int column, double fontSize, string bindingPath, Color color) {
			var label = new Label { FontSize = fontSize };
			Grid.SetRow (label, row);
			Grid.SetColumn (label, column);
			// "{0:N}" renders bound amounts with the current culture's group separators and two
			// decimals, e.g. 1234.5 shows as 1,234.50.
			label.SetBinding (Label.TextProperty, new Binding (bindingPath, stringFormat: "{0:N}"));
			label.HorizontalTextAlignment = TextAlignment.End;
			label.VerticalTextAlignment = TextAlignment.Center;
			label.TextColor = color;
			return label;
		}

		/// <summary>
		/// Page resources are searched before application resources, so a page style overrides an
		/// app style with the same key; a missing key throws rather than leaving the element
		/// unstyled.
		/// </summary>
		private Style FindStyle (string key) {
			object value;
			// A value under the key that is not a Style makes the cast throw.
			if (Resources != null && Resources.TryGetValue (key, out value))
				return (Style)value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return (Style)value;
			throw new InvalidOperationException (string.Format ("StaticResource not found for key {0}", key));
		}
	}
}
