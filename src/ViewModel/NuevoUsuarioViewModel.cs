/*
 * Drives a three-step sign-up wizard whose step is held in Tab. At 0 the user proves membership
 * with Cédula, CódigoSocio and FechaNacimiento; at 1 they fill the access request; at 2 a receipt
 * is shown. Both steps share PuedeContinuar: PuedeValidarSocio clears it on every can-execute
 * query, only a successful ValidarSocio sets it, and PuedeRegistrar recomputes it whenever a
 * step-1 field changes. Continuar reads that flag to move from 0 to 1 or to call Registrar. On a
 * positive id, Registrar moves to step 2 and fills Comprobante, and text for the view goes through
 * Mensaje.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Service;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Brinebex.CoopApp.ViewModel
{
    public class NuevoUsuarioViewModel : NotifyProperty
    {
        private string _Cédula;
        private string _CódigoSocio;
        private DateTime _FechaNacimiento;
        private ObservableCollection<string> _CódigosÁreas;
        private string _CódigoÁrea;
        private string _Contraseña;
        private string _ContraseñaRepetida;
        private SolicitudAcceso _Solicitud;
        private ComprobanteViewModel _Comprobante;
        private string _Mensaje;
        private byte _Tab;
        private bool _PuedeContinuar;
        private Command _ValidarSocioCommand;
        private bool _SocioValido;
        private bool _Registrado;

        public string Cédula
        {
            get
            {
                return _Cédula;
            }
            set
            {
                _Cédula = value;
                OnPropertyChanged("Cédula");
                // Re-querying the command runs PuedeValidarSocio, which also clears
                // PuedeContinuar, so editing any identity field after a successful check forces a
                // new validation before the wizard can move on.
                ValidarSocioCommand.ChangeCanExecute();
            }
        }

        public string CódigoSocio
        {
            get
            {
                return _CódigoSocio;
            }
            set
            {
                _CódigoSocio = value;
                OnPropertyChanged("CódigoSocio");
                ValidarSocioCommand.ChangeCanExecute();
            }
        }

        public DateTime FechaNacimiento
        {
            get
            {
                return _FechaNacimiento;
            }
            set
            {
                _FechaNacimiento = value;
                OnPropertyChanged("FechaNacimiento");
                ValidarSocioCommand.ChangeCanExecute();
            }
        }

        public ObservableCollection<string> CódigosÁreas
        {
            get
            {
                // Built on first read and reused afterwards, so the view always binds to the same
                // collection instance.
                if (_CódigosÁreas == null)
                {
                    string[] Códigos = new string[]
                    {
                        "809",
                        "829",
                        "849"
                    };

                    _CódigosÁreas = new ObservableCollection<string>(Códigos);
                }

                return _CódigosÁreas;
            }
        }

        public string CódigoÁrea
        {
            get
            {
                return _CódigoÁrea;
            }
            set
            {
                _CódigoÁrea = value;
                OnPropertyChanged("CódigoÁrea");
                // PuedeRegistrar is called for its side effect of recomputing PuedeContinuar and
                // Mensaje; its return value is dropped here.
                PuedeRegistrar();
            }
        }

        public string Contraseña
        {
            get
            {
                return _Contraseña;
            }
            set
            {
                _Contraseña = value;
                OnPropertyChanged("Contraseña");
                PuedeRegistrar();
            }
        }

        public string ContraseñaRepetida
        {
            get
            {
                return _ContraseñaRepetida;
            }
            set
            {
                _ContraseñaRepetida = value;
                OnPropertyChanged("ContraseñaRepetida");
                PuedeRegistrar();
            }
        }

        public SolicitudAcceso Solicitud
        {
            get
            {
                return _Solicitud;
            }
            set
            {
                _Solicitud = value;
                OnPropertyChanged("Solicitud");
            }
        }

        public ComprobanteViewModel Comprobante
        {
            get
            {
                return _Comprobante;
            }
            set
            {
                _Comprobante = value;
                OnPropertyChanged("Comprobante");
            }
        }

        public string Mensaje
        {
            get
            {
                return _Mensaje;
            }
            set
            {
                _Mensaje = value;
                OnPropertyChanged("Mensaje");
            }
        }

        public byte Tab
        {
            get
            {
                return _Tab;
            }
            set
            {
                _Tab = value;
                OnPropertyChanged("Tab");
            }
        }

        public NuevoUsuarioViewModel()
        {
            Tab = 0;
            // Starts at "0" because ValidarSocio calls int.Parse on it; an empty or non-numeric
            // value disables Validar.
            CódigoSocio = "0";
            // A default of 1 January 1980 already passes the 18-year check in PuedeValidarSocio,
            // so with the default CódigoSocio only Cédula decides whether Validar is enabled.
            FechaNacimiento = new DateTime(1980, 1, 1);
            Solicitud = new SolicitudAcceso();
            // Only these five request fields re-run PuedeRegistrar; other property changes on
            // Solicitud leave PuedeContinuar as it is.
            Solicitud.PropertyChanged += (S, E) =>
            {
                string[] Properties = new string[]
                {
                    "Usuario",
                    "Nombres",
                    "Apellidos",
                    "CorreoElectrónico",
                    "Teléfono"
                };

                if (Properties.Contains(E.PropertyName))
                {
                    PuedeRegistrar();
                }
            };
        }

        public bool PuedeContinuar
        {
            get
            {
                return _PuedeContinuar;
            }
            set
            {
                _PuedeContinuar = value;
                OnPropertyChanged("PuedeContinuar");
            }
        }

        /// <summary>
        /// Acts only while PuedeContinuar is set. From step 0 it moves to step 1; from step 1 it
        /// starts Registrar, which runs up to its first await before control returns here.
        /// PuedeContinuar is therefore cleared while the request is still pending, and repeated
        /// calls are ignored until the flag is set again. At step 2 the call only clears the flag.
        /// </summary>
        public void Continuar()
        {
            if (PuedeContinuar)
            {
                if (Tab == 0)
                {
                    Tab = 1;
                }
                else if (Tab == 1)
                {
                    Registrar();
                }

                PuedeContinuar = false;
            }
        }

        private bool PuedeValidarSocio()
        {
            // Clearing the flag on each can-execute query means step 0 can be left only after
            // ValidarSocio succeeds.
            PuedeContinuar = false;
            // Cédula must be numeric and exactly 11 characters, so a 10-character value keeps
            // Validar disabled. Functions.Years between the birth date and now must reach 18.
            bool CédulaOk = Functions.IsNumeric(Cédula) && Cédula.Length == 11;
            bool CódigoOk = int.TryParse(CódigoSocio, out _);
            bool FechaOk = Functions.Years(FechaNacimiento, DateTime.Now) >= 18;
            return CédulaOk && CódigoOk && FechaOk;
        }

        private async void ValidarSocio()
        {
            Dialog.ShowLoading();

            // The member data is checked remotely first; only when it matches is the second query
            // made to see whether this Cédula already has an account.
            if (await new EscalarService(true).ValidaSocio(Cédula, int.Parse(CódigoSocio), FechaNacimiento.Date))
            {
                var Existe = await new EscalarService(false).ExecuteInteger("Cedula registrada", Cédula);
                // A count above zero means the Cédula is already registered, so validation fails
                // with a help-desk message even though the member data matched.
                if (Existe > 0)
                {
                    SocioValido = false;
                    Mensaje = "Cédula ya registrada, comuníquese con el departamento de mesa de ayuda para más información";
                }
                else
                {
                    Mensaje = string.Empty;
                    SocioValido = true;
                    // The only place that lets step 0 advance.
                    PuedeContinuar = true;
                }
            }
            else
            {
                SocioValido = false;
                Mensaje = "¡Error en la validación, los datos no coinciden!";
            }

            Dialog.HideLoading();
        }

        public Command ValidarSocioCommand
        {
            get
            {
                if (_ValidarSocioCommand == null)
                {
                    // Created on first read. The identity setters reach ChangeCanExecute through
                    // this getter, so the constructor's assignments already create it.
                    _ValidarSocioCommand = new Command(ValidarSocio, PuedeValidarSocio);
                }

                return _ValidarSocioCommand;
            }
        }

        public bool SocioValido
        {
            get
            {
                return _SocioValido;
            }
            set
            {
                _SocioValido = value;
                OnPropertyChanged("SocioValido");
            }
        }

        /// <summary>
        /// Recomputes step-1 readiness from scratch. It clears PuedeContinuar and Mensaje, then
        /// runs every check without stopping: Rt ends false if any rule fails, and Mensaje keeps
        /// the last failing rule's text. Names, area code, e-mail, user and both passwords are
        /// required. The phone is optional but, when given, must be numeric and 7 characters long
        /// after trimming.
        /// </summary>
        private bool PuedeRegistrar()
        {
            PuedeContinuar = false;
            bool Rt = true;
            Mensaje = string.Empty;

            if (string.IsNullOrEmpty(Solicitud.Nombres))
            {
                Rt = false;
            }

            if (string.IsNullOrEmpty(Solicitud.Apellidos))
            {
                Rt = false;
            }

            if (string.IsNullOrEmpty(CódigoÁrea))
            {
                Rt = false;
            }

            // Both phone checks run, so "12a" first sets the non-numeric message and then the
            // length message overwrites it; the view shows only the 7-digit rule.
            if (!string.IsNullOrEmpty(Solicitud.Teléfono))
            {
                if (!Functions.IsNumeric(Solicitud.Teléfono))
                {
                    Mensaje = "El número telefónico no puede contener caracteres";
                    Rt = false;
                }

                if (Solicitud.Teléfono.Trim().Length != 7)
                {
                    Mensaje = "El número telefónico debe estar compuesto por 7 dígitos";
                    Rt = false;
                }
            }

            if (!string.IsNullOrEmpty(Solicitud.CorreoElectrónico))
            {
                if (!Functions.IsValidEmail(Solicitud.CorreoElectrónico))
                {
                    Mensaje = "El formato del correo electrónico es incorrecto";
                    Rt = false;
                }
            }
            else
            {
                Rt = false;
            }

            if (!string.IsNullOrEmpty(Solicitud.Usuario))
            {
                // Length is tested on the trimmed value but the pattern on the raw one, so "ana
                // lu" has a length of 6 yet fails the letters-only rule because of its space.
                if (Solicitud.Usuario.Trim().Length < 6)
                {
                    Mensaje = "El nombre de usuario debe tener una longitud mínima de 6 caracteres";
                    Rt = false;
                }

                Regex Regex = new Regex(@"^[a-zA-Z]+$");
                if (!Regex.IsMatch(Solicitud.Usuario))
                {
                    Mensaje = "El nombre de usuario solo puede tener letras";
                    Rt = false;
                }
            }
            else
            {
                Rt = false;
            }

            if (!string.IsNullOrEmpty(Contraseña))
            {
                if (Contraseña.Length < 4)
                {
                    Mensaje = "La contraseña no puede tener menos de 4 caracteres";
                    Rt = false;
                }
            }
            else
            {
                Rt = false;
            }

            if (!string.IsNullOrEmpty(ContraseñaRepetida))
            {
                // Compared only once the repeat field is non-empty; an empty repeat fails without
                // any message.
                if(Contraseña != ContraseñaRepetida)
                {
                    Mensaje = "Las contraseñas no son iguales";
                    Rt = false;
                }
            }
            else
            {
                Rt = false;
            }

            // The result reaches Continuar through PuedeContinuar, which is the flag it reads.
            PuedeContinuar = Rt;
            return Rt;
        }

        public async void Registrar()
        {
            Mensaje = string.Empty;
            Dialog.ShowLoading();

            // The phone is sent as the area code followed by the local digits, so "809" and
            // "1234567" become "8091234567". CódigoSocio is converted again from the text accepted
            // in step 0.
            var SolicitudId = await new SolicitudAccesoService(false).Crear(Solicitud.Usuario, Cédula, Convert.ToInt32(CódigoSocio), Solicitud.Nombres, Solicitud.Apellidos, Solicitud.CorreoElectrónico, CódigoÁrea + Solicitud.Teléfono, Contraseña);

            Dialog.HideLoading();

            // A positive id means the request was created, and Tab 2 shows the receipt with the
            // upper-cased user name and that id. Any other value keeps the user on step 1 with
            // Constants.ExceptionMessageAsync.
            if (SolicitudId > 0)
            {
                Tab = 2;
                PuedeContinuar = false;
                Registrado = true;
                Comprobante = new ComprobanteViewModel()
                {
                    Tipo = "Solicitud de acceso al sistema",
                    Servicio = Solicitud.Usuario.ToUpper(),
                    Numero = SolicitudId.ToString()
                };
            }
            else
            {
                Mensaje = Constants.ExceptionMessageAsync;
            }
        }

        public bool Registrado
        {
            get
            {
                return _Registrado;
            }
            set
            {
                _Registrado = value;
                OnPropertyChanged("Registrado");
            }
        }
    }
}
