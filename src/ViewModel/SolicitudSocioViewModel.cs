/*
 * Lists a member's information requests, lets them filter the list by id and file a new request
 * with a type and a description. Cargar, started from the constructor, loads the requests and the
 * request types. It keeps the full list in a separate field so Buscar can filter and restore it.
 * Changing TipoSolicitud or Descripción re-evaluates GuardarCommand. On a successful insert,
 * Guardar replaces the main page with a receipt.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Service;
using Brinebex.CoopApp.View;
using SolicitudSocio = Brinebex.CoopApp.Model.SolicitudSocio;
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Linq;

namespace Brinebex.CoopApp.ViewModel
{
    public class SolicitudSocioViewModel : NotifyProperty
    {
        /// <summary>
        /// Holds the complete list from Cargar; Buscar filters from it so earlier filters never
        /// narrow later searches.
        /// </summary>
        private ObservableCollection<SolicitudSocio> _SolicitudesRepositorio;
        private ObservableCollection<SolicitudSocio> _Solicitudes;
        private Brinebex.CoopApp.Model.SolicitudSocio _Seleccion;
        private Nullable<long> _SolicitudSocioId;
        private ObservableCollection<TipoReclamación> _TiposSolicitudes;
        private TipoReclamación _TipoSolicitud;
        private string _Descripción;
        private string _Mensaje;
        private Command _GuardarCommand;
        #region Propiedades
        public ObservableCollection<SolicitudSocio> Solicitudes
        {
            get { return _Solicitudes; }
            set
            {
                _Solicitudes = value;
                OnPropertyChanged("Solicitudes");
            }
        }
        public ObservableCollection<TipoReclamación> TiposSolicitudes
        {
            get
            {
                // Each read returns a fresh filtered copy that excludes type 10, so items added to
                // it are not kept; before Cargar finishes it is null.
                if (_TiposSolicitudes == null) return null;
                return new ObservableCollection<TipoReclamación>(_TiposSolicitudes.Where(W => W.TipoReclamaciónId != 10).ToList());
            }
            set
            {
                _TiposSolicitudes = value;
                OnPropertyChanged("TiposSolicitudes");
            }
        }
        public TipoReclamación TipoSolicitud
        {
            get { return _TipoSolicitud; }
            set
            {
                _TipoSolicitud = value;
                OnPropertyChanged("TipoSolicitud");
                // Reading GuardarCommand here creates it lazily if needed, so the setter can run
                // before the command was ever bound.
                GuardarCommand.ChangeCanExecute();
            }
        }
        public Model.SolicitudSocio Seleccion
        {
            get { return _Seleccion; }
            set
            {
                _Seleccion = value;
                OnPropertyChanged("Seleccion");
            }
        }
        public Nullable<long> SolicitudSocioId
        {
            get { return _SolicitudSocioId; }
            set
            {
                _SolicitudSocioId = value;
                OnPropertyChanged("SolicitudSocioId");
            }
        }
        public string Descripción
        {
            get { return _Descripción; }
            set
            {
                _Descripción = value;
                OnPropertyChanged("Descripción");
                GuardarCommand.ChangeCanExecute();
            }
        }
        public string Mensaje
        {
            get { return _Mensaje; }
            set
            {
                _Mensaje = value;
                OnPropertyChanged("Mensaje");
            }
        }
        public Command GuardarCommand
        {
            get
            {
                if (_GuardarCommand == null)
                {
                    _GuardarCommand = new Command(
                        () => Guardar(),
                        () => PuedeGuardar());
                }
                return _GuardarCommand;
            }
        }
        #endregion
        #region Metodos
        /// <summary>
        /// Example: a type with id 3 and a 500-character description enables saving; 501
        /// characters, an empty description, a null type or a type id of 0 disables it.
        /// </summary>
        private bool PuedeGuardar()
        {
            return (TipoSolicitud != null && TipoSolicitud.TipoReclamaciónId > 0 && !string.IsNullOrEmpty(Descripción) && Descripción.Length <= 500);
        }
        public ComprobanteViewModel ComprobanteContext;
        private async void Guardar()
        {
            // A result greater than zero is taken as the new request id; anything else shows the
            // generic error message and leaves the page as it is.
            var SolicitudSocioId = await new ReclamaciónService(true).Insert(TipoSolicitud.TipoReclamaciónId, Descripción);
            if (SolicitudSocioId > 0)
            {
                ComprobanteContext = new ComprobanteViewModel()
                {
                    Tipo = "Nueva solicitud de información",
                    Servicio = TipoSolicitud.Nombre,
                    Numero = SolicitudSocioId.ToString()
                };
                Application.Current.MainPage = new Comprobante(ComprobanteContext);
            }
            else
            {
                Mensaje = CoopApp.Helpers.Constants.ExceptionMessageAsync;
            }
        }
        public SolicitudSocioViewModel()
        {
            Cargar();
        }
        private async void Cargar()
        {
            Dialog.ShowLoading();
            Solicitudes = await new SolicitudSocioService(false).Search();
            // The two fields now refer to the same collection until Buscar assigns a filtered
            // copy.
            _SolicitudesRepositorio = Solicitudes;
            TiposSolicitudes = await new TipoReclamaciónService(false).Search();
            Dialog.HideLoading();
        }
        /// <summary>
        /// Matching is by substring on the id's digits. Example: searching 12 keeps ids 12, 112 and
        /// 1203. A null id restores the full list. It needs Cargar to have finished, since the
        /// repository is null before that.
        /// </summary>
        public async void Buscar(Nullable<long> SolicitudSocioId)
        {
            if (SolicitudSocioId != null)
            {
                Solicitudes = new ObservableCollection<SolicitudSocio>(_SolicitudesRepositorio.Where(W => W.SolicitudSocioId.ToString().Contains(SolicitudSocioId.Value.ToString())));
            }
            else
            {
                Solicitudes = _SolicitudesRepositorio;
            }
        }
        #endregion
    }
}
