/*
 * Member request as shown in a list. Raw type and text strings are stored as given and turned into
 * display text when read. Tipo maps four known raw types to friendly labels. Texto parses the
 * stored text by raw type into a block of labels and, as a side effect, fills TextoFinal with the
 * matching values, so TextoFinal is only set after Texto is read. Any parsing error falls back to
 * the raw text.
 */
using Brinebex.CoopApp.Helpers;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;
using System;
using System.Text;

namespace Brinebex.CoopApp.Model
{
	public class SolicitudSocio
	{
        private string _Tipo;
        private string _SubTipo;
        private string _Texto;
        public Int64 SolicitudSocioId { get; set; }
        public string Tipo
        {
            get
            {
                switch (_Tipo)
                {
                    case "Reclamaciones":
                        return "Información";
                    case "Solicitudes prestamos":
                        return "Nuevo préstamo";
                    case "Variaciones ahorros":
                        return "Modificar de cuenta de ahorro";
                    case "Solicitudes ahorros":
                        return "Nueva cuenta de ahorro";
                    default:
                        return _Tipo;
                }
            }
            set { _Tipo = value; }
        }

        /// <summary>
        /// Capitalize is an extension method applied on every read; the raw value is kept exactly
        /// as set.
        /// </summary>
        public string SubTipo { get { return _SubTipo.Capitalize(); } set { _SubTipo = value; } }
        public string Texto
        {
            get
            {
                try
                {
                    // Switches on the raw _Tipo, not on the mapped Tipo label, so the case strings
                    // must match the stored values.
                    switch (_Tipo)
                    {
                        case "Reclamaciones":
                            return _Texto;

                        case "Solicitudes prestamos":
                            // Loan text is expected as amount|term|rate|installment separated by
                            // pipes. Empty pieces are dropped, so two adjacent pipes shift every
                            // later field down one place.
                            string[] sSplit = _Texto.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                            decimal Monto = decimal.Parse(sSplit[0]);
                            Byte Plazo = Byte.Parse(sSplit[1]);
                            decimal Tasa = decimal.Parse(sSplit[2]);
                            decimal Cuota = decimal.Parse(sSplit[3]);

                            // The total is simply installment times term; for example, an
                            // installment of 1,250.00 over 24 months gives 30,000.00.
                            decimal Total = Cuota * Plazo;

                            // Labels and values are built as two parallel five-line blocks, so the
                            // returned labels and TextoFinal must keep the same order.
                            StringBuilder sbSubTexto = new StringBuilder();
                            StringBuilder sbSubTextoFinal = new StringBuilder();

                            sbSubTexto.AppendLine("Monto solicitado:");
                            sbSubTexto.AppendLine("Plazo de meses:");
                            sbSubTexto.AppendLine("Tasa de interés:");
                            sbSubTexto.AppendLine("Monto de la cuota:");
                            sbSubTexto.AppendLine("Total, a pagar:");

                            // The ###,##0.00 format adds thousands separators and two decimals, so
                            // 15000 becomes 15,000.00, using the current culture's separators.
                            sbSubTextoFinal.AppendLine("RD$ " + Monto.ToString("###,##0.00"));
                            sbSubTextoFinal.AppendLine(string.Format("{0}", Plazo));
                            sbSubTextoFinal.AppendLine(string.Format("{0}%", Tasa));
                            sbSubTextoFinal.AppendLine("RD$ " + Cuota.ToString("###,##0.00"));
                            sbSubTextoFinal.AppendLine("RD$ " + Total.ToString("###,##0.00"));

                            // Trim drops the trailing newline left by the last AppendLine.
                            TextoFinal = sbSubTextoFinal.ToString().Trim();
                            
                            return sbSubTexto.ToString().Trim();
                        case "Variaciones ahorros":
                            // Savings changes and new savings accounts carry a single amount. The
                            // label is returned, and the formatted amount goes to TextoFinal.
                            TextoFinal = "RD$" + decimal.Parse(_Texto).ToString("###,##0.00");
                            return "Nuevo descuento:";
                        case "Solicitudes ahorros":
                            TextoFinal = "RD$" + decimal.Parse(_Texto).ToString("###,##0.00");
                            return "Descuento:";
                        default:
                            return _Texto;
                    }
                }
                catch (Exception)
                {
                    // Any failure, such as a missing pipe piece or a non-numeric value, returns
                    // the raw text and leaves TextoFinal as it was.
                    return _Texto;
                }
            }
            set { _Texto = value; }
        }
        public int CódigoSocio { get; set; }
        public DateTime FechaSolicitada { get; set; }
		    public Byte Estado { get; set; }
        public DateTime? FechaCompletada { get; set; }
        public string Descripción { get; set; }

        /// <summary>
        /// Muestra la fecha solicitada en un formato mas corto.
        /// </summary>
        public string FechaSolicitadaCorta
        {
          get
          {
            string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };
            // Compares against the device's current date each time it is read.
            if (DateTime.Now.Date == FechaSolicitada.Date)
            {
              // Requests made today show only the time in 12-hour hh:mm form; for example, 14:05
              // shows as 02:05.
              return FechaSolicitada.ToString("hh:mm");
            }
            else
            {
              // Other dates show the first three letters of the Spanish month and the last two
              // digits of the year; for example, a date in March 2019 gives "Mar 19".
              return Meses[FechaSolicitada.Month - 1].Substring(0, 3) + " " + FechaSolicitada.Year.ToString().Substring(2, 2);
            }
          }
        }

        /// <summary>
        /// Set only as a side effect of reading Texto for loan and savings types; otherwise null
        /// unless assigned directly.
        /// </summary>
        public string TextoFinal { get; set; }

	}
}
