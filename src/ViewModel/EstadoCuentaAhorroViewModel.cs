/*
 * Loads the transaction list of the savings account passed to the constructor, sending its
 * CodigoCuenta as the only parameter to the inherited SearchCollection and exposing the result as
 * Model for binding.
 */
using System;
using System.Collections.ObjectModel;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;

namespace Brinebex.CoopApp.ViewModel
{
    public class EstadoCuentaAhorroViewModel : ViewModelBase<Transacción>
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

		private Ahorro _Cuenta;
		public Ahorro Cuenta
		{
			get { return _Cuenta; }
			set
			{
				_Cuenta = value;
				OnPropertyChanged("Cuenta");
			}
		}

		public EstadoCuentaAhorroViewModel(Ahorro CuentaSeleccionada)
		{
			Cuenta = CuentaSeleccionada;
			// Cargar reads Cuenta, so the account must be assigned first; being async void, the
			// constructor returns before Model is filled.
			Cargar();
		}

		private async void Cargar()
		{
			var Parameters = new object[]{
				this.Cuenta.CodigoCuenta
			};

			Model = await SearchCollection(Constants.TransaccionesAhorroUrl, Parameters);
		}
	}
}
