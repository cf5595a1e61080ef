namespace Brinebex.CoopApp.Model
{
	/// <summary>
	/// Pairs a claim with its answer, if there is one.
	/// </summary>
	public class ReclamaciónDetalle
	{
		/// <summary>
		/// Datos de la solicitud de reclamación.
		/// </summary>
		public Reclamación Solicitud { get; set; }

		/// <summary>
		/// Datos de la respuesta de la reclamación.
		/// </summary>
		public ReclamaciónRespuesta Respuesta { get; set; }

		/// <summary>
		/// Sabe si existe respuesta a la solicitud de reclamación.
		/// </summary>
		public bool TieneRespuesta
		{
			get
			{
				// An answer with an Id of 0 counts as no answer, so an empty object from the
				// server reads as missing.
				return (Respuesta != null && Respuesta.ReclamaciónRespuestaId > 0);
			}
		}
	}
}
