/*
 * Fills an embedded HTML promissory-note template with the loan total (as digits and as text),
 * today's date with a Spanish month name, the loan type and the member's details, then shows it in
 * a web view; the two handlers either replace the app's main page or close this modal page.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brinebex.CoopApp.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Pagare : ContentPage
	{
		/// <summary>
		/// Supplies the Calculo and Seleccion values that Load reads.
		/// </summary>
		SolicitudPréstamoViewModel _Model;
		public Pagare(SolicitudPréstamoViewModel Model)
		{
			InitializeComponent ();
			_Model = Model;
			BindingContext = _Model;

			Load();
		}

		void GoToBack(object sender, EventArgs e)
		{
			// Replaces the whole main page rather than popping back.
			Xamarin.Forms.Application.Current.MainPage = new CoopApp.View.SolicitudPréstamo();
		}

		void Load()
		{
			string html = ResourceLoader.GetEmbeddedResourceString("Pagare.html");
			DateTime now = DateTime.Now;
			int day = now.Day;
			// The empty first entry lets Month (1–12) index directly, so March gives months[3],
			// "Marzo".
			string[] months = new string[] { "", "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio",
				"Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };
			string month = months[now.Month];
			int year = now.Year;

			// For example, 12345.5 becomes "12,345.50", with separators taken from the current
			// culture.
			html = html.Replace("[AMOUNT]", _Model.Calculo.TotalPagar.ToString("###,##0.00"));
			html = html.Replace("[DAY]", day.ToString());
			html = html.Replace("[MONTH]", month);
			html = html.Replace("[YEAR]", year.ToString());
			html = html.Replace("[AMOUNTTOTEXT]", _Model.Calculo.TotalPagar.ToText());
			html = html.Replace("[TYPE]", _Model.Seleccion.Tipo.Descripción);
			html = html.Replace("[CODE]", Constants.Socio.Código.ToString());
			html = html.Replace("[DISTRICT]", Constants.Socio.DistritoCooperativo);
			html = html.Replace("[ID]", Constants.Socio.Cédula);
			html = html.Replace("[NAME]", Constants.Socio.Nombre);

			var htmlSrc = new HtmlWebViewSource();
			htmlSrc.Html = html;
			this.PagareWebView.Source = htmlSrc;
		}

		void GoToHomeClick(object sender, EventArgs e)
		{
			// The pop is not awaited.
			this.Navigation.PopModalAsync();
		}
	}
}
