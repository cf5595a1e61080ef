/*
 * Checks loosely typed input by rendering each value as text in the current culture and parsing it
 * back, so formatting and parsing follow the same culture rules; connectivity, email-shape and
 * whole-year helpers sit alongside.
 */
using Plugin.Connectivity;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Brinebex.CoopApp.Helpers
{
    /// <summary>
    /// Checks on values that come typed in by the user or boxed from the service's JSON.
    /// </summary>
    public static class Functions
    {
        #region Tipos
        public static bool IsNumeric(object Valor)
        {
            // Integer style allows surrounding spaces and a leading sign only, so "12.5", "1,000"
            // and values past the long range all return false.
            return Valor != null && long.TryParse(Convert.ToString(Valor, CultureInfo.CurrentCulture), NumberStyles.Integer, CultureInfo.CurrentCulture, out _);
        }

        public static bool IsDecimal(object Valor)
        {
            return Valor != null && decimal.TryParse(Convert.ToString(Valor, CultureInfo.CurrentCulture), NumberStyles.Number, CultureInfo.CurrentCulture, out _);
        }

        public static bool IsByte(object Valor)
        {
            return Valor != null && byte.TryParse(Convert.ToString(Valor, CultureInfo.CurrentCulture), NumberStyles.Integer, CultureInfo.CurrentCulture, out _);
        }

        public static bool IsBoolean(object Valor)
        {
            // Only a boxed bool passes; the text "true" does not.
            return Valor is bool;
        }
        #endregion
        #region Otros
        public static bool IsConnected()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        public static bool IsValidEmail(string Correo)
        {
            return !string.IsNullOrWhiteSpace(Correo) && Regex.IsMatch(Correo, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// Whole years from one date to another, as an age is counted.
        /// </summary>
        public static int Years(DateTime Desde, DateTime Hasta)
        {
            int Años = Hasta.Year - Desde.Year;

            // One year comes off when the end falls before the anniversary: starting on the 20th
            // and ending on the 19th of the same month 24 years later gives 23.
            if (Hasta.Month < Desde.Month || (Hasta.Month == Desde.Month && Hasta.Day < Desde.Day))
                Años--;

            return Años;
        }
        #endregion
    }
}
