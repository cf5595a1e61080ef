/*
 * Lets a member choose a savings account, enter a withdrawal amount and submit a withdrawal
 * request with photos of their ID card. Cargar runs from the constructor. It builds
 * GuardarCommand, then loads withdrawable accounts, pending requests and general parameters, and
 * pairs each account with its pending request in Model. Solicitar stores the chosen pairing in
 * Entity, sets the minimum amount and swaps the main page for a form bound to this same instance.
 * The save command only validates and raises Solicitando. Guardar does the actual insert and
 * uploads the images, then raises MuestraComprobante with a receipt in Comprobante.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Service;
using Brinebex.CoopApp.View;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
namespace Brinebex.CoopApp.ViewModel
{
    public class SolicitudRetiroAhorroViewModel : ViewModelBase<SolicitudAhorroViewModel>
    {
        #region Variables
        private ObservableCollection<CuentaRetiro> _CuentasRetiros;
        private ObservableCollection<Model.SolicitudRetiroAhorro> _SolicitudesRetirosAhorros;
        private ObservableCollection<SolicitudRetiroAhorroModel> _Model;
        private SolicitudRetiroAhorroModel _Entity;
        private ParámetrosGenerales _Generales;
        private string _Mensaje;
        private bool _TieneMensaje;
        private decimal _MontoRetiroMinimo;
        private decimal _MontoRetiro;
        /// <summary>
        /// Filled by EnMuestraComprobante just before MuestraComprobante fires, so handlers can
        /// read it from the sender; changes raise no notification.
        /// </summary>
        public ComprobanteViewModel Comprobante;
        #endregion

        #region Objects
        public ObservableCollection<CuentaRetiro> CuentasRetiros
        {
            get { return _CuentasRetiros; }
            set
            {
                _CuentasRetiros = value;
                OnPropertyChanged("CuentasRetiros");
            }
        }
        public ObservableCollection<Model.SolicitudRetiroAhorro> SolicitudesRetirosAhorros
        {
            get { return _SolicitudesRetirosAhorros; }
            set
            {
                _SolicitudesRetirosAhorros = value;
                OnPropertyChanged("SolicitudesRetirosAhorros");
            }
        }
        public ObservableCollection<SolicitudRetiroAhorroModel> Model
        {
            get { return _Model; }
            set
            {
                _Model = value;
                OnPropertyChanged("Model");
            }
        }

        public SolicitudRetiroAhorroModel Entity
        {
            get { return _Entity; }
            set
            {
                _Entity = value;
                OnPropertyChanged("Entity");
            }
        }

        public ParámetrosGenerales Generales
        {
            get { return _Generales; }
            set
            {
                _Generales = value;
                OnPropertyChanged("Generales");
            }
        }
        public string Mensaje
        {
            get { return _Mensaje; }
            set
            {
                _Mensaje = value;
                // TieneMensaje is updated before the Mensaje notification, so bindings on both see
                // consistent values; null and empty both count as no message.
                TieneMensaje = !string.IsNullOrEmpty(_Mensaje);
                OnPropertyChanged("Mensaje");
            }
        }
        public bool TieneMensaje
        {
            get { return _TieneMensaje; }
            set
            {
                _TieneMensaje = value;
                OnPropertyChanged("TieneMensaje");
            }
        }


        /// <summary>
        /// Each read builds a new Command, and it never raises CanExecuteChanged itself. A
        /// parameter that is not a SolicitudRetiroAhorroModel leaves it disabled and does nothing.
        /// </summary>
        public ICommand SolicitarCommand
        {
            get
            {
                return new Command(
                    e =>
                    {
                        var Item = e as SolicitudRetiroAhorroModel;
                        if (Item != null)
                        {
                            Solicitar(Item);
                        }
                    },
                    c =>
                    {
                        var Item = (c as SolicitudRetiroAhorroModel);
                        return (Item != null) ? PuedeSolicitar(Item) : false;
                    });
            }
        }
        public bool PuedeSolicitar(SolicitudRetiroAhorroModel Item)
        {
            return Item.PuedeRetirar;
        }

        public void Solicitar(SolicitudRetiroAhorroModel Item)
        {
            if (Item.PuedeRetirar)
            {
                Entity = Item;
                // Account type 10000012 gets a minimum of 200, and every other type gets 1;
                // PuedeGuardar checks MontoRetiro against this value.
                switch (Entity.Cuenta.TipoCuentaId)
                {
                    case 10000012:
                        MontoRetiroMinimo = 200;
                        break;
                    default:
                        MontoRetiroMinimo = 1;
                        break;
                }

                // The new page is bound to this instance rather than a new view model, so Entity,
                // MontoRetiroMinimo and the loaded parameters carry over to the form.
                var MySolicitudRetiroAhorro = new CoopApp.View.SolicitudRetiroAhorro();
                MySolicitudRetiroAhorro.BindingContext = this;
                Application.Current.MainPage = MySolicitudRetiroAhorro;
            }
            else
            {
                Mensaje = Item.PuedeRetirarMensaje;
            }
        }

        public decimal MontoRetiroMinimo
        {
            get { return _MontoRetiroMinimo; }
            set
            {
                _MontoRetiroMinimo = value;
                OnPropertyChanged("MontoRetiroMinimo");
            }
        }

        public decimal MontoRetiro
        {
            get { return _MontoRetiro; }
            set
            {
                _MontoRetiro = value;
                OnPropertyChanged("MontoRetiro");
                ((RelayCommand)GuardarCommand).RaiseCanExecuteChanged();
            }
        }

        public ICommand GuardarCommand { get; private set; }
        /// <summary>
        /// Also serves as the command's CanExecute, so every evaluation clears Mensaje and may set
        /// a new one as a side effect. Example: minimum 200, available 500 and amount 150 fails
        /// with the minimum message; 600 fails with the available message; 300 passes if
        /// Entity.PuedeRetirar is true.
        /// </summary>
        private bool PuedeGuardar()
        {
            Mensaje = string.Empty;
            if (Entity == null)
                return false;

            if (MontoRetiro < MontoRetiroMinimo)
            {
                Mensaje = "El retiro no puede ser inferior al mínimo";
                return false;
            }

            if (MontoRetiro > Entity.Cuenta.Disponible)
            {
                Mensaje = "El retiro no puede ser superior al disponible";
                return false;
            }

            return Entity.PuedeRetirar;
        }

        /// <summary>
        /// Called with the ID capture view model from outside the command path; the save command
        /// itself only raises Solicitando.
        /// </summary>
        public async void Guardar(CédulaViewModel _CédulaViewModel)
        {
            if (!PuedeGuardar())
                return;

            try
            {
                // This check runs before ShowLoading, so the early returns above and here need no
                // HideLoading.
                if (!_CédulaViewModel.PuedeContinuar())
                {
                    Mensaje = "La captura de la cédula es obligatoria";
                    return;
                }

                Dialog.ShowLoading();
                // A result greater than zero is the new request id; zero or less is treated as a
                // failed insert.
                var SolicitudRetiroAhorroId = await new SolicitudRetiroAhorroService(false).Insert(Entity.Cuenta.TipoCuentaId, Entity.Cuenta.Balance, Entity.Cuenta.Pignorado, MontoRetiro);
                // Once the request exists, the receipt is shown even if an image upload returns
                // zero, but a zero id skips the uploads after it. The bank account photo is sent
                // only when Generales.RequiereCuentaBancaria is true. The one second delays keep
                // the uploads apart.
                if (SolicitudRetiroAhorroId > 0)
                {
                    var ImagenId = await new ImagenService(false).GuardarFoto(SolicitudRetiroAhorroId, _CédulaViewModel.Anverso.Foto, "Anverso", _CédulaViewModel.Anverso.NombreArchivo, "SolicitudesRetirosAhorros");
                    if (ImagenId > 0)
                    {
                        await Task.Delay(1000);
                        var ImagenReversoId = await new ImagenService(false).GuardarFoto(SolicitudRetiroAhorroId, _CédulaViewModel.Reverso.Foto, "Reverso", _CédulaViewModel.Reverso.NombreArchivo, "SolicitudesRetirosAhorros");
                        if (ImagenReversoId > 0)
                        {
                            if (Generales.RequiereCuentaBancaria)
                            {
                                await Task.Delay(1000);
                                await new ImagenService(false).GuardarFoto(SolicitudRetiroAhorroId, _CédulaViewModel.CuentaBancaria.Foto, "Cuenta bancaria", _CédulaViewModel.CuentaBancaria.NombreArchivo, "SolicitudesRetirosAhorros");
                            }

                            EnMuestraComprobante(SolicitudRetiroAhorroId);
                        }
                        else
                        {
                            EnMuestraComprobante(SolicitudRetiroAhorroId);
                        }
                    }
                    else
                    {
                        EnMuestraComprobante(SolicitudRetiroAhorroId);
                    }
                }
                else
                {
                    Mensaje = CoopApp.Helpers.Constants.ExceptionMessageAsync;
                    Dialog.HideLoading();
                }
            }
            catch (Exception)
            {
                Mensaje = CoopApp.Helpers.Constants.ExceptionMessageAsync;
                Dialog.HideLoading();
            }
        }

        public SolicitudRetiroAhorroViewModel()
        {
            // Cargar is async void, so the constructor returns at its first await and the
            // collections stay null until loading finishes.
            Cargar();
        }
        public async void Cargar()
        {
            GuardarCommand = new Helpers.RelayCommand(() => EnSolicitando(), () => PuedeGuardar());
            Dialog.ShowLoading();
            try
            {
                CuentasRetiros = await new CuentaRetiroService(false).Search();
                SolicitudesRetirosAhorros = await new SolicitudRetiroAhorroService(false).SearchPending();

                // This is a left join: each account is paired with each pending request of the
                // same TipoCuentaId, or with null when it has none. Example: an account with two
                // pending requests of its type yields two Model entries, and one with none yields
                // a single entry whose Solicitud is null.
                var Modelo = from C in CuentasRetiros
                             join S in SolicitudesRetirosAhorros on C.TipoCuentaId equals S.TipoCuentaId into lj
                             from LeftJoin in lj.DefaultIfEmpty()
                             select new
                             {
                                 C,
                                 LeftJoin
                             };


                Model = new ObservableCollection<SolicitudRetiroAhorroModel>(Modelo.Select(_ => (new SolicitudRetiroAhorroModel() {  Cuenta = _.C, Solicitud =  _.LeftJoin })));

                Generales = await new ParámetrosGeneralesService(false).Search();
                // A service that cannot take new requests only sets the message here; Model is
                // still filled.
                if (!Generales.PuedeSolicitarNuevoServicio)
                {
                    Mensaje = Generales.PuedeSolicitarNuevoServicioDescripción;
                }

                Dialog.HideLoading();
            }
            catch (Exception)
            {
                Mensaje = CoopApp.Helpers.Constants.ExceptionMessageAsync;
                Dialog.HideLoading();
            }

        }

        public event EventHandler MuestraComprobante;
        /// <summary>
        /// Hides the loading dialog that Guardar opened, since every successful path ends here. The
        /// receipt number is the new request id as text, and the event passes null as its
        /// EventArgs.
        /// </summary>
        private void EnMuestraComprobante(Int64 Numero)
        {
            Dialog.HideLoading();
            this.Comprobante = new ComprobanteViewModel() { Tipo = "Solicitud de retiro", Servicio = Entity.Cuenta.TipoCuentaDescripcion, Numero = Numero.ToString() };
            var Handler = MuestraComprobante;
            if (Handler != null)
                Handler(this, null);
        }

        public event EventHandler Solicitando;
        /// <summary>
        /// Rechecks PuedeGuardar so that a call made while the amount is invalid raises nothing.
        /// </summary>
        private void EnSolicitando()
        {
            if (PuedeGuardar())
            {
                var Handler = Solicitando;
                if (Handler != null)
                    Handler(this, null);
            }
        }
        #endregion
    }
}
