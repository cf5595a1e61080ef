using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	  using System;

	  /// <summary>
	  /// One row of the loan payment calculator for a given month.
	  /// </summary>
	  public class TransacciónCalculadora
	  {
        /// <summary>
        /// Representa el ordinal o índice de la Transacción.
        /// </summary>
        public int Índice { get; set; }

        /// <summary>
        /// Representa el Año de la Transacción.
        /// </summary>
        public int Año { get; set; }

        /// <summary>
        /// Represena el Mes del Año en la Transacción.
        /// </summary>
        public int Mes { get; set; }
        
        /// <summary>
        /// Representa la fecha de la Transacción.
        /// </summary>
        public DateTime? Fecha { get; set; }

        /// <summary>
        /// Representa el Monto que será otorgado si fuera aprobada la solicitud.
        /// </summary>
        public decimal MontoOtorgado { get; set; }

        /// <summary>
        /// Representa el Monto calculado del Capital, en este mes, si fuera aprobada la solicitud.
        /// </summary>
        public decimal MontoCapital { get; set; }

        /// <summary>
        /// Representa la Tasa de Interés calculada si fuera aprobada la solicitud.
        /// </summary>
        public decimal TasaInterés { get; set; }

        /// <summary>
        /// Representa la cantidad de Interés calculado en este mes.
        /// </summary>
        public decimal InterésGenerado { get; set; }

        /// <summary>
        /// Representa la cantidad de Interés que guarda el prestamo al escoger el mes.
        /// </summary>
        public decimal InterésAcumulado { get; set; }

        /// <summary>
        /// Representa el Balance del prestamo unyendo monto capital, pago interés y balance interés.
        /// </summary>
        public decimal Balance { get; set; }

        /// <summary>
        /// Representa el Pago de Interés en este mes.
        /// </summary>
        public decimal PagoInterés { get; set; }

        /// <summary>
        /// Representa el Balance de Interés.
        /// </summary>
        public decimal BalanceInterés { get; set; }

        /// <summary>
        /// The payment is principal plus interest paid, for example 800 + 150 = 950; BalanceInterés
        /// is not part of it.
        /// </summary>
        public decimal Cuota { get { return this.MontoCapital + this.PagoInterés; } }
        
	  }
}
