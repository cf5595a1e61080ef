/*
 * Fetches the office list from Constants.BuscaOficinaUrl through the base SearchCollection and
 * turns each office into a generic map pin at its latitude and longitude, then raises
 * LoadComplete. The constructor starts the load without waiting, so the view reads Oficinas and
 * Puntos after the event rather than right after construction. When the fetch returns null or no
 * offices, Puntos stays unset and LoadComplete is not raised.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Maps;

namespace Brinebex.CoopApp.ViewModel
{
    public class OficinaViewModel : ViewModelBase<Oficina>
    {
        private ObservableCollection<Oficina> _Oficinas;
        private Oficina _OficinaSeleccionada;
        private ObservableCollection<Pin> _Puntos;
        private Position _Posición;

        public ObservableCollection<Oficina> Oficinas
        {
            get
            {
                return _Oficinas;
            }
            set
            {
                _Oficinas = value;
                OnPropertyChanged("Oficinas");
            }
        }

        public Oficina OficinaSeleccionada
        {
            get
            {
                return _OficinaSeleccionada;
            }
            set
            {
                _OficinaSeleccionada = value;
                OnPropertyChanged("OficinaSeleccionada");
            }
        }

        public ObservableCollection<Pin> Puntos
        {
            get
            {
                return _Puntos;
            }
            set
            {
                _Puntos = value;
                OnPropertyChanged("Puntos");
            }
        }

        public Position Posición
        {
            get
            {
                return _Posición;
            }
            set
            {
                _Posición = value;
                OnPropertyChanged("Posición");
            }
        }

        public OficinaViewModel()
        {
            Load();
        }

        private async void Load()
        {
            Oficinas = await SearchCollection(Constants.BuscaOficinaUrl);

            if (Oficinas != null && Oficinas.Any())
            {
                CargarPuntos();
            }
        }

        private void CargarPuntos()
        {
            // One pin per office in list order, labelled with its name and carrying its address.
            List<Pin> Pins = new List<Pin>();
            foreach (var Oficina in Oficinas)
            {
                Pin Punto = new Pin()
                {
                    Type = PinType.Generic,
                    Label = Oficina.Nombre,
                    Address = Oficina.Dirección,
                    Position = new Position(Oficina.Latitud, Oficina.Longitud)
                };

                Pins.Add(Punto);
            }

            // Puntos is replaced as a whole rather than filled item by item, so binders get a
            // single change notification before LoadComplete fires.
            Puntos = new ObservableCollection<Pin>(Pins);
            OnLoad();
        }

        public event System.EventHandler LoadComplete;
        private void OnLoad()
        {
            // Copying the delegate first means a subscriber removed between the check and the call
            // cannot leave a null to invoke.
            var Handler = LoadComplete;

            if (Handler != null)
            {
                Handler(this, new System.EventArgs());
            }
        }
    }
}
