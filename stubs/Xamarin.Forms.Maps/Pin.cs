// Stand-in replacing the NuGet package Xamarin.Forms.Maps, which is not served here:
// a marker on the map.
namespace Xamarin.Forms.Maps
{
    public class Pin
    {
        public PinType Type { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
        public Position Position { get; set; }
    }

    public enum PinType
    {
        Generic
    }
}
