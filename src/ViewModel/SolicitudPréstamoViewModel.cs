/*
 * Runs the loan request flow behind several pages. Cargar loads loan types, seasonal offers,
 * general parameters, earlier requests and the account statement, and Resumen turns them into one
 * row per type. SolicitarCommand leads to Solicitar, which swaps MainPage for a detail page bound
 * to this same instance and sets the credit limit. The user sets Plazo and Monto, Calcular fetches
 * the monthly payment, and the request is sent by Guardar() or, with ID photos, by
 * Guardar(CédulaViewModel). Setters call RaiseCanExecuteChanged so the command guards re-evaluate
 * as inputs change.
 */
using Acr.UserDialogs;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brinebex.CoopApp.ViewModel
{
    public class SolicitudPréstamoViewModel : ViewModelBase<Brinebex.CoopApp.Model.SolicitudPréstamo>
    {
        private ObservableCollection<TipoPréstamo> _TiposPrestamos;

        /// <summary>
        /// Cargar appends one extra entry built from the first seasonal offer, so this can hold
        /// more than the service returned.
        /// </summary>
        public ObservableCollection<TipoPréstamo> TiposPrestamos
        {
            get { return _TiposPrestamos; }
            set
            {
                _TiposPrestamos = value;
                OnPropertyChanged("TiposPrestamos");
            }
        }


        private ObservableCollection<TipoPrestamoTemporada> _TiposPrestamosTemporada;

        public ObservableCollection<TipoPrestamoTemporada> TiposPrestamosTemporada
        {
            get { return _TiposPrestamosTemporada; }
            set
            {
                _TiposPrestamosTemporada = value;
                OnPropertyChanged("TiposPrestamosTemporada");
            }
        }


        private ObservableCollection<SolicitudPréstamo> _Solicitudes;

        public ObservableCollection<SolicitudPréstamo> Solicitudes
        {
            get { return _Solicitudes; }
            set
            {
                _Solicitudes = value;
                OnPropertyChanged("Solicitudes");
                // Rebuilds Model on every assignment, though Resumen returns early until loan
                // types and the account statement are both loaded.
                Resumen();
            }
        }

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

        private ObservableCollection<SolicitudPréstamoDetalle> _Model;

        /// <summary>
        /// One row per loan type, replaced as a whole each time Resumen runs.
        /// </summary>
        public ObservableCollection<SolicitudPréstamoDetalle> Model
        {
            get { return _Model; }
            set
            {
                _Model = value;
                OnPropertyChanged("Model");
            }
        }


        private SolicitudPréstamoDetalle _Seleccion;

        public SolicitudPréstamoDetalle Seleccion
        {
            get { return _Seleccion; }
            set
            {
                _Seleccion = value;
                OnPropertyChanged("Seleccion");
            }
        }

        private string _Monto;

        public string Monto
        {
            get { return _Monto; }
            set
            {
                // Text that does not parse as a decimal in the current culture is dropped: the old
                // value stays and no change is announced, so clearing the entry keeps the previous
                // amount here.
                if (Functions.IsDecimal(value))
                {
                    _Monto = value;
                    OnPropertyChanged("Monto");
                    ((RelayCommand)CalcularCommand).RaiseCanExecuteChanged();
                }
            }
        }


        private List<Byte> _Meses;

        public List<Byte> Meses
        {
            get { return _Meses; }
            set
            {
                _Meses = value;
                OnPropertyChanged("Meses");
                ((RelayCommand)GuardarCommand).RaiseCanExecuteChanged();
            }
        }


        private Byte _Plazo;

        public Byte Plazo
        {
            get { return _Plazo; }
            set
            {
                _Plazo = value;
                OnPropertyChanged("Plazo");
                // A new term hides the previous result until Calcular runs again.
                MostrarCalculo = false;
                ((RelayCommand)GuardarCommand).RaiseCanExecuteChanged();
                ((RelayCommand)CalcularCommand).RaiseCanExecuteChanged();
            }
        }

        private Decimal _Disponible = 0;

        public Decimal Disponible
        {
            get { return _Disponible; }
            set
            {
                _Disponible = value;
                OnPropertyChanged("Disponible");
            }
        }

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

        private Decimal _Deuda = 0;

        public Decimal Deuda
        {
            get { return _Deuda; }
            set
            {
                _Deuda = value;
                OnPropertyChanged("Deuda");
            }
        }

        private Decimal _LimiteCrédito = 0;

        public Decimal LimiteCrédito
        {
            get { return _LimiteCrédito; }
            set
            {
                _LimiteCrédito = value;
                OnPropertyChanged("LimiteCrédito");
            }
        }

        private Calculadora _Calculo;

        public Calculadora Calculo
        {
            get { return _Calculo; }
            set
            {
                _Calculo = value;
                OnPropertyChanged("Calculo");
                ((RelayCommand)GuardarCommand).RaiseCanExecuteChanged();
                // Reads the new value directly, so it must not be null; MostrarCalculo is only
                // turned on here, and the Plazo setter turns it off.
                if (_Calculo.TieneTransacciones)
                {
                    MostrarCalculo = true;
                }
            }
        }

        private bool _MostrarCalculo = false;

        public bool MostrarCalculo
        {
            get { return _MostrarCalculo; }
            set
            {
                _MostrarCalculo = value;
                OnPropertyChanged("MostrarCalculo");
            }
        }

        private string _Mensaje;

        public string Mensaje
        {
            get { return _Mensaje; }
            set
            {
                _Mensaje = value;
                // TieneMensaje is updated before Mensaje is announced, so bindings see both in
                // step.
                TieneMensaje = !String.IsNullOrEmpty(_Mensaje);
                OnPropertyChanged("Mensaje");
            }
        }


        private bool _TieneMensaje;

        public bool TieneMensaje
        {
            get { return _TieneMensaje; }
            set
            {
                _TieneMensaje = value;
                OnPropertyChanged("TieneMensaje");
            }
        }


        public ICommand SolicitarCommand
        {
            get
            {
                // A new Command is built on each read; its guard receives the tapped row as
                // parameter, and anything that is not a SolicitudPréstamoDetalle is neither
                // allowed nor run.
                return new Command(
                    (e) =>
                    {
                        SolicitudPréstamoDetalle Item = e as SolicitudPréstamoDetalle;

                        if (Item != null)
                        {
                            Solicitar(Item);
                        }

                    },
                    (c) =>
                    {
                        SolicitudPréstamoDetalle Item = c as SolicitudPréstamoDetalle;

                        return Item != null &&

                        PuedeSolicitar(Item);
                    }
                );
            }
        }

        public ICommand GuardarCommand { get; private set; }

        public ICommand CalcularCommand { get; private set; }

        public ICommand MostrarPagareCommand { get; private set; }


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


        public SolicitudPréstamoViewModel()
        {
            // Cargar is async void: it hands control back to the constructor at its first pending
            // await, so the commands below are assigned while loading continues, and its
            // exceptions never reach this constructor.
            Cargar();

            GuardarCommand = new RelayCommand(Guardar, PuedeGuardar);

            CalcularCommand = new RelayCommand(Calcular, PuedeCalcular);

            MostrarPagareCommand = new RelayCommand(MostrarPagare);

            // Starts true; Calcular turns it off after a calculation.
            habilitarCalculo = true;
        }

        public async void Cargar()
        {
            // One loading dialog covers all the calls below; the services are created with
            // progress off so they do not show their own.
            Dialog.ShowLoading();

            TiposPrestamos = await new TipoPréstamoServices(false).Search();
            TiposPrestamosTemporada = await new TipoPrestamoTemporadaService(false).Search();

            // Only the first seasonal offer becomes a loan type; its Tipo is the offer's
            // TipoCuentaId, which is how later checks recognize the seasonal row. A term above 255
            // makes Convert.ToByte throw.
            if (TiposPrestamosTemporada.Any())
            {
                var Oferta = TiposPrestamosTemporada.First();

                TipoPréstamo Prestamo = new TipoPréstamo()
                {
                    Tipo = Oferta.TipoCuentaId,
                    Descripción = "Préstamo de temporada",
                    MontoMáximo = Oferta.MontoHasta,
                    PlazoMáximo = Convert.ToByte(Oferta.PlazoMáximoMeses),
                    TasaInterésAnual = Oferta.TasaInterésAnual
                };

                TiposPrestamos.Add(Prestamo);
            }

            Generales = await new ParámetrosGeneralesService(false).Search();

            // The Solicitudes setter runs Resumen, which still returns early on first load because
            // Cuentas is not yet set.
            Solicitudes = await SearchCollection(Constants.SolicitudesUrl, null);

            Disponible = Generales.Disponible;

            // When new requests are blocked the reason is shown, and PuedeSolicitar then refuses
            // every row.
            if (!Generales.PuedeSolicitarNuevoServicio)
            {
                Mensaje = Generales.PuedeSolicitarNuevoServicioDescripción;
            }

            Cuentas = await new EstadoCuentaService(false).Search();

            // Now that the account statement exists, this builds the rows.
            Resumen();

            // Reached only when nothing above throws, since there is no try/finally.
            Dialog.HideLoading();
        }

        private void Resumen()
        {
            if (TiposPrestamos == null || Cuentas == null)
            {
                return;
            }

            List<SolicitudPréstamoDetalle> Lista = new List<SolicitudPréstamoDetalle>();

            foreach (TipoPréstamo Tipo in TiposPrestamos)
            {
                SolicitudPréstamoDetalle Item = new SolicitudPréstamoDetalle()
                {
                    Tipo = Tipo
                };

                // Picks the latest request of this type by Fecha; without one an empty
                // SolicitudPréstamo is attached, so Item.Solicitud is always set.
                if (Solicitudes != null && Solicitudes.Any(A => A.Tipo == Tipo.Tipo))
                {
                    Item.Solicitud = Solicitudes.Where(W => W.Tipo == Tipo.Tipo).OrderByDescending(O => O.Fecha).First();
                }

                else
                {
                    Item.Solicitud = new SolicitudPréstamo();
                }

                if (TiposPrestamosTemporada.Any(A => A.TipoCuentaId == Tipo.Tipo))
                {
                    // Single throws if two offers share this TipoCuentaId.
                    Item.PréstamoTemporada = TiposPrestamosTemporada.Single(A => A.TipoCuentaId == Tipo.Tipo);
                }

                Lista.Add(Item);
            }

            Model = new ObservableCollection<SolicitudPréstamoDetalle>(Lista);

            // 26 units per institution, e.g. 3 institutions give 78.
            InstitucionesRowHeight = Cuentas.Instituciones.Count() * 26;
        }

        public bool PuedeSolicitar(SolicitudPréstamoDetalle Item)
        {
            // Checks run in order and later ones overwrite Puede, so the two Normal types and a
            // pending request always end false whatever came before; a type matching no rule also
            // stays false. Mensaje is set as a side effect, so merely evaluating the guard can
            // show a message.
            bool Puede = false;

            if (!Generales.PuedeSolicitarNuevoServicio)
            {
                return false;
            }

            if (Item.Tipo.Tipo == 10000009) //Refinanciado
            {
                if (Cuentas.Créditos != null && Cuentas.Créditos.Count > 0)
                {
                    // For the refinanced type, a credit of either Normal code with capital left
                    // blocks it; e.g. one such credit with 500 in capital returns false with a
                    // message.
                    if (Cuentas.Créditos.Any(A => (A.Tipo == 10000000 || A.Tipo == 10000011 ) && A.BalanceCapital > 0))
                    {
                        Mensaje = "Usted tiene un préstamo normal con balance pendiente";
                        Puede = false;
                    }

                    else
                    {
                        Puede = true;
                    }
                }
                else
                {
                    Puede = true;
                }
            }

            // Seasonal types are considered only when the parameters allow seasonal loans; an
            // existing credit of the same type with capital left blocks a new one.
            if (TiposPrestamosTemporada.Any(A => A.TipoCuentaId == Item.Tipo.Tipo) && Generales.PuedeSolicitarPréstamoTemporada) //Prestamo de Temporada
            {
                if (Cuentas.Créditos != null && Cuentas.Créditos.Count > 0 && Cuentas.Créditos.Any(A => A.Tipo == Item.Tipo.Tipo && A.BalanceCapital > 0))
                {
                    Mensaje = "Usted tiene una solicitud de Prestamos de temporada pendiente de aprobación.";
                    Puede = false;
                }

                else
                {
                    Puede = true;
                }
            }

            if (Item.Tipo.Tipo == 10000000) //Normal
            {
                Puede = false;
            }

            if (Item.Tipo.Tipo == 10000011) //Normal a traves de aportes
            {
                Puede = false;
            }


            // A latest request with Estado 1 blocks another, with a message naming the type.
            if (Item.TieneSolicitud && Item.Solicitud.Estado == 1)
            {
                Mensaje = "Usted tiene una solicitud de " + Item.Tipo.Descripción + " pendiente de aprobación.";
                Puede = false;
            }

            return Puede;
        }

        public void Solicitar(SolicitudPréstamoDetalle Item)
        {
            View.SolicitudPréstamoDetalle Details = new View.SolicitudPréstamoDetalle();

            // The detail page binds to this same instance, so the values set below reach it
            // through change notifications.
            Details.BindingContext = this;

            Application.Current.MainPage = Details;

            Seleccion = Item;

            List<byte> Lista = new List<byte>();

            // Offers terms 0 through PlazoMáximo, e.g. 12 gives 13 entries; choosing 0 keeps
            // Calcular disabled because PuedeCalcular requires Plazo above 0.
            for (byte i = 0; i < Seleccion.Tipo.PlazoMáximo + 1; i++)
            {
                Lista.Add(i);
            }

            Meses = Lista;


            #region Refinanciado

            if (Seleccion.Tipo.Tipo == 10000009) //Refinanciado
            {
                // Takes the first refinanced credit with capital left, or null when there is none
                // or Créditos is null.
                Crédito CréditoActual = Cuentas.Créditos?.Where(W => W.Tipo == 10000009 && W.BalanceCapital > 0).DefaultIfEmpty().First();

                if (CréditoActual != null)
                {
                    // Worked case: MontoMáximo 100000, capital 30000 and pending interest 2000
                    // give Deuda 32000 and LimiteCrédito 68000; a debt above the maximum clamps
                    // the limit to 0. Disponible grows by the current credit's Descuento.
                    Deuda = CréditoActual.BalanceCapital + CréditoActual.InterésPendiente;
                    Seleccion.Tipo.MontoMáximo = Seleccion.Tipo.MontoMáximo;

                    if (Seleccion.Tipo.MontoMáximo < 0)
                    {
                        Seleccion.Tipo.MontoMáximo = 0;
                    }

                    LimiteCrédito = Seleccion.Tipo.MontoMáximo - Deuda;

                    if (LimiteCrédito < 0)
                    {
                        LimiteCrédito = 0;
                    }

                    Disponible = Disponible + CréditoActual.Descuento;
                }

                else
                {
                    // Without a current refinanced credit the whole maximum is available.
                    LimiteCrédito = Seleccion.Tipo.MontoMáximo;
                }
            }

            #endregion Refinanciado

            //Prestamos de Temporada
            if (TiposPrestamosTemporada.Any(A => A.TipoCuentaId == Seleccion.Tipo.Tipo))
            {
                // A seasonal type's limit is its maximum, set after the refinanced block so it
                // wins if both apply.
                LimiteCrédito = Seleccion.Tipo.MontoMáximo;
            }

            if (Generales.RequiereCuentaBancaria)
            {
                var Texto = new StringBuilder();
                Texto.AppendLine("Antes de continuar con la solicitud, debes tener a mano un comprobante de caja de " +
                    "BANRESERVAS de su cuenta nomina, en donde se visualice el numero de cuenta en donde se realizara el desembolsado " +
                    "el préstamo.");


                // The alert is not awaited, so this method returns while it is still open.
                Application.Current.MainPage.DisplayAlert("Información", Texto.ToString(), "Continuar");
            }
        }

        private bool PuedeGuardar()
        {
            if (Seleccion == null)
            {
                return false;
            }

            // Saving needs a calculation with transactions, an amount no larger than the type's
            // maximum, and a monthly payment within Disponible; e.g. a payment of 4500 against
            // Disponible 4000 keeps it disabled.
            return Calculo != null
                && Calculo.TieneTransacciones
                && Functions.IsDecimal(Monto) &&
                Decimal.Parse(Monto) <= Seleccion.Tipo.MontoMáximo &&
                Calculo.CuotaMensual <= Disponible;
        }

        public async void Guardar()
        {
            ConfirmConfig confirmConfig = new Acr.UserDialogs.ConfirmConfig();
            confirmConfig.SetTitle("Mensaje de confirmacion");
            confirmConfig.SetOkText("Acepto");
            confirmConfig.SetMessage("Esta seguro que desea enviar esta solicitud de prestamo? ");
            confirmConfig.SetCancelText("No Acepto");

            // Nothing is sent unless the user accepts the confirmation.
            if (await UserDialogs.Instance.ConfirmAsync(confirmConfig))
            {
                // Monto goes as typed text; Format escapes each value and renders numbers in the
                // invariant culture.
                Object[] Parámetros = { Seleccion.Tipo.Tipo, Monto, Plazo, Seleccion.Tipo.TasaInterésAnual, Calculo.CuotaMensual };

                Object Resultado = await Execute(Constants.CrearSolicitudUrl, Parámetros);
                try
                {
                    // A numeric result counts as success and opens a new View.SolicitudPréstamo
                    // page; otherwise the service's stored message is shown.
                    if (Resultado != null && Functions.IsNumeric(Resultado))
                    {
                        Application.Current.MainPage = new View.SolicitudPréstamo();
                    }
                    else
                    {
                        Mensaje = Constants.ExceptionMessageAsync;
                    }

                }
                catch (Exception ex)
                {
                    Mensaje = ex.Message;
                }
            }
        }

        private bool PuedeCalcular()
        {
            if (Seleccion == null)
            {
                return false;
            }

            bool Puede = false;

            if (TiposPrestamosTemporada.Any(A => A.TipoCuentaId == Seleccion.Tipo.Tipo))
            {
                var Oferta = TiposPrestamosTemporada.Single(A => A.TipoCuentaId == Seleccion.Tipo.Tipo);
                List<Decimal> Montos = new List<decimal>();

                // Builds the allowed amounts from MontoDesde in steps of MontoIncremento up to
                // MontoHasta, e.g. 5000 to 20000 by 5000 gives 5000, 10000, 15000 and 20000, so
                // 12000 is refused.
                for (Decimal i = Oferta.MontoDesde; i <= Oferta.MontoHasta; i = i + Oferta.MontoIncremento)
                {
                    Montos.Add(i);
                }

                Puede = Plazo > 0 && Functions.IsDecimal(Monto) && Decimal.Parse(Monto) >= Oferta.MontoDesde && Decimal.Parse(Monto) <= Oferta.MontoHasta && Montos.Contains(Decimal.Parse(Monto));
            }

            else
            {
                // Other types need a term above 0 and an amount within LimiteCrédito as set by
                // Solicitar.
                Puede = Plazo > 0 && Functions.IsDecimal(Monto) && Decimal.Parse(Monto) <= LimiteCrédito;
            }

            return Puede;
        }

        private async void Calcular()
        {
            // With a debt, the user confirms the combined amount first, e.g. 50000 requested plus
            // 32000 owed shows 82000; cancelling leaves everything unchanged.
            if (Deuda > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Monto de la solicitud:");
                sb.AppendLine("          RD$" + Decimal.Parse(Monto).ToString("###,##0.00"));
                sb.AppendLine();
                sb.AppendLine("Monto de la deuda actual:");
                sb.AppendLine("          RD$" + Deuda.ToString("###,##0.00"));
                sb.AppendLine();
                sb.AppendLine("Nuevo monto de la solicitud:");
                sb.AppendLine("          RD$" + (Decimal.Parse(Monto) + Deuda).ToString("###,##0.00"));

                if (!await Application.Current.MainPage.DisplayAlert("Confirmación", sb.ToString(), "Continuar", "Cancelar"))
                {
                    return;
                }
            }

            // Monto is replaced by amount plus debt, written in the current culture so the
            // setter's parse accepts it; with no debt the value is unchanged.
            Monto = (Decimal.Parse(Monto) + Deuda).ToString();

            // Calculo's setter re-evaluates GuardarCommand and shows the result when it has
            // transactions.
            Calculo = await new CalculadoraService(true).Search(Seleccion.Tipo.Tipo, Plazo, Decimal.Parse(Monto));

            if (Calculo.CuotaMensual > Disponible)
            {
                Mensaje = "La cuota mensual excede el limite disponible";
            }

            else
            {
                Mensaje = String.Empty;
            }

            // Marks that a calculation has run, for bindings on habilitarCalculo.
            habilitarCalculo = false;
        }

        private bool _habilitarCalculo;

        public bool habilitarCalculo
        {
            get { return _habilitarCalculo; }
            set
            {
                _habilitarCalculo = value;
                OnPropertyChanged("habilitarCalculo");
            }
        }

        public void MostrarPagare()
        {
            // Only raises MostrarPagaré; the subscriber does the showing.
            if (MostrarPagaré != null)
            {
                MostrarPagaré(this, null);
            }
        }

        public event EventHandler MostrarPagaré;

        Command _AceptarPagareCommand;

        public Command AceptarPagareCommand
        {
            get
            {
                // Created on first read and cached, unlike SolicitarCommand.
                if (_AceptarPagareCommand == null)
                {
                    _AceptarPagareCommand = new Command(AceptarPagare, PuedeAceptarPagare);
                }

                return _AceptarPagareCommand;
            }
        }

        private Boolean PuedeAceptarPagare()
        {
            return true;
        }

        private void AceptarPagare()
        {
            // Accepting only raises Solicitando for its subscribers.
            EnSolicitando();
        }

        public event EventHandler Solicitando;

        private void EnSolicitando()
        {
            if (Solicitando != null)
            {
                Solicitando(this, null);
            }
        }

        public async void Guardar(CédulaViewModel _CédulaViewModel)
        {
            try
            {
                // Stops before any call when PuedeContinuar reports the cédula capture incomplete.
                if (!_CédulaViewModel.PuedeContinuar())
                {
                    Mensaje = "La captura de la cédula es obligatoria";
                    return;
                }


                Dialog.ShowLoading();

                // Decimal.Parse uses the current culture, matching how Monto was validated.
                long SolicitudPréstamoId = await new SolicitudPréstamoService(false).Insert(Seleccion.Tipo.Tipo, Decimal.Parse(Monto), Plazo, Seleccion.Tipo.TasaInterésAnual, Calculo.CuotaMensual);

                // Once an id comes back, every path ends in EnMuestraComprobante whether or not
                // the photo uploads succeed; only the front upload's result gates the back upload,
                // and the bank account upload's result is not checked.
                if (SolicitudPréstamoId > 0)
                {
                    long Imagen = await new ImagenService(false).GuardarFoto(SolicitudPréstamoId, _CédulaViewModel.Anverso.Foto, "Anverso", _CédulaViewModel.Anverso.NombreArchivo, "SolicitudesPrestamos");

                    if (Imagen > 0)
                    {
                        // Waits one second before the next upload.
                        await Task.Delay(1000);

                        Imagen = await new ImagenService(false).GuardarFoto(SolicitudPréstamoId, _CédulaViewModel.Reverso.Foto, "Reverso",_CédulaViewModel.Reverso.NombreArchivo, "SolicitudesPrestamos");

                        if (Imagen > 0)
                        {
                            if (Generales.RequiereCuentaBancaria)
                            {
                                await Task.Delay(1000);
                                await new ImagenService(false).GuardarFoto(SolicitudPréstamoId, _CédulaViewModel.CuentaBancaria.Foto, "Cuenta bancaria", _CédulaViewModel.CuentaBancaria.NombreArchivo, "SolicitudesPrestamos");

                                EnMuestraComprobante(SolicitudPréstamoId);
                            }

                            else
                            {
                                EnMuestraComprobante(SolicitudPréstamoId);
                            }

                        }

                        else
                        {
                            EnMuestraComprobante(SolicitudPréstamoId);
                        }
                    }

                    else
                    {
                        EnMuestraComprobante(SolicitudPréstamoId);
                    }
                }
                else
                {
                    // A failed insert shows the stored service message and hides the dialog here,
                    // since EnMuestraComprobante is not reached.
                    Mensaje = Constants.ExceptionMessageAsync;
                    Dialog.HideLoading();
                }
            }
            catch (Exception)
            {
                // Any exception shows Constants.ExceptionMessageAsync rather than the exception's
                // own message.
                Mensaje = Constants.ExceptionMessageAsync;
                Dialog.HideLoading();
            }
        }

        /// <summary>
        /// Filled by EnMuestraComprobante before MuestraComprobante fires, so handlers can read it.
        /// </summary>
        public ComprobanteViewModel Comprobante;

        public event EventHandler MuestraComprobante;
        private void EnMuestraComprobante(Int64 Numero)
        {
            // Hides the dialog that Guardar(CédulaViewModel) opened.
            Dialog.HideLoading();

            Comprobante = new ComprobanteViewModel() { Tipo = "Solicitud de préstamo", Servicio = Seleccion.Tipo.Descripción.Capitalize(), Numero = Numero.ToString() };

            if (MuestraComprobante != null)
            {
                MuestraComprobante(this, null);
            }
        }
    }
}
