/*
 * Plain data record of a savings type: numeric id and name.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
    public class TipoAhorro
    {
        public int TipoAhorroId { get; set; }
        public string Nombre { get; set; }
    }
}
