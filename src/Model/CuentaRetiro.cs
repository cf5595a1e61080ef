/*
 * Carries one account's withdrawal figures and the messages explaining whether a withdrawal is
 * allowed and what is pledged. It holds no logic.
 */
namespace Brinebex.CoopApp.Model
{
    public class CuentaRetiro
    {
        public int Codigo { get; set; }
        public int TipoCuentaId { get; set; }
        public string TipoCuentaDescripcion { get; set; }
        public decimal Balance { get; set; }
        public decimal Pignorado { get; set; }
        public decimal Minimo { get; set; }
        public decimal Disponible { get; set; }
        public bool PuedeRetirar { get; set; }
        public string PuedeRetirarMensaje { get; set; }
        public string PignoradoMensaje { get; set; }
    }
}
