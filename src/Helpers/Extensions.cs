using System;
using System.Linq;

namespace Brinebex.CoopApp.Helpers
{
    public static class Extensions
    {
        #region Capitalize
        /// <summary>
        /// The first letter of each word in upper case and the rest in lower case: "AHORRO RETIRABLE"
        /// gives "Ahorro Retirable".
        /// </summary>
        public static string Capitalize(this string Texto)
        {
            return string.Join(" ", Texto.ToLower().Split(' ').Select(Palabra => Palabra.Length == 0 ? Palabra : Palabra.Substring(0, 1).ToUpper() + Palabra.Substring(1)));
        }
        #endregion
        #region ToText
        private static readonly string[] Unidades = { "", "uno", "dos", "tres", "cuatro", "cinco", "seis", "siete", "ocho", "nueve", "diez",
                                                      "once", "doce", "trece", "catorce", "quince", "dieciséis", "diecisiete", "dieciocho", "diecinueve", "veinte",
                                                      "veintiuno", "veintidós", "veintitrés", "veinticuatro", "veinticinco", "veintiséis", "veintisiete", "veintiocho", "veintinueve" };
        private static readonly string[] Decenas = { "", "", "", "treinta", "cuarenta", "cincuenta", "sesenta", "setenta", "ochenta", "noventa" };
        private static readonly string[] Centenas = { "", "ciento", "doscientos", "trescientos", "cuatrocientos", "quinientos", "seiscientos", "setecientos", "ochocientos", "novecientos" };

        /// <summary>
        /// The amount in Spanish words, as a promissory note writes it: 1200.50 gives "mil doscientos
        /// pesos con cincuenta centavos"; one is "un peso", "un centavo", and an exact million "un millón de pesos".
        /// </summary>
        public static string ToText(this decimal Monto)
        {
            long Entero = (long)Math.Truncate(Math.Abs(Monto));
            int Centavos = (int)Math.Round((Math.Abs(Monto) - Entero) * 100);
            string Texto = Entero == 0 ? "cero" : Un(Palabras(Entero));

            string Pesos = Entero == 1 ? " peso" : Entero >= 1000000 && Entero % 1000000 == 0 ? " de pesos" : " pesos";

            return Texto + Pesos + (Centavos == 0 ? string.Empty : " con " + Un(Palabras(Centavos)) + (Centavos == 1 ? " centavo" : " centavos"));
        }

        /// <summary>
        /// "uno" before a noun is "un" ("veintiuno" is "veintiún"): "treinta y un mil", "veintiún pesos".
        /// </summary>
        private static string Un(string Texto)
        {
            return Texto.Replace("veintiuno", "veintiún").Replace("uno", "un");
        }

        private static string Palabras(long Número)
        {
            if (Número >= 1000000)
            {
                long Millones = Número / 1000000;
                string Texto = Millones == 1 ? "un millón" : Un(Palabras(Millones)) + " millones";
                return (Texto + " " + (Número % 1000000 == 0 ? "" : Palabras(Número % 1000000))).Trim();
            }

            if (Número >= 1000)
            {
                long Miles = Número / 1000;
                string Texto = Miles == 1 ? "mil" : Un(Palabras(Miles)) + " mil";
                return (Texto + " " + (Número % 1000 == 0 ? "" : Palabras(Número % 1000))).Trim();
            }

            if (Número == 100)
                return "cien";

            if (Número > 100)
                return (Centenas[Número / 100] + " " + Palabras(Número % 100)).Trim();

            if (Número < 30)
                return Unidades[Número];

            return Decenas[Número / 10] + (Número % 10 == 0 ? "" : " y " + Unidades[Número % 10]);
        }
        #endregion
    }
}
