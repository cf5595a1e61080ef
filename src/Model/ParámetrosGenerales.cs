/*
 * Plain data record of general parameters: available amount, pending request total, a bank-account
 * flag, and yes/no flags for new services and seasonal loans, each paired with a text description.
 */
namespace Brinebex.CoopApp.Model
{
    public class ParámetrosGenerales
    {
        public decimal Disponible { get; set; }
        public decimal MontoSolicitudesPendientes { get; set; }
        public bool PuedeSolicitarNuevoServicio { get; set; }
        public string PuedeSolicitarNuevoServicioDescripción { get; set; }
        public bool RequiereCuentaBancaria { get; set; }
        public bool PuedeSolicitarPréstamoTemporada { get; set; }
        public string PuedeSolicitarPréstamoTemporadaDescripción { get; set; }
    }
}
