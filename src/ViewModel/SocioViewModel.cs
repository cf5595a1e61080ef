/*
 * Exposes the signed-in member for binding. Model is taken from the shared Constants.Socio at
 * construction. Nombre and Codigo are plain notifying properties. Saludo builds a time-of-day
 * greeting from the model's name and cooperative district.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using System;
using System.Globalization;

namespace Brinebex.CoopApp.ViewModel
{
    public class SocioViewModel : ViewModelBase<Socio>
    {
        #region Model
        private Socio _Model;
        public Socio Model
        {
            get { return _Model; }
            set
            {
                _Model = value;
                OnPropertyChanged("Model");
            }
        }
        #endregion
        #region Nombre
        private string _Nombre;
        public string Nombre
        {
            get { return _Nombre; }
            set
            {
                _Nombre = value;
                OnPropertyChanged("Nombre");
            }
        }
        #endregion
        #region Codigo
        private string _Codigo;
        public string Codigo
        {
            get { return _Codigo; }
            set
            {
                _Codigo = value;
                OnPropertyChanged("Codigo");
            }
        }
        #endregion 
        #region Saludo
        public string Saludo
        {
            get
            {
                string _Saludo = string.Empty;
                // Any exception, for example a null Model, leaves the greeting empty rather than
                // failing the binding.
                try
                {
                    // The invariant-culture AM/PM marker picks morning before noon. From 12:00 to
                    // 17:59 the greeting is afternoon, and from 18:00 on it is evening. For
                    // example, 15:30 reads PM with hour 15, so it gives Buenas Tardes.
                    if (DateTime.Now.ToString("tt", CultureInfo.InvariantCulture) == "AM")
                        _Saludo = string.Format("Buenos Días {0} {1}", this.Model.Nombre, this.Model.DistritoCooperativo);
                    else if (DateTime.Now.Hour < 18)
                        _Saludo = string.Format("Buenas Tardes {0} {1}", this.Model.Nombre, this.Model.DistritoCooperativo);
                    else
                        _Saludo = string.Format("Buenas Noches {0} {1}", this.Model.Nombre, this.Model.DistritoCooperativo);
                }
                catch (Exception) { }

                return _Saludo.Capitalize();
            }
        }
        #endregion
        #region Ctor
        public SocioViewModel()
        {
            // Reads whatever member Constants.Socio holds at this moment; a later change there is
            // not seen unless Model is set again.
            this.Model = Constants.Socio;
        }
        #endregion
    }
}
