using Brinebex.CoopApp.Model;
using Brinebex.CoopApp;

namespace Brinebex.CoopApp.Model
{
	/// <summary>
	/// Credit account type; the constructor fills every field and no empty constructor exists.
	/// </summary>
	public class TipoCuentaCrédito
	{
        /// <summary>
        /// Crea una nueva instancia de la clase.
        /// </summary>
        /// <param name="TipoCuentaCréditoId">Código que identifica el tipo de ahorro.</param>
        /// <param name="Nombre">Nombre del tipo de ahorro.</param>
        /// <param name="PlazoMáximoMeses">Cantidad máxima de meses para apagar el crédito.</param>
        /// <param name="TasaInterés">Tasa de interés anual.</param>
        public TipoCuentaCrédito(
            int TipoCuentaCréditoId,
            string Nombre,
            byte PlazoMáximoMeses,
            decimal TasaInterés)
        {
            this.TipoCuentaCréditoId = TipoCuentaCréditoId;
            this.Nombre = Nombre;
            this.PlazoMáximoMeses = PlazoMáximoMeses;
            this.TasaInterés = TasaInterés;
        }

        /// <summary>
        /// Código que identifica el tipo de ahorro.
        /// </summary>
        public int TipoCuentaCréditoId { get; set; }

        /// <summary>
        /// Nombre del tipo de ahorro.
        /// </summary>
        public string Nombre { get; set; }

        /// <summary>
        /// Cantidad máxima de meses para apagar el crédito.
        /// </summary>
        public byte PlazoMáximoMeses { get; set; }

        /// <summary>
        /// Tasa de interés anual.
        /// </summary>
        public decimal TasaInterés { get; set; }


        /// <summary>
        /// Obtiene una representación de la información del tipo de ahorro.
        /// </summary>
        public string Mostrar
        {
            get
            {
                // The rate prints as stored, so 12.5 shows as "12.5% interés anual", with no
                // rounding.
                return string.Format("{0} {1}% interés anual, hasta {2} cuotas", this.Nombre, this.TasaInterés, this.PlazoMáximoMeses);
            }
        }
	}
}
