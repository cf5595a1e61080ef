/*
 * Bindable access request. Every property stores its value in a backing field and then calls
 * OnPropertyChanged from the NotifyProperty base, so a bound view sees each change. No setter
 * compares the old and new values, so assigning the same value again still raises a notification.
 * The fields hold the request id, user, Cédula, member code, names, surnames, email, phone and
 * date, and nothing here validates them.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;
namespace Brinebex.CoopApp.Model
{
    using System;
    using Brinebex.CoopApp.Helpers;

    public class SolicitudAcceso : NotifyProperty
    {
        /// <summary>
        /// Backing field. Writing it directly skips the change notification, so assign the property
        /// instead; the same holds for every backing field below.
        /// </summary>
        private long _SolicitudAccesoId;
        public long SolicitudAccesoId
        {
            get { return _SolicitudAccesoId; }
            set
            {
                _SolicitudAccesoId = value;
                OnPropertyChanged();
            }
        }

        private string _Usuario;
        public string Usuario
        {
            get { return _Usuario; }
            set
            {
                _Usuario = value;
                OnPropertyChanged();
            }
        }

        private string _Cédula;
        public string Cédula
        {
            get { return _Cédula; }
            set
            {
                _Cédula = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stays at zero until assigned, as an int default.
        /// </summary>
        private int _CódigoSocio;
        public int CódigoSocio
        {
            get { return _CódigoSocio; }
            set
            {
                _CódigoSocio = value;
                OnPropertyChanged();
            }
        }

        private string _Nombres;
        public string Nombres
        {
            get { return _Nombres; }
            set
            {
                _Nombres = value;
                OnPropertyChanged();
            }
        }

        private string _Apellidos;
        public string Apellidos
        {
            get { return _Apellidos; }
            set
            {
                _Apellidos = value;
                OnPropertyChanged();
            }
        }

        private string _CorreoElectrónico;
        public string CorreoElectrónico
        {
            get { return _CorreoElectrónico; }
            set
            {
                _CorreoElectrónico = value;
                OnPropertyChanged();
            }
        }

        private string _Teléfono;
        public string Teléfono
        {
            get { return _Teléfono; }
            set
            {
                _Teléfono = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds DateTime.MinValue until set, because DateTime is a value type.
        /// </summary>
        private DateTime _Fecha;
        public DateTime Fecha
        {
            get { return _Fecha; }
            set
            {
                _Fecha = value;
                OnPropertyChanged();
            }
        }
        
    }

    
}
