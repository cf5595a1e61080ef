using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

using System.Text;

namespace Brinebex.CoopApp.Model
{
    /// <summary>
    /// Groups a loan type, the member's request and, if it applies, the seasonal loan settings.
    /// </summary>
    public class SolicitudPréstamoDetalle
    {
        /// <summary>
        /// Tipo de crédito.
        /// </summary>
        public TipoPréstamo Tipo { get; set; }

        /// <summary>
        /// Datos de la solicitud, si existe.
        /// </summary>
        public SolicitudPréstamo Solicitud { get; set; }

        /// <summary>
        /// Préstamo en temporada.
        /// </summary>
        public TipoPrestamoTemporada PréstamoTemporada { get; set; }

        /// <summary>
        /// Sabe si existe solicitud activa.
        /// </summary>
        public bool TieneSolicitud
        {
            get
            {
                // Estado 0 means there is no active request, even when the object exists.
                return (Solicitud != null && Solicitud.Estado > 0);
            }
        }

        public bool EsPrestamoTemporada
        {
            // A TipoCuentaId of 0 marks an empty seasonal setting, so it counts as no seasonal
            // loan.
            get { return (this.PréstamoTemporada != null && this.PréstamoTemporada.TipoCuentaId > 0); }
        }

        /// <summary>
        /// Representa una línea que explica el préstamo en temporada.
        /// </summary>
        public string LíneaPréstamoTemporada
        {
            get
            {
                if (EsPrestamoTemporada)
                {
                    StringBuilder Texto = new StringBuilder();
                    // For example, 5000, 20000 and 1000 give "Desde RD$5,000.00 a RD$20,000.00, en
                    // intervalos de RD$1,000.00."
                    Texto.AppendLine("Desde RD$" + PréstamoTemporada.MontoDesde.ToString("###,##0.00") + " a RD$" + PréstamoTemporada.MontoHasta.ToString("###,##0.00") + ", en intervalos de RD$" + PréstamoTemporada.MontoIncremento.ToString("###,##0.00") + ".");
                    // AppendLine adds a line break at the end, so the text ends with a newline.
                    return Texto.ToString();
                }
                return string.Empty;
            }
        }

    }
}
