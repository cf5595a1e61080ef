namespace Brinebex.CoopApp.Model
{
	using Brinebex.CoopApp;
	using System;

	/// <summary>
	/// Member claim; Estado is a byte code and only the value 1 has a readable text.
	/// </summary>
	public class Reclamación
	{
		public long ReclamaciónId { get; set; }
		public byte TipoReclamación { get; set; }
		public int CódigoSocio { get; set; }
		public string Descripción { get; set; }
		public DateTime Fecha { get; set; }
		public byte Estado { get; set; }

		/// <summary>
		/// Muestra la desripción según el estado.
		/// </summary>
		public string EstadoDescripción
		{
			get
			{
				// Any state other than 1 shows an empty string, including 0.
				switch (Estado)
				{
					case 1:
						return "En solicitud";
				}
				return string.Empty;
			}
		}

		public string Texto
		{
			get
			{
				// The hours use "HH", the 24-hour clock, so morning and evening times differ.
				return string.Format(
					"Numero de reclamación: {0}\\{1}\\{2}",
					this.ReclamaciónId,
					this.Descripción,
					this.Fecha.ToString("dd-MM-yyyy HH:mm")
				);
			}
		}
	}
}
