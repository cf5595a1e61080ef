/*
 * Plain data record of a savings-withdrawal request: id, member code, account type, balance,
 * pledged amount, requested amount, date and state id.
 */
using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;
using System;

namespace Brinebex.CoopApp.Model
{
    public class SolicitudRetiroAhorro
    {
        public Int64 SolicitudRetiroAhorroId { get; set; }
        public int CódigoSocio { get; set; }
        public int TipoCuentaId { get; set; }
        public decimal Balance { get; set; }
        public decimal MontoPignorado { get; set; }
        public decimal MontoRetiro { get; set; }
        public DateTime Fecha { get; set; }
        public byte EstadoId { get; set; }
    }
}
