/*
 * Drives the screen where a member changes the monthly contribution to savings accounts. Cargar
 * loads, in order, the variation requests, the account statement, the savings types, the general
 * parameters and the savings requests. It builds one row per savings account through Resumen and
 * works out whether any savings type can still be added. Modificar swaps the main page for the
 * detail view, bound to this same object, and sets the upper and lower bounds for the chosen
 * account. SolicitarCommand is enabled only while NuevoDescuento lies within those bounds. Guardar
 * inserts the request, uploads both ID photos and raises MuestraComprobante with a receipt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Service;
using Xamarin.Forms;
using Plugin.Connectivity;

namespace Brinebex.CoopApp.ViewModel
{
    #region VariaciónAhorroViewModel
    public class VariaciónAhorroViewModel : ViewModelBase<VariaciónAhorro>
    {
        #region Ctor
        public VariaciónAhorroViewModel()
        {
            // Cargar is async void, so the constructor returns before any data arrives; properties
            // fill in later and notify the view as they are set.
            Cargar();
        }
        #endregion

        #region Property
        #region Variaciones
        /// <summary>
        /// Raw variation requests; Resumen searches them for each account's pending request.
        /// </summary>
        private ObservableCollection<VariaciónAhorro> _Variaciones;
        public ObservableCollection<VariaciónAhorro> Variaciones
        {
            get { return _Variaciones; }
            set
            {
                _Variaciones = value;
                OnPropertyChanged("Variaciones");
            }
        }
        #endregion

        #region Cuentas
        private EstadoCuenta _Cuentas;
        public EstadoCuenta Cuentas
        {
            get { return _Cuentas; }
            set
            {
                _Cuentas = value;
                OnPropertyChanged("Cuentas");
            }
        }
        #endregion

        #region Model
        /// <summary>
        /// One row per savings account, rebuilt as a whole by Resumen.
        /// </summary>
        private ObservableCollection<VariaciónAhorroDetalle> _Model;
        public ObservableCollection<VariaciónAhorroDetalle> Model
        {
            get { return _Model; }
            set
            {
                _Model = value;
                OnPropertyChanged("Model");
            }
        }
        #endregion

        #region Seleccion
        /// <summary>
        /// The row being modified, set by Modificar; EstablecerMínimo, EnMuestraComprobante and
        /// Guardar read its account, so Modificar must run before them.
        /// </summary>
        private VariaciónAhorroDetalle _Seleccion;
        public VariaciónAhorroDetalle Seleccion
        {
            get { return _Seleccion; }
            set
            {
                _Seleccion = value;
                OnPropertyChanged("Seleccion");
            }
        }
        #endregion

        #region InstitucionesRowHeight
        /// <summary>
        /// Derived as 26 per institution; for example, 3 institutions give 78.
        /// </summary>
        private decimal _InstitucionesRowHeight;
        public decimal InstitucionesRowHeight
        {
            get { return _InstitucionesRowHeight; }
            set
            {
                _InstitucionesRowHeight = value;
                OnPropertyChanged("InstitucionesRowHeight");
            }
        }
        #endregion

        #region NuevoDescuento
        /// <summary>
        /// Each change re-checks whether SolicitarCommand is enabled, since its bounds test reads
        /// this value.
        /// </summary>
        private decimal _NuevoDescuento;
        public decimal NuevoDescuento
        {
            get { return _NuevoDescuento; }
            set
            {
                _NuevoDescuento = value;
                OnPropertyChanged("NuevoDescuento");
                this.SolicitarCommand.ChangeCanExecute();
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

        #region PuedeAgregar
        /// <summary>
        /// True when at least one savings type has neither an account nor, once requests load, a
        /// pending request.
        /// </summary>
        private bool _PuedeAgregar;
        public bool PuedeAgregar
        {
            get { return _PuedeAgregar; }
            set
            {
                _PuedeAgregar = value;
                OnPropertyChanged("PuedeAgregar");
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
                this.SolicitarCommand.ChangeCanExecute();
                OnPropertyChanged("Minimo");
            }
        }
        #endregion

        #region Disponible
        /// <summary>
        /// Starts from Generales.Disponible; Modificar then adds the selected account's current
        /// Descuento, so the upper bound includes what that account already takes.
        /// </summary>
        private decimal _Disponible;
        public decimal Disponible
        {
            get { return _Disponible; }
            set
            {
                _Disponible = value;
                this.SolicitarCommand.ChangeCanExecute();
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

        #region ModificarCommand
        /// <summary>
        /// A new Command is built on every read, unlike the cached SolicitarCommand. Its parameter
        /// must be a VariaciónAhorroDetalle; anything else leaves it disabled and inert.
        /// </summary>
        public ICommand ModificarCommand
        {
            get
            {
                return new Command(e =>
                {
                    var Item = e as VariaciónAhorroDetalle;
                    if (Item != null)
                    {
                        Modificar(Item);
                    }
                },
                    c =>
                    {
                        var Item = c as VariaciónAhorroDetalle;
                        return Item != null && PuedeModificar(Item);
                    });
            }
        }
        #endregion

        #region SolicitudesAhorros
        /// <summary>
        /// Pending (Estado 1) savings requests, joined with their type names and ordered by id.
        /// </summary>
        private ObservableCollection<SolicitudAhorro> _SolicitudesAhorros;
        public ObservableCollection<SolicitudAhorro> SolicitudesAhorros
        {
            get { return _SolicitudesAhorros; }
            set
            {
                _SolicitudesAhorros = value;
                OnPropertyChanged("SolicitudesAhorros");
            }
        }
        #endregion
        #endregion

        #region Method

        #region Cargar
        /// <summary>
        /// Loads variations first because Resumen reads Variaciones to attach each account's
        /// pending request; when the variations, the accounts, the types or the parameters fail to
        /// load, the loading dialog is hidden and loading stops there.
        /// </summary>
        public async void Cargar()
        {
            Dialog.ShowLoading();
            this.Variaciones = await new VariaciónAhorroService(false).Search();

            var _Cuentas = await new EstadoCuentaService(false).Search();
            if (_Cuentas != null && this.Variaciones != null)
            {
                this.Cuentas = _Cuentas;
                Resumen();

                var TiposAhorros = await new TipoAhorroService(false).Search();
                if (TiposAhorros != null)
                {
                    this.Generales = await new ParámetrosGeneralesService(false).Search();
                    if (this.Generales == null)
                    {
                        Dialog.HideLoading();
                        return;
                    }
                    // The upper bound for a new contribution starts here, before any account is
                    // chosen.
                    this.Disponible = Generales.Disponible;

                    // Savings types the member has no account for. The query is deferred, so it
                    // runs only when counted at the end, after any extra filter is added.
                    var Query = TiposAhorros.Where(T => !Cuentas.Ahorros.Select(C => C.Tipo).Contains(T.TipoAhorroId));

                    var Solicitudes = await new SolicitudAhorroService(false).Search();
                    if (Solicitudes != null)
                    {
                        // An inner join keeps only requests whose type exists in TiposAhorros and
                        // whose Estado is 1. It copies each one and adds the capitalized type
                        // name.
                        IEnumerable<SolicitudAhorro> _SolicitudesAhorros = (from S in Solicitudes
                                                                            join T in TiposAhorros on S.TipoAhorroId equals T.TipoAhorroId
                                                                            where S.Estado == 1
                                                                            select new { S, T }).Select(c => new SolicitudAhorro
                                                                            {
                                                                                SolicitudAhorroId = c.S.SolicitudAhorroId,
                                                                                CódigoSocio = c.S.CódigoSocio,
                                                                                TipoAhorroId = c.S.TipoAhorroId,
                                                                                Monto = c.S.Monto,
                                                                                Fecha = c.S.Fecha,
                                                                                Estado = c.S.Estado,
                                                                                Usuario = c.S.Usuario,
                                                                                TipoAhorroDescripción = c.T.Nombre.Capitalize()
                                                                            });

                        // The join actually runs here. An exception leaves SolicitudesAhorros as
                        // it was and Query without the pending-request filter.
                        try
                        {
                            SolicitudesAhorros = new ObservableCollection<SolicitudAhorro>(_SolicitudesAhorros.OrderBy(O => O.SolicitudAhorroId));
                            // This also drops types that have a pending request. For example,
                            // types A, B and C with an account for A and a pending request for B
                            // leave only C.
                            Query = Query.Where(T => !SolicitudesAhorros.Select(C => C.TipoAhorroId).Contains(T.TipoAhorroId));
                        }
                        catch (Exception) { }
                    }

                    // This is where the deferred query runs. When Solicitudes is null, only types
                    // with existing accounts are excluded.
                    PuedeAgregar = Query.Count() > 0;
                }
                else
                    Dialog.HideLoading();

                Dialog.HideLoading();
            }
            else
                Dialog.HideLoading();
        }
        #endregion
        #region Resumen
        /// <summary>
        /// Needs Cuentas and Variaciones set. It builds rows ordered by account type and
        /// capitalizes each account's type description in place. A row gets a pending variation
        /// (Estado 1) when one exists, and the one with the highest SolicitudVariaciónAhorroId
        /// wins; for example, pending ids 7 and 9 for the same account give 9.
        /// </summary>
        private void Resumen()
        {
            List<VariaciónAhorroDetalle> Items = new List<VariaciónAhorroDetalle>();
            foreach (var Cuenta in Cuentas.Ahorros.OrderBy(O => O.Tipo))
            {
                Cuenta.TipoDescripcion = Cuenta.TipoDescripcion.Capitalize();
                VariaciónAhorroDetalle Item = new VariaciónAhorroDetalle() { Cuenta = Cuenta };
                if (this.Variaciones.Any(A => A.CódigoCuenta == Cuenta.CodigoCuenta && A.Estado == 1))
                {
                    Item.Variación = this.Variaciones.Where(W => W.CódigoCuenta == Cuenta.CodigoCuenta && W.Estado == 1).OrderByDescending(O => O.SolicitudVariaciónAhorroId).First();
                }
                Items.Add(Item);
            }
            this.Model = new ObservableCollection<VariaciónAhorroDetalle>(Items);
            this.InstitucionesRowHeight = (Cuentas.Instituciones.Count() * 26);
        }
        #endregion
        #region PuedeModificar
        /// <summary>
        /// Three account types are never modifiable. An account whose attached variation is
        /// pending, or a device with no connection, also blocks the change.
        /// </summary>
        public bool PuedeModificar(VariaciónAhorroDetalle Item)
        {
            if (new int[] { 10000003, 10000004, 10000006 }.Contains(Item.Cuenta.Tipo))
                return false;

            if (Item.TieneVariación && Item.Variación.Estado == 1)
                return false;

            if (!CrossConnectivity.Current.IsConnected)
                return false;

            return true;
        }
        #endregion
        #region Modificar
        /// <summary>
        /// Replaces the whole main page with the detail view and binds it to this object. The
        /// detail page therefore shares Seleccion, Minimo, Disponible and NuevoDescuento with this
        /// screen.
        /// </summary>
        public void Modificar(VariaciónAhorroDetalle Item)
        {
            Brinebex.CoopApp.View.VariaciónAhorroDetalle View = new Brinebex.CoopApp.View.VariaciónAhorroDetalle();
            View.BindingContext = this;
            Application.Current.MainPage = View;

            // Seleccion must be set before EstablecerMínimo, which reads its account type.
            Seleccion = Item;
            Disponible += Seleccion.Cuenta.Descuento;

            EstablecerMínimo();
        }
        #endregion
        #region EstablecerMínimo
        /// <summary>
        /// Sets the lower bound by account type. Type 10000000 takes 3% of the previous gross
        /// salary; for example, 40000 gives 1200. Type 10000002 takes 2% when any credit of type
        /// 10000011 still has capital owed, and 6% otherwise. The listed flat types take 200. The
        /// empty cases and unknown types leave Minimo unchanged.
        /// </summary>
        private void EstablecerMínimo()
        {
            double Tasa = 0;
            switch (Seleccion.Cuenta.Tipo)
            {
                case 10000000:
                    Tasa = 0.03;
                    this.Minimo = this.Cuentas.Sueldo.SueldoBrutoAnterior * Convert.ToDecimal(Tasa);
                    break;
                case 10000001:
                    Minimo = 200;
                    break;
                case 10000002:
                    Tasa = this.Cuentas.Créditos != null && this.Cuentas.Créditos.Count > 0 && this.Cuentas.Créditos.Any(A => A.Tipo == 10000011 && A.BalanceCapital > 0) ? 0.02 : 0.06;
                    this.Minimo = Cuentas.Sueldo.SueldoBrutoAnterior * Convert.ToDecimal(Tasa);
                    break;
                case 10000007:
                    Minimo = 200;
                    break;
                case 10000008:
                    Minimo = 200;
                    break;
                case 10000009:
                    Minimo = 200;
                    break;
                case 10000012:
                    Minimo = 200;
                    break;
                case 10000013:
                    Minimo = 200;
                    break;
                case 10000014:
                    Minimo = 200;
                    break;
                case 10000016:
                    Minimo = 200;
                    break;
                case 10000003:
                case 10000004:
                case 10000005:
                case 10000006:
                case 10000010:
                case 10000011:
                case 10000015:
                    break;

                default:
                    break;
            }
        }
        #endregion
        #region Cerrar
        public event EventHandler Cerrar;

        private void OnCerrar()
        {
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null to invoke.
            EventHandler handler = this.Cerrar;

            if (handler != null)
            {
                handler(this, null);
            }
        }
        #endregion

        #region SolicitarCommand
        /// <summary>
        /// Created once on first read, so the ChangeCanExecute calls from the property setters
        /// reach the same instance the view is bound to.
        /// </summary>
        Command _SolicitarCommand;
        public Command SolicitarCommand
        {
            get
            {
                if (_SolicitarCommand == null)
                {
                    _SolicitarCommand = new Command(Solicitar, PuedeSolicitar);
                }

                return _SolicitarCommand;
            }
        }
        #endregion
        #region PuedeSolicitar
        /// <summary>
        /// Both bounds are inclusive. With Minimo 1200 and Disponible 5000, both 1200 and 5000
        /// enable the command, while 1199.99 does not.
        /// </summary>
        private bool PuedeSolicitar()
        {
            return NuevoDescuento >= Minimo && NuevoDescuento <= Disponible;
        }
        #endregion
        #region Solicitar
        /// <summary>
        /// Nothing is saved here; raising Solicitando leaves the next step to subscribers, and
        /// Guardar performs the save.
        /// </summary>
        private void Solicitar()
        {
            EnSolicitando();
        }
        #endregion
        #region Solicitando
        public event EventHandler Solicitando;

        private void EnSolicitando()
        {
            EventHandler handler = this.Solicitando;

            if (handler != null)
            {
                handler(this, null);
            }
        }
        #endregion

        #region Guardar
        /// <summary>
        /// Needs Seleccion from Modificar, and PuedeContinuar on the cédula must pass first. The
        /// variation is inserted first, and its id links both photos. The reverse photo is uploaded
        /// only after the front succeeds, following a one-second pause. Once the insert succeeds,
        /// the receipt is shown whatever the photo uploads return.
        /// </summary>
        public async void Guardar(CédulaViewModel _CédulaViewModel)
        {
            try
            {
                if (!_CédulaViewModel.PuedeContinuar())
                {
                    this.Mensaje = "La captura de la cédula es obligatoria";
                    return;
                }

                Dialog.ShowLoading();
                long SolicitudVariaciónAhorroId = await new VariaciónAhorroService(false).Insert(Seleccion.Cuenta.CodigoCuenta, NuevoDescuento);
                if (SolicitudVariaciónAhorroId > 0)
                {
                    if (await new ImagenService(false).GuardarFoto(SolicitudVariaciónAhorroId, _CédulaViewModel.Anverso.Foto, "Anverso", _CédulaViewModel.Anverso.NombreArchivo, "SolicitudesVariacionesAhorros") > 0)
                    {
                        await Task.Delay(1000);
                        if (await new ImagenService(false).GuardarFoto(SolicitudVariaciónAhorroId, _CédulaViewModel.Reverso.Foto, "Reverso", _CédulaViewModel.Reverso.NombreArchivo, "SolicitudesVariacionesAhorros") > 0)
                        {
                            EnMuestraComprobante(SolicitudVariaciónAhorroId);
                        }
                        else
                        {
                            EnMuestraComprobante(SolicitudVariaciónAhorroId);
                        }
                    }
                    else
                        EnMuestraComprobante(SolicitudVariaciónAhorroId);
                }
                else
                {
                    // An id of 0 or less means the insert failed, so no receipt is raised and the
                    // generic message is shown instead.
                    this.Mensaje = Constants.ExceptionMessageAsync;
                    Dialog.HideLoading();
                }
            }
            catch (Exception)
            {
                this.Mensaje = Constants.ExceptionMessageAsync;
                Dialog.HideLoading();
            }
        }
        #endregion
        #region MuestraComprobante
        public event EventHandler MuestraComprobante;
        /// <summary>
        /// Hides the loading dialog and fills Comprobante before raising the event, so handlers can
        /// read the receipt.
        /// </summary>
        private void EnMuestraComprobante(long Numero)
        {
            Dialog.HideLoading();

            this.Comprobante = new ComprobanteViewModel
            {
                Tipo = "Solicitud de variación de ahorro",
                Servicio = Seleccion.Cuenta.TipoDescripcion.Capitalize(),
                Numero = Numero.ToString()
            };

            EventHandler handler = this.MuestraComprobante;

            if (handler != null)
            {
                handler(this, null);
            }
        }
        #endregion
        /// <summary>
        /// A public field rather than a notifying property; it is set by EnMuestraComprobante just
        /// before MuestraComprobante is raised.
        /// </summary>
        public ComprobanteViewModel Comprobante;
        #endregion
    }
    #endregion
}
