using Brinebex.CoopApp.Model;

namespace Brinebex.CoopApp.Helpers
{
    /// <summary>
    /// Values shared by the whole app: the signed-in member, the last service message and the
    /// service's endpoints.
    /// </summary>
    public static class Constants
    {
        #region Sesión
        public static Login Login;
        public static Socio Socio;
        public static string ExceptionMessageAsync = string.Empty;
        public static string SelectedPage = string.Empty;
        #endregion
        #region Mensajes
        public const string NoInternet = "No hay conexión a internet, verifique e intente de nuevo.";
        public const string SinInternet = "Sin conexión a internet.";
        #endregion
        #region Servicio
        /// <summary>
        /// The service's address with {0} for the endpoint; a setting that the start points at the
        /// server.
        /// </summary>
        public static string RestUrl = "http://127.0.0.1:5080/api/{0}";

        public const string LoginUrl = "Login";
        public const string EstadoCuentaUrl = "EstadoCuenta";
        public const string CalculadoraUrl = "Calculadora?Tipo={0}&Plazo={1}&Monto={2}";
        public const string TransaccionesAhorroUrl = "TransaccionesAhorro?Cuenta={0}";
        public const string TransaccionesCreditoUrl = "TransaccionesCredito?Cuenta={0}";
        public const string BuscaOficinaUrl = "BuscaOficinas";
        public const string ReclamacionesUrl = "Reclamaciones";
        public const string CrearReclamacionesUrl = "CrearReclamacion?TipoReclamacion={0}&Descripcion={1}";
        public const string SolicitudesUrl = "Solicitudes";
        public const string TiposSolicitudesUrl = "TiposSolicitudes";
        public const string CrearSolicitudUrl = "CreaSolicitudPrestamo?Tipo={0}&Monto={1}&Plazo={2}&Tasa={3}&Cuota={4}";
        #endregion
    }
}
