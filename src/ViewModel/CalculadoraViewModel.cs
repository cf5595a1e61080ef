/*
 * Backs a loan calculator: the user picks one of a fixed list of credit types, enters a term in
 * months and an amount, and CalcularCommand sends these to the calculator service through the
 * inherited Search. Assigning the returned Calculadora to Model is what drives everything else:
 * when it carries transactions, Resumen fills the summary figures and the amortization command is
 * re-enabled. Each input setter re-queries CalcularCommand, so the button tracks input validity as
 * the user types. The amortization schedule itself is shown by whoever subscribes to
 * ShowAmortización.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;

namespace Brinebex.CoopApp.ViewModel
{
    public class CalculadoraViewModel : ViewModelBase<Calculadora>
    {
        private Calculadora _Model;
        /// <summary>
        /// Result of the last calculation; the setter is the single point that turns a service
        /// reply into summary values.
        /// </summary>
        public Calculadora Model
        {
            get { return _Model; }
            set
            {
                _Model = value;
                OnPropertyChanged("Model");
                    
                // A null model or an empty transaction list leaves the previous summary figures
                // and VerDetalle as they were.
                if (
                    _Model != null &&
                    _Model.Transacciones != null &&
                    _Model.Transacciones.Any())
                {
                    Resumen();
                    ((RelayCommand)(AmortizaciónCommand)).RaiseCanExecuteChanged();
                }
            }
        }

        private ObservableCollection<TipoCuentaCrédito> _TipoCuenta;
        public ObservableCollection<TipoCuentaCrédito> TipoCuenta
        {
            get { return _TipoCuenta; }
            set
            {
                _TipoCuenta = value;
                OnPropertyChanged("TipoCuenta");
            }
        }

        private TipoCuentaCrédito _TipoCuentaSeleccionada;
        /// <summary>
        /// Copies the chosen type's id into TipoCuentaCréditoId, whose setter refreshes
        /// CalcularCommand; a selection with a null value is not handled here.
        /// </summary>
        public TipoCuentaCrédito TipoCuentaSeleccionada
        {
            get { return _TipoCuentaSeleccionada; }
            set
            {
                _TipoCuentaSeleccionada = value;
                TipoCuentaCréditoId = value.TipoCuentaCréditoId;
                OnPropertyChanged("TipoCuentaSeleccionada");
            }
        }

        private int _TipoCuentaCréditoId;
        /// <summary>
        /// Zero means no credit type chosen yet, which PuedeCalcular treats as not ready.
        /// </summary>
        public int TipoCuentaCréditoId
        {
            get { return _TipoCuentaCréditoId; }
            set
            {
                _TipoCuentaCréditoId = value;
                ((RelayCommand)(CalcularCommand)).RaiseCanExecuteChanged();
            }
        }

        private string _PlazoMes;
        /// <summary>
        /// Kept as text for the entry binding; only values accepted by Functions.IsByte are stored,
        /// so other input is dropped without a change notification and the previous value stays.
        /// </summary>
        public string PlazoMes
        {
            get { return _PlazoMes; }
            set
            {
                if (Functions.IsByte(value))
                {
                    _PlazoMes = value;
                    OnPropertyChanged("PlazoMes");
                    ((RelayCommand)(CalcularCommand)).RaiseCanExecuteChanged();
                }
            }
        }

        private string _Monto;
        /// <summary>
        /// Same filtering as PlazoMes, using Functions.IsDecimal, so Calcular can later parse it
        /// with Decimal.Parse.
        /// </summary>
        public string Monto
        {
            get { return _Monto; }
            set
            {
                if (Functions.IsDecimal(value))
                {
                    _Monto = value;
                    OnPropertyChanged("Monto");
                    ((RelayCommand)(CalcularCommand)).RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// The summary values from here to TotalPagar are written only by Resumen.
        /// </summary>
        private decimal _CuotaCapital;
        public decimal CuotaCapital
        {
            get { return _CuotaCapital; }
            set
            {
                _CuotaCapital = value;
                OnPropertyChanged("CuotaCapital");
            }
        }

        private decimal _CuotaInterés;
        public decimal CuotaInterés
        {
            get { return _CuotaInterés; }
            set
            {
                _CuotaInterés = value;
                OnPropertyChanged("CuotaInterés");
            }
        }

        private decimal _CuotaMensual;
        public decimal CuotaMensual
        {
            get { return _CuotaMensual; }
            set
            {
                _CuotaMensual = value;
                OnPropertyChanged("CuotaMensual");
            }
        }

        private decimal _TasaInterés;
        public decimal TasaInterés
        {
            get { return _TasaInterés; }
            set
            {
                _TasaInterés = value;
                OnPropertyChanged("TasaInterés");
            }
        }

        private decimal _InterésPlanificado;
        public decimal InterésPlanificado
        {
            get { return _InterésPlanificado; }
            set
            {
                _InterésPlanificado = value;
                OnPropertyChanged("InterésPlanificado");
            }
        }

        private decimal _TotalPagar;
        public decimal TotalPagar
        {
            get { return _TotalPagar; }
            set
            {
                _TotalPagar = value;
                OnPropertyChanged("TotalPagar");
            }
        }

        public ICommand CalcularCommand { get; private set; }
        public ICommand AmortizaciónCommand { get; private set; }

        /// <summary>
        /// Turned on by Resumen once a calculation has produced transactions, to reveal the summary
        /// section.
        /// </summary>
        private bool _VerDetalle;
        public bool VerDetalle
        {
            get { return _VerDetalle; }
            set
            {
                _VerDetalle = value;
                OnPropertyChanged("VerDetalle");
            }
        }

        /// <summary>
        /// Commands are created after Cargar; the Model and input setters cast them to
        /// RelayCommand, so they must exist before any of those setters runs.
        /// </summary>
        public CalculadoraViewModel()
        {
            Cargar();

            CalcularCommand = new RelayCommand(Calcular, PuedeCalcular);
            AmortizaciónCommand = new RelayCommand(VerAmortización, PuedeVerAmortización);
        }

        /// <summary>
        /// Fills the picker with three hard-coded credit types; nothing is fetched from the service
        /// here.
        /// </summary>
        private void Cargar()
        {
            var Cuentas = new[] {
                new TipoCuentaCrédito(10000000, "Préstamo normal", 36, 18),
                new TipoCuentaCrédito(10000009, "Préstamo gerencial", 24, 12),
                new TipoCuentaCrédito(10000011, "Préstamo inversión", 120, 18)
            };
            TipoCuenta = new ObservableCollection<TipoCuentaCrédito>(Cuentas);
        }

        /// <summary>
        /// Requires a chosen type, a term and amount that pass the same checks as their setters,
        /// and a connection as reported by Functions.IsConnected.
        /// </summary>
        public bool PuedeCalcular()
        {
            return TipoCuentaCréditoId > 0
                && Functions.IsByte(PlazoMes)
                && Functions.IsDecimal(Monto)
                && Functions.IsConnected();
        }

        /// <summary>
        /// Parameter order is type id, term as a byte, then amount as a decimal, matching what the
        /// calculator endpoint receives.
        /// </summary>
        public async void Calcular()
        {
            var Parameters = new object[]{
                this.TipoCuentaCréditoId,
                Byte.Parse(this.PlazoMes),
                Decimal.Parse(this.Monto)
            };

            // Going through the Model setter, rather than the field, is what triggers Resumen and
            // the command refresh.
            Model = await Search(Constants.CalculadoraUrl, Parameters);
        }

        /// <summary>
        /// Mirrors the condition in the Model setter, so the amortization button is enabled exactly
        /// when a summary was produced.
        /// </summary>
        public bool PuedeVerAmortización()
        {
            return Model != null
                && Model.Transacciones != null
                && Model.Transacciones.Any();
        }

        /// <summary>
        /// Sends this view model as sender and no event data; listeners decide how to present the
        /// schedule.
        /// </summary>
        public void VerAmortización()
        {
            ShowAmortización(this, null);
        }

        public event EventHandler ShowAmortización;

        /// <summary>
        /// Derives the summary from the transaction rows: the largest capital and interest payments
        /// make up the monthly installment, and the sums give the totals. For example, rows with
        /// capital 100 and 100 and interest 20 and 10 give CuotaCapital 100, CuotaInterés 20,
        /// CuotaMensual 120, InterésPlanificado 30 and TotalPagar 230.
        /// </summary>
        private void Resumen()
        {
            CuotaCapital = Model.Transacciones.Select(S => S.MontoCapital).Max();
            CuotaInterés = Model.Transacciones.Select(S => S.PagoInterés).Max();
            CuotaMensual = this.CuotaCapital + this.CuotaInterés;
            // The highest rate among the rows is taken as the loan's rate.
            TasaInterés = Model.Transacciones.Select(S => S.TasaInterés).Max();
            InterésPlanificado = Model.Transacciones.Select(S => S.PagoInterés).Sum();
            TotalPagar = Model.Transacciones.Select(S => S.MontoCapital + S.PagoInterés).Sum();

            VerDetalle = true;
        }
    }
}
