/*
 * Plain data record of an office: byte id, name, address, phone, and longitude and latitude as
 * doubles.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	public class Oficina
	{
        public byte OficinaId { get; set; }
        public string Nombre { get; set; }
        public string Dirección { get; set; }
        public string Teléfono { get; set; }
        public double Longitud { get; set; }
        public double Latitud { get; set; }
	}
}
