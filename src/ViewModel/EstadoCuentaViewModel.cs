/*
 * Loads the account statement and turns selection changes inside it into typed events. After the
 * load it watches the model's PropertyChanged, and when the selected savings or credit account
 * changes to a non-null item it raises AhorroSelected or CréditoSelected with that item, so the
 * page can open the matching detail view.
 */
using System;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;

namespace Brinebex.CoopApp.ViewModel
{
    public class EstadoCuentaViewModel : ViewModelBase<EstadoCuenta>
    {
        private EstadoCuenta _Model;
        public EstadoCuenta Model
        {
            get { return _Model; }
            set
            {
                _Model = value;
                OnPropertyChanged("Model");
            }
        }

        public EstadoCuentaViewModel()
        {
            Cargar();
        }

        private async void Cargar()
        {
            Model = await Search(Constants.EstadoCuentaUrl, null);

            // The subscription is made only after the statement has loaded, so selections are
            // reported for this model instance only.
            Model.PropertyChanged += delegate (object Sender, System.ComponentModel.PropertyChangedEventArgs EventArguments)
            {
                // A change to null, such as clearing a list selection, raises no event.
                if (EventArguments.PropertyName == "AhorroSelected" && Model.AhorroSelected != null)
                    OnAhorroSelected(Model.AhorroSelected);

                if (EventArguments.PropertyName == "CréditoSelected" && Model.CréditoSelected != null)
                    OnCréditoSelected(Model.CréditoSelected);
            };
        }

        public delegate void AhorroSelectedEventHandler(Ahorro Item);
        public event AhorroSelectedEventHandler AhorroSelected;
        private void OnAhorroSelected(Ahorro Item)
        {
            // Copying the delegate to a local first means the null check and the call use the same
            // list of subscribers even if one unsubscribes in between.
            var Handler = AhorroSelected;

            if (Handler != null)
                Handler(Item);
        }

        public delegate void CréditoSelectedEventHandler(Crédito Item);
        public event CréditoSelectedEventHandler CréditoSelected;
        private void OnCréditoSelected(Crédito Item)
        {
            var Handler = CréditoSelected;

            if (Handler != null)
                Handler(Item);
        }
    }
}
