/*
 * Plain data record of a transaction: date, type text and amount.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	  using System;

	  public class Transacción
	  {
        public DateTime Fecha { get; set; }
        public string Tipo { get; set; }
        public decimal Monto { get; set; }	
	  }
}
