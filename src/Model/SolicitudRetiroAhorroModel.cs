/*
 * Decides whether a withdrawal is allowed, based on the account and any existing request, and
 * records the reason in a message.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
    public class SolicitudRetiroAhorroModel
    {
        public CuentaRetiro Cuenta { get; set; }
        public SolicitudRetiroAhorro Solicitud { get; set; }
        public bool TieneSolicitud
        {
            get
            {
                return (
                    Solicitud != null &&
                    Solicitud.SolicitudRetiroAhorroId > 0
                );
            }
        }

        /// <summary>
        /// Reading this getter also sets PuedeRetirarMensaje, so read it before the message. A
        /// request with an id above zero overrides the account's verdict to false. With no account
        /// and no request, the result is false and the message is left unchanged.
        /// </summary>
        public bool PuedeRetirar
        {
            get
            {
                bool Retorno = false;

                if (Cuenta != null)
                {
                    Retorno = Cuenta.PuedeRetirar;
                    PuedeRetirarMensaje = Cuenta.PuedeRetirarMensaje;
                }

                if (TieneSolicitud)
                {
                    Retorno = false;
                    PuedeRetirarMensaje = string.Format(
                        "Su solicitud #{0} se encuentra en proceso.",
                        Solicitud.SolicitudRetiroAhorroId
                        );
                }

                return Retorno;
            }
        }

        public string PuedeRetirarMensaje { get; private set; }
    }
}
