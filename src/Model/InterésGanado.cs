/*
 * Plain data record of earned interest: an account code, a type, a date and an amount.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

using System;

namespace Brinebex.CoopApp.Model
{
	  public class InterésGanado
	  {
		    public int CodigoCuenta { get; set; }
        public string Tipo { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Monto { get; set; }	
	  }
}
