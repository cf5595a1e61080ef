/*
 * Collects photos of an identity document's front and back, plus a bank account photo when
 * RequiereCuentaBancaria is set. Each photo is handled by its own CamaraViewModel, and the
 * FotoCapturada event of each re-queries ContinuarCommand, so the continue button becomes enabled
 * as soon as the last required photo is taken. PuedeContinuar decides which photos are required
 * from RequiereCuentaBancaria.
 */
using Brinebex.CoopApp.Helpers;
using Xamarin.Forms;

namespace Brinebex.CoopApp.ViewModel
{
    public class CédulaViewModel : NotifyProperty
    {
        private CamaraViewModel _Anverso;
        public CamaraViewModel Anverso
        {
            get { return _Anverso; }
            set
            {
                _Anverso = value;
                OnPropertyChanged("Anverso");
            }
        }

        private CamaraViewModel _Reverso;
        public CamaraViewModel Reverso
        {
            get { return _Reverso; }
            set
            {
                _Reverso = value;
                OnPropertyChanged("Reverso");
            }
        }

        private CamaraViewModel _CuentaBancaria;
        public CamaraViewModel CuentaBancaria
        {
            get { return _CuentaBancaria; }
            set
            {
                _CuentaBancaria = value;
                OnPropertyChanged("CuentaBancaria");
            }
        }

        private Command _ContinuarCommand;
        public Command ContinuarCommand
        {
            get
            {
                if (_ContinuarCommand == null)
                    _ContinuarCommand = new Command(Continuar, PuedeContinuar);

                return _ContinuarCommand;
            }
        }

        private bool _RequiereCuentaBancaria;
        public bool RequiereCuentaBancaria
        {
            get { return _RequiereCuentaBancaria; }
            set
            {
                _RequiereCuentaBancaria = value;
                OnPropertyChanged("RequiereCuentaBancaria");
            }
        }

        /// <summary>
        /// A null argument leaves RequiereCuentaBancaria at false, so only the two document sides
        /// are required.
        /// </summary>
        public CédulaViewModel(bool? RequiereCuentaBancaria = null)
        {
            if (RequiereCuentaBancaria.HasValue)
                this.RequiereCuentaBancaria = RequiereCuentaBancaria.Value;

            Anverso = new CamaraViewModel();
            Reverso = new CamaraViewModel();
            CuentaBancaria = new CamaraViewModel();
            
            // The subscriptions are attached to the instances created just above; a camera view
            // model assigned later through the setters is not subscribed here.
            Anverso.FotoCapturada += ((s, e) => ContinuarCommand.ChangeCanExecute());
            Reverso.FotoCapturada += ((s, e) => ContinuarCommand.ChangeCanExecute());
            CuentaBancaria.FotoCapturada += ((s, e) => ContinuarCommand.ChangeCanExecute());
        }

        /// <summary>
        /// With the bank account required all three cameras must report TieneFoto; otherwise only
        /// the front and back are checked.
        /// </summary>
        public bool PuedeContinuar()
        {
            if (RequiereCuentaBancaria)
                return
                    Anverso != null && Anverso.TieneFoto
                    && Reverso != null && Reverso.TieneFoto
                    && _RequiereCuentaBancaria && CuentaBancaria != null && CuentaBancaria.TieneFoto;
            else
                return
                    Anverso != null && Anverso.TieneFoto
                    && Reverso != null && Reverso.TieneFoto;
        }

        public void Continuar()
        {

        }
    }
}
