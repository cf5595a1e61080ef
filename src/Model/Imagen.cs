/*
 * Plain data record for an image: its raw bytes, extension, name and description, tied to an
 * entity and a reference id, with a date and a user.
 */
using System;

namespace Brinebex.CoopApp.Model
{
	public class Imagen
	{       
        public long ImagenId { get; set; }
        public string Entidad { get; set; }
        public long ReferenciaId { get; set; }
        public string Nombre { get; set; }
        public string Descripción { get; set; }
        public byte[] Data { get; set; }
        public string Extensión { get; set; }
        public DateTime Fecha { get; set; }
        public string Usuario { get; set; }
	}
}
