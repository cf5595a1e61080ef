// Stand-in replacing the NuGet package Xam.Plugin.Geolocator, which is not served here:
// a position the device reports.
namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }
}
