/*
 * Plain data record of a claim type: byte id and name.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	public class TipoReclamación
	{
        public byte TipoReclamaciónId { get; set; }
        public string Nombre { get; set; }
	}    
}
