/*
 * Plain data record of a reply to a claim, linked by ReclamaciónId; ReclamaciónDetalle counts an
 * id above zero as a real reply.
 */
using Brinebex.CoopApp;
using System;

namespace Brinebex.CoopApp.Model
{
	public class ReclamaciónRespuesta
	{
		public long ReclamaciónRespuestaId { get; set; }
		public long ReclamaciónId { get; set; }
		public string Respuesta { get; set; }
		public DateTime Fecha { get; set; }
		public string Usuario { get; set; }
	}
}
