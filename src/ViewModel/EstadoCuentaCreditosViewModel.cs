/*
 * Loads the transactions of the chosen credit account and derives a payment summary from them:
 * total paid and the date of the last payroll deduction from the rows, and the percentage paid
 * from a separate scalar query. The summary is computed only when the list contains disbursement
 * rows with a positive total.
 */
using System;
using System.Linq;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.ObjectModel;
using Brinebex.CoopApp.Service;

namespace Brinebex.CoopApp.ViewModel
{
    public class EstadoCuentaCreditosViewModel : ViewModelBase<Transacción>
    {
		private ObservableCollection<Transacción> _Model;
		public ObservableCollection<Transacción> Model
		{
			get { return _Model; }
			set
			{
				_Model = value;
				OnPropertyChanged("Model");
			}
		}

		private Crédito _Cuenta;
		public Crédito Cuenta
		{
			get { return _Cuenta; }
			set
			{
				_Cuenta = value;
				OnPropertyChanged("Cuenta");
			}
		}

		private DateTime _FechaUltimoDescuento;
		public DateTime FechaUltimoDescuento
		{
			get { return _FechaUltimoDescuento; }
			set
			{
				_FechaUltimoDescuento = value;
				OnPropertyChanged("FechaUltimoDescuento");
			}
		}

		private decimal _TotalPagado;
		public decimal TotalPagado
		{
			get { return _TotalPagado; }
			set
			{
				_TotalPagado = value;
				OnPropertyChanged("TotalPagado");
			}
		}

		private decimal _PorcentajePagado;
		public decimal PorcentajePagado
		{
			get { return _PorcentajePagado; }
			set
			{
				_PorcentajePagado = value;
				OnPropertyChanged("PorcentajePagado");
			}
		}

		public EstadoCuentaCreditosViewModel(Crédito CuentaSeleccionada)
		{
			Cuenta = CuentaSeleccionada;
			Cargar();
		}

		private async void Cargar()
		{
			var Parameters = new object[]{
				this.Cuenta.CodigoCuenta
			};

			// Filtering below is by exact Tipo text, so rows of other types are not counted
			// anywhere.
			Model = await SearchCollection(Constants.TransaccionesCreditoUrl, Parameters);

			if (Model != null && Model.Count > 0) 
			{
				try
				{
					// Sum of disbursed amounts; zero means no disbursement row, and then the
					// summary is skipped.
					var TotalOriginal = Model.Where (W => W.Tipo == "OTORGAMIENTO").Select (S => S.Monto).Sum ();

					if (TotalOriginal > 0) 
					{
						// For example, a disbursement of 1000 and payroll payments of 100 and 150
						// give TotalPagado 250, with FechaUltimoDescuento the later of the two
						// payment dates.
						var TotalAbonos = Model.Where (W => W.Tipo == "PAGO NOMINA").Select (S => S.Monto).Sum ();
						// With no payroll rows Max throws on the empty sequence and the catch
						// below leaves TotalPagado and PorcentajePagado at their previous values.
						FechaUltimoDescuento = Model.Where (W => W.Tipo == "PAGO NOMINA").Select (S => S.Fecha).Max ();

						TotalPagado = TotalAbonos;
						// The percentage comes from the scalar service, queried by name with the
						// account code as text, not from the sums above.
						PorcentajePagado = await new EscalarService(false).ExecuteDecimal ("Porcentaje pagado", this.Cuenta.CodigoCuenta.ToString ());
					} 
				} 
				catch {
				}
			}
		}
	}
}
