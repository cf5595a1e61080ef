/*
 * Fetches one Calculadora result by passing the loan type, the term in months and the amount, in
 * that order, as arguments to the base Search.
 */
using System;
using System.Threading.Tasks;
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp.Helpers;

namespace Brinebex.CoopApp.Service
{
	public class CalculadoraService: ServiceBase<Calculadora>
	{
		public CalculadoraService(bool ShowProgress)
			:base(ShowProgress)
		{}

		public async Task<Calculadora> Search(int TipoPréstamo, byte PlazoMes, decimal Monto)
		{
			object[] args = { TipoPréstamo, PlazoMes, Monto };
			return await Search(Constants.CalculadoraUrl, args);
		}
	}
}
