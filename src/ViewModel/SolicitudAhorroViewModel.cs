/*
 * Runs a two-step request for a new savings product. On construction it loads savings types, the
 * account statement and general parameters, then lists only the types the member neither holds nor
 * has a request for with Estado 1. Choosing a type switches the view from the list to the detail
 * panel and sets the minimum deduction. SolicitarCommand is enabled only while Descuento lies
 * between Minimo and Disponible, and running it raises Solicitando. The listener then calls
 * Guardar, which inserts the request, uploads both document images and raises MuestraComprobante
 * with a receipt model.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Service;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brinebex.CoopApp.ViewModel
{
    public class SolicitudAhorroViewModel : NotifyProperty
    {
        #region Miembros
        #region TiposAhorros
        private ObservableCollection<TipoAhorro> _TiposAhorros;
        public ObservableCollection<TipoAhorro> TiposAhorros
        {
            get { return _TiposAhorros; }
            set
            {
                _TiposAhorros = value;
                OnPropertyChanged("TiposAhorros");
            }
        }
        #endregion
        
        #region TipoAhorroSeleccionado
        private TipoAhorro _TipoAhorroSeleccionado;
        public TipoAhorro TipoAhorroSeleccionado
        {
            get { return _TipoAhorroSeleccionado; }
            set
            {
                // The field is stored before Seleccion runs because Seleccion reads
                // TipoAhorroSeleccionado; clearing the selection to null skips Seleccion and
                // leaves Minimo and the panels as they were.
                _TipoAhorroSeleccionado = value;
                if (_TipoAhorroSeleccionado != null)
                {
                    Seleccion();
                }
                OnPropertyChanged("TipoAhorroSeleccionado");
            }
        }
        #endregion

        #region EstadoCuenta
        private EstadoCuenta _EstadoCuenta;
        public EstadoCuenta EstadoCuenta
        {
            get { return _EstadoCuenta; }
            set
            {
                _EstadoCuenta = value;
                OnPropertyChanged("EstadoCuenta");
            }
        }
        #endregion

        #region MostrarCuentas
        private bool _MostrarCuentas;
        public bool MostrarCuentas
        {
            get { return _MostrarCuentas; }
            set
            {
                _MostrarCuentas = value;
                OnPropertyChanged("MostrarCuentas");
            }
        }
        #endregion

        #region MostrarDetalle
        private bool _MostrarDetalle;
        public bool MostrarDetalle
        {
            get { return _MostrarDetalle; }
            set
            {
                _MostrarDetalle = value;
                OnPropertyChanged("MostrarDetalle");
            }
        }
        #endregion

        #region Titulo
        private string _Titulo;
        public string Titulo
        {
            get { return _Titulo; }
            set
            {
                _Titulo = value;
                OnPropertyChanged("Titulo");
            }
        }
        #endregion

        #region Minimo
        private decimal _Minimo;
        public decimal Minimo
        {
            get { return _Minimo; }
            set
            {
                _Minimo = value;
                // Minimo, Disponible and Descuento each re-query PuedeSolicitar so the bound
                // button refreshes as soon as any bound of the range changes; reading
                // SolicitarCommand here creates the command lazily if needed.
                SolicitarCommand.ChangeCanExecute();
                OnPropertyChanged("Minimo");
            }
        }
        #endregion

        #region Disponible
        private decimal _Disponible;
        public decimal Disponible
        {
            get { return _Disponible; }
            set
            {
                _Disponible = value;
                SolicitarCommand.ChangeCanExecute();
                OnPropertyChanged("Disponible");
            }
        }
        #endregion

        #region Generales
        private ParámetrosGenerales _Generales;
        public ParámetrosGenerales Generales
        {
            get { return _Generales; }
            set
            {
                _Generales = value;
                OnPropertyChanged("Generales");
            }
        }
        #endregion

        #region Descuento
        private decimal _Descuento;
        public decimal Descuento
        {
            get { return _Descuento; }
            set
            {
                _Descuento = value;
                SolicitarCommand.ChangeCanExecute();
                OnPropertyChanged("Descuento");
            }
        }
        #endregion

        #region Mensaje
        private string _Mensaje;
        public string Mensaje
        {
            get { return _Mensaje; }
            set
            {
                _Mensaje = value;
                OnPropertyChanged("Mensaje");
            }
        }
        #endregion

        #region InstitucionesRowHeight
        private double _InstitucionesRowHeight;
        public double InstitucionesRowHeight
        {
            get { return _InstitucionesRowHeight; }
            set
            {
                _InstitucionesRowHeight = value;
                OnPropertyChanged("InstitucionesRowHeight");
            }
        }
        #endregion

        #region SolicitarCommand
        private Command _SolicitarCommand;
        public Command SolicitarCommand
        {
            get
            {
                if (_SolicitarCommand == null)
                {
                    // PuedeSolicitar acts as the can-execute check, so the command can only run
                    // when the deduction is within range.
                    _SolicitarCommand = new Command(Solicitar, PuedeSolicitar);
                }
                return _SolicitarCommand;
            }
        }
        #endregion

        public ComprobanteViewModel Comprobante;
        #endregion

        /// <summary>
        /// Cargar is async void, so the constructor returns before loading finishes; bound
        /// properties fill in later through change notifications.
        /// </summary>
        public SolicitudAhorroViewModel()
        {
            Cargar();
        }

        private async void Cargar()
        {
            // The loading dialog is hidden on every exit path below, including the catch, which
            // swallows any error and leaves TiposAhorros unset.
            Dialog.ShowLoading();
            Titulo = "Seleccione una cuenta";
            MostrarCuentas = true;
            MostrarDetalle = false;

            try
            {
                var Tipos = await new TipoAhorroService(false).Search();
                if (Tipos != null)
                {
                    EstadoCuenta = await new EstadoCuentaService(false).Search();
                    if (EstadoCuenta != null)
                    {
                        Generales = await new ParámetrosGeneralesService(false).Search();
                        // Generales is read without a null check; if that search returns null, the
                        // exception lands in the catch and the list stays empty.
                        Disponible = Generales.Disponible;
                        // Keeps types whose id matches no Tipo among the member's existing
                        // Ahorros; Query is lazy, so this filter runs when the collection at 221
                        // is built.
                        var Query = Tipos.Where(T => !EstadoCuenta.Ahorros.Select(C => C.Tipo).Contains(T.TipoAhorroId)).Select(
                            T => new TipoAhorro { TipoAhorroId = T.TipoAhorroId, Nombre = T.Nombre.Capitalize() });
                        // Tipos now holds the filtered, capitalized list, and the second filter
                        // below starts from it rather than from the service result.
                        Tipos = new ObservableCollection<TipoAhorro>(Query);
                        var Solicitudes = await new SolicitudAhorroService(false).Search();
                        if (Solicitudes != null)
                        {
                            // Also drops types with an Estado 1 request. If Solicitudes is null,
                            // Query still holds the first filter and is enumerated again at 228.
                            Query = Tipos.Where(T => !Solicitudes.Where(S => S.Estado == 1).Select(S => S.TipoAhorroId).Contains(T.TipoAhorroId)).Select(
                                T => new TipoAhorro { TipoAhorroId = T.TipoAhorroId, Nombre = T.Nombre.Capitalize() });
                        }
                        TiposAhorros = new ObservableCollection<TipoAhorro>(Query);
                        Dialog.HideLoading();
                    }
                    else
                    {
                        Dialog.HideLoading();
                    }
                }
                else
                {
                    Dialog.HideLoading();
                }
            }
            catch (Exception)
            {
                Dialog.HideLoading();
            }
        }

        private void Seleccion()
        {
            Titulo = "Establezca el descuento";
            MostrarCuentas = false;
            MostrarDetalle = true;
            // Sizes the institutions list at 35 units per row, e.g. 3 institutions give 105.
            InstitucionesRowHeight = EstadoCuenta.Instituciones.Count * 35;
            // Ids not listed in any case leave Minimo at its previous value, which is 0 before any
            // selection.
            switch (TipoAhorroSeleccionado.TipoAhorroId)
            {
                case 10000000:
                    {
                        double Porcentaje = 0.03;
                        // The minimum is 3% of the previous gross salary, e.g. 50000 gives 1500.
                        Minimo = EstadoCuenta.Sueldo.SueldoBrutoAnterior * Convert.ToDecimal(Porcentaje);
                        break;
                    }
                case 10000001:
                    {
                        Minimo = 200;
                        break;
                    }
                case 10000002:
                    {
                        // The rate is 2% when any credit has Tipo 10000002 with a positive capital
                        // balance, otherwise 6%. A salary of 40000 gives 800 or 2400. The
                        // null-conditional Count check also routes a null Créditos list to 6%.
                        double Porcentaje = (EstadoCuenta.Créditos?.Count > 0 && EstadoCuenta.Créditos.Any(A => A.Tipo == 10000002 && A.BalanceCapital > 0)) ? 0.02 : 0.06;
                        Minimo = EstadoCuenta.Sueldo.SueldoBrutoAnterior * Convert.ToDecimal(Porcentaje);                        
                        break;
                    }
                case 10000007:
                case 10000008:
                case 10000009:
                case 10000012:
                case 10000013:
                case 10000014:
                case 10000016:
                    {
                        Minimo = 200;
                        break;
                    }
            }
        }

        private bool PuedeSolicitar()
        {
            // Both bounds are inclusive. With Minimo 200 and Disponible 1000, a Descuento of 200
            // or 1000 is allowed, while 150 is not.
            return (Descuento >= Minimo && Descuento <= Disponible);
        }
                        
        private void Solicitar()
        {
            EnSolicitando();
        }

        public event EventHandler Solicitando;
        private void EnSolicitando()
        {
            // Copying the delegate first means a handler that unsubscribes between the null check
            // and the call cannot cause a null invocation.
            var Manejador = Solicitando;
            Manejador?.Invoke(this, null);
        }

        /// <summary>
        /// Called from outside with the captured document images. Without a valid capture it only
        /// sets Mensaje and never shows the loading dialog.
        /// </summary>
        public async void Guardar(CédulaViewModel _CédulaViewModel)
        {
            try
            {
                if (!_CédulaViewModel.PuedeContinuar())
                {
                    Mensaje = "La captura de la cédula es obligatoria";
                    return;
                }
                Dialog.ShowLoading();
                long SolicitudAhorroId = await new SolicitudAhorroService(false).Insert(TipoAhorroSeleccionado.TipoAhorroId, Descuento);
                // Any id above 0 counts as a saved request. From here the receipt is shown
                // whatever the image uploads return; the reverse side is uploaded only if the
                // front succeeded.
                if (SolicitudAhorroId > 0)
                {
                    long Foto = await new ImagenService(false).GuardarFoto(SolicitudAhorroId, _CédulaViewModel.Anverso.Foto, "Anverso", _CédulaViewModel.Anverso.NombreArchivo, "SolicitudesAhorros");
                    if (Foto > 0)
                    {
                        // Waits one second between the two uploads of the same request.
                        await Task.Delay(1000);
                        Foto = await new ImagenService(false).GuardarFoto(SolicitudAhorroId, _CédulaViewModel.Reverso.Foto, "Reverso", _CédulaViewModel.Reverso.NombreArchivo, "SolicitudesAhorros");
                        if (Foto > 0)
                        {
                            EnMuestraComprobante(SolicitudAhorroId);
                        }
                        else
                        {
                            EnMuestraComprobante(SolicitudAhorroId);
                        }
                    }
                    else
                    {
                        EnMuestraComprobante(SolicitudAhorroId);
                    }
                }
                else
                {
                    // A non-positive id or any exception shows Constants.ExceptionMessageAsync and
                    // closes the dialog, so no receipt is raised.
                    Mensaje = Constants.ExceptionMessageAsync;
                    Dialog.HideLoading();
                }
            }
            catch (Exception)
            {
                Mensaje = Constants.ExceptionMessageAsync;
                Dialog.HideLoading();
            }
        }

        public event EventHandler MuestraComprobante;
        private void EnMuestraComprobante(long Numero)
        {
            Dialog.HideLoading();
            // Comprobante is built before the event fires so handlers can read it from the sender;
            // Numero is the new request id as text.
            Comprobante = new ComprobanteViewModel {Tipo = "Solicitud de nuevo ahorro", Servicio = TipoAhorroSeleccionado.Nombre.Capitalize(), Numero = Numero.ToString()};
            var Manejador = MuestraComprobante;
            Manejador?.Invoke(this, null);
        }
    }
}
