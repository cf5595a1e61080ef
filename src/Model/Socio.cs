/*
 * Plain data record of a member: current and previous codes, Cédula string, name and cooperative
 * district.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	public class Socio
	{
		#region Propiedades

		public int Código { get; set; }

		public int CódigoAnterior { get; set; }

		public string Cédula { get; set; }

		public string Nombre { get; set; }

		public string DistritoCooperativo { get; set; }

		#endregion

	}
}
