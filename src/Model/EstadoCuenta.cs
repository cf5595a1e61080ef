/*
 * Holds one member's account statement as a bindable model: savings, credits, pending invoices,
 * institutions, earned interest, other accounts and salary, each raising PropertyChanged so bound
 * views refresh. Assigning Ahorros or Créditos stores the list sorted by Tipo and then reruns
 * Summary, which rebuilds every deduction total and both list heights from the two lists together.
 * Since Summary reads both lists, the totals cover whichever lists are set so far, and setting the
 * second list completes them. Adding or removing items in a stored collection does not rerun
 * Summary; only assigning a new collection does.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Brinebex.CoopApp.Model{
	/// <summary>
	/// Each setter passes its property name as a string, which must match the property exactly or
	/// bindings will not refresh.
	/// </summary>
	public class EstadoCuenta : INotifyPropertyChanged{
		private Socio _Socio;
		public Socio Socio{
			get {return this._Socio;}
			set {
				this._Socio = value;
				this.OnPropertyChanged("Socio");
			}
		}

		private Ahorro _AhorroSelected;
		public Ahorro AhorroSelected{
			get {return this._AhorroSelected;}
			set {
				this._AhorroSelected = value;
				this.OnPropertyChanged("AhorroSelected");
			}
		}

		private ObservableCollection<Ahorro> _Ahorros;
		public ObservableCollection<Ahorro> Ahorros {
			get {return this._Ahorros;}
			set {
				// A non-empty list is copied into a new collection ordered by Tipo, so the
				// caller's own instance is not the one stored. OrderBy is stable, so items with
				// equal Tipo keep their incoming order. A null or empty value is stored as given.
				if (value != null && value.Count > 0){
					this._Ahorros = new ObservableCollection<Ahorro>(value.OrderBy(O => O.Tipo));
				} else {
					this._Ahorros = value;
				}

				// Summary runs before the Ahorros event, so the totals already match the new list
				// when listeners of Ahorros react.
				Summary();
				this.OnPropertyChanged("Ahorros");
			}
		}
		
		private decimal _TotalAhorros;
		public decimal TotalAhorros {
			get {return this._TotalAhorros;}
			set {
				this._TotalAhorros = value;
				this.OnPropertyChanged("TotalAhorros");
			}
		}

		private Crédito _CréditoSelected;
		public Crédito CréditoSelected {
			get {return this._CréditoSelected;}
			set {
				this._CréditoSelected = value;
				this.OnPropertyChanged("CréditoSelected");
			}
		}

		private ObservableCollection<Crédito> _Créditos;
		public ObservableCollection<Crédito> Créditos {
			get {return this._Créditos;}
			set {
				if (value != null && value.Count > 0){
					this._Créditos = new ObservableCollection<Crédito>(value.OrderBy(O => O.Tipo));
				} else {
					this._Créditos = value;
				}

				// As with Ahorros, totals are recomputed before the Créditos event is raised.
				Summary();
				this.OnPropertyChanged("Créditos");
			}
		}
		

		private decimal _TotalCréditos;
		public decimal TotalCréditos {
			get {return this._TotalCréditos;}
			set {
				this._TotalCréditos = value;
				this.OnPropertyChanged("TotalCréditos");
			}
		}

		private decimal _TotalCréditosInterés;
		public decimal TotalCréditosInterés {
			get {return this._TotalCréditosInterés;}
			set {
				this._TotalCréditosInterés = value;
				this.OnPropertyChanged("TotalCréditosInterés");
			}
		}

		private ObservableCollection<FacturaPendiente> _FacturasPendientes;
		public ObservableCollection<FacturaPendiente> FacturasPendientes {
			get {return this._FacturasPendientes;}
			set {
				this._FacturasPendientes = value;
				this.OnPropertyChanged("FacturasPendientes");
			}
		}
		private ObservableCollection<Institución> _Instituciones;
		public ObservableCollection<Institución> Instituciones {
			get {return this._Instituciones;}
			set {
				this._Instituciones = value;
				this.OnPropertyChanged("Instituciones");
			}
		}
		private ObservableCollection<InterésGanado> _InteresesGanados;
		public ObservableCollection<InterésGanado> InteresesGanados {
			get {return this._InteresesGanados;}
			set {
				this._InteresesGanados = value;
				this.OnPropertyChanged("InteresesGanados");
			}
		}
		private ObservableCollection<OtraCuenta> _OtrasCuentas;
		public ObservableCollection<OtraCuenta> OtrasCuentas {
			get {return this._OtrasCuentas;}
			set {
				this._OtrasCuentas = value;
				this.OnPropertyChanged("OtrasCuentas");
			}
		}
		private Sueldo _Sueldo;
		public Sueldo Sueldo {
			get {return this._Sueldo;}
			set {
				this._Sueldo = value;
				this.OnPropertyChanged("Sueldo");
			}
		}
		/// <summary>
		/// This and the totals below are filled by Summary; values set from outside are overwritten
		/// on its next run.
		/// </summary>
		private decimal _TotalDescuentoAnterior;
		public decimal TotalDescuentoAnterior {
			get {return this._TotalDescuentoAnterior;}
			set {
				this._TotalDescuentoAnterior = value;
				this.OnPropertyChanged("TotalDescuentoAnterior");
			}
		}

		private decimal _TotalDescuentoAnteriorAhorros;
		public decimal TotalDescuentoAnteriorAhorros {
			get {return this._TotalDescuentoAnteriorAhorros;}
			set {
				this._TotalDescuentoAnteriorAhorros = value;
				this.OnPropertyChanged("TotalDescuentoAnteriorAhorros");
			}
		}
		
		private decimal _TotalDescuentoAnteriorCréditos;
		public decimal TotalDescuentoAnteriorCréditos {
			get {return this._TotalDescuentoAnteriorCréditos;}
			set {
				this._TotalDescuentoAnteriorCréditos = value;
				this.OnPropertyChanged("TotalDescuentoAnteriorCréditos");
			}
		}
		private decimal _TotalDescuentoActual;
		public decimal TotalDescuentoActual {
			get {return this._TotalDescuentoActual;}
			set {
				this._TotalDescuentoActual = value;
				this.OnPropertyChanged("TotalDescuentoActual");
			}
		}

		private decimal _TotalDescuentoActualAhorros;
		public decimal TotalDescuentoActualAhorros {
			get {return this._TotalDescuentoActualAhorros;}
			set {
				this._TotalDescuentoActualAhorros = value;
				this.OnPropertyChanged("TotalDescuentoActualAhorros");
			}
		}
		
		private decimal _TotalDescuentoActualCréditos;
		public decimal TotalDescuentoActualCréditos {
			get {return this._TotalDescuentoActualCréditos;}
			set {
				this._TotalDescuentoActualCréditos = value;
				this.OnPropertyChanged("TotalDescuentoActualCréditos");
			}
		}
		private decimal _TotalDeducciones;
		public decimal TotalDeducciones {
			get {return this._TotalDeducciones;}
			set {
				this._TotalDeducciones = value;
				this.OnPropertyChanged("TotalDeducciones");
			}
		}
		private string _DescuentoAnteriorLabel;
		public string DescuentoAnteriorLabel {
			// The getter keeps the first three and last four characters joined by a space, e.g.
			// "abcdefghij" gives "abc ghij". A null value, as bindings may read before it is set,
			// or one shorter than four characters is given as it is.
			get {if (this._DescuentoAnteriorLabel == null || this._DescuentoAnteriorLabel.Length < 4) return this._DescuentoAnteriorLabel;
				return this._DescuentoAnteriorLabel.Substring(0,3) + " " + this._DescuentoAnteriorLabel.Substring(this._DescuentoAnteriorLabel.Length - 4,4);}
			set {
				this._DescuentoAnteriorLabel = value;
				this.OnPropertyChanged("DescuentoAnteriorLabel");
			}
		}
		private string _DescuentoActualLabel;
		public string DescuentoActualLabel{
			// Same shortening rule as DescuentoAnteriorLabel. For lengths four to six the two
			// parts overlap, e.g. "abcde" gives "abc bcde", and "abcd" gives "abc abcd".
			get {if (this._DescuentoActualLabel == null || this._DescuentoActualLabel.Length < 4) return this._DescuentoActualLabel;
				return this._DescuentoActualLabel.Substring(0,3) + " " + this._DescuentoActualLabel.Substring(this._DescuentoActualLabel.Length - 4,4);}
			set {
				this._DescuentoActualLabel = value;
				this.OnPropertyChanged("DescuentoActualLabel");
			}
		}

		/// <summary>
		/// Height for the savings list, set by Summary to 45 per item.
		/// </summary>
		private decimal _AhorrosHeightRequest;
		public decimal AhorrosHeightRequest {
			get {return this._AhorrosHeightRequest;}
			set {
				this._AhorrosHeightRequest = value;
				this.OnPropertyChanged("AhorrosHeightRequest");
			}
		}
		
		/// <summary>
		/// Height for the credits list, set by Summary to 46 per item.
		/// </summary>
		private decimal _CréditosHeightRequest;
		public decimal CréditosHeightRequest {
			get {return this._CréditosHeightRequest;}
			set {
				this._CréditosHeightRequest = value;
				this.OnPropertyChanged("CréditosHeightRequest");
			}
		}

		/// <summary>
		/// Every total and both heights are zeroed first, then summed from each list that has
		/// items.
		/// </summary>
		public void Summary(){
			// Zeroing first means a null or empty list leaves its totals at zero instead of
			// keeping older values. Each assignment raises its own event, so listeners briefly see
			// zeros before the sums arrive.
			TotalDescuentoAnterior = 0;
			TotalDescuentoAnteriorAhorros = 0;
			TotalDescuentoAnteriorCréditos = 0;
			TotalDescuentoActual = 0;
			TotalDescuentoActualAhorros = 0;
			TotalDescuentoActualCréditos = 0;
			TotalDeducciones = 0;
			TotalAhorros = 0;
			AhorrosHeightRequest = 0;
			TotalCréditos = 0;
			TotalCréditosInterés = 0;
			CréditosHeightRequest = 0;
			// Any() is only reached when Ahorros is not null, so the null check must come first.
			if (Ahorros != null && Ahorros.Any()){
				TotalDescuentoAnteriorAhorros = Ahorros.Select(S => S.AplicadoAnterior).Sum();
				TotalDescuentoActualAhorros = Ahorros.Select(S => S.AplicadoActual).Sum();
				TotalAhorros = Ahorros.Select(S => S.Balance).Sum();
				// TotalDeducciones starts from the savings discounts here and the credit discounts
				// are added to it below; if there are no savings it stays at zero and only credits
				// are added.
				TotalDeducciones = Ahorros.Select(S => S.Descuento).Sum();
				// Example: three savings give a height of 3 * 45 = 135.
				AhorrosHeightRequest = Ahorros.Count * 45;
			}
			if (Créditos != null && Créditos.Any()){
				TotalDescuentoAnteriorCréditos = Créditos.Select(S => S.AplicadoAnterior).Sum();
				TotalDescuentoActualCréditos = Créditos.Select(S => S.AplicadoActual).Sum();
				// TotalCréditos sums capital balance only; pending interest is kept apart in
				// TotalCréditosInterés.
				TotalCréditos = Créditos.Select(S => S.BalanceCapital).Sum();
				TotalCréditosInterés = Créditos.Select(S => S.InterésPendiente).Sum();
				// Example: savings discounts of 40 and credit discounts of 60 and 25 give
				// TotalDeducciones = 40 + 85 = 125.
				TotalDeducciones = TotalDeducciones + Créditos.Select(S => S.Descuento).Sum();
				// Example: two credits give a height of 2 * 46 = 92.
				CréditosHeightRequest = Créditos.Count * 46;
			}

			// The combined totals are taken after both blocks, so they hold whether either list
			// was empty. Example: 100 from savings and 250 from credits give 350.
			TotalDescuentoAnterior = TotalDescuentoAnteriorAhorros + TotalDescuentoAnteriorCréditos;
			TotalDescuentoActual = TotalDescuentoActualAhorros + TotalDescuentoActualCréditos;
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The handler is copied to a local first so that a subscriber removed between the null
		/// check and the call cannot leave a null delegate to invoke.
		/// </summary>
		private void OnPropertyChanged(string PropertyName){
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null){
				handler(this, new PropertyChangedEventArgs(PropertyName));
			}
		}
	}
}
