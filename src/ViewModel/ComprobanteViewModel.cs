/*
 * Supplies the data shown on a receipt: type, service and number are set by the caller and raise
 * change notifications, while date and time are computed from the current clock on every read and
 * never notify, so they show the moment the binding first read them. The date uses the long date
 * pattern in es-ES and the time the long time pattern in es-MX.
 */
using System;
using System.Globalization;
using Brinebex.CoopApp.Helpers;

namespace Brinebex.CoopApp.ViewModel
{
    public class ComprobanteViewModel : NotifyProperty
    {
        private string _Tipo;
        public string Tipo
        {
            get { return _Tipo; }
            set
            {
                _Tipo = value;
                OnPropertyChanged("Tipo");
            }
        }

        private string _Servicio;
        public string Servicio
        {
            get { return _Servicio; }
            set
            {
                _Servicio = value;
                OnPropertyChanged("Servicio");
            }
        }

        public string Fecha
        {
            get { return DateTime.Now.ToString("D", new CultureInfo("es-ES")); }
        }

        public string Hora
        {
            get { return DateTime.Now.ToString("T", new CultureInfo("es-MX")); }
        }

        private string _Numero;
        public string Numero
        {
            get { return _Numero; }
            set
            {
                _Numero = value;
                OnPropertyChanged("Numero");
            }
        }

        public ComprobanteViewModel() { }
    }
}
