using System;
using System.Globalization;
using Xamarin.Forms;

namespace Brinebex.CoopApp.Helpers
{
    /// <summary>
    /// True when the text has something, so a frame shows only with a message.
    /// </summary>
    public class StringIsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object Value, Type TargetType, object Parameter, CultureInfo Culture)
        {
            return !string.IsNullOrEmpty(Value as string);
        }

        public object ConvertBack(object Value, Type TargetType, object Parameter, CultureInfo Culture)
        {
            throw new NotSupportedException();
        }
    }
}
