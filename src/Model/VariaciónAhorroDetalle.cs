namespace Brinebex.CoopApp.Model
{
    /// <summary>
    /// A savings account with its pending deduction change, if any.
    /// </summary>
    public class VariaciónAhorroDetalle
    {
        public Ahorro Cuenta { get; set; }
        public VariaciónAhorro Variación { get; set; }

        public bool TieneVariación
        {
            get { return Variación != null; }
        }
    }
}
