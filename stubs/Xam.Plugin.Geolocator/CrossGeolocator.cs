// Stand-in replacing the NuGet package Xam.Plugin.Geolocator, which is not served here:
// a device whose position is set by whoever runs the app.
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static GeolocatorDevice Current { get; } = new GeolocatorDevice();
    }

    public class GeolocatorDevice
    {
        /// <summary>Where the device is; by default central Santo Domingo.</summary>
        public Position Position { get; set; } = new Position(18.4861, -69.9312);

        public Task<Position> GetPositionAsync()
        {
            return Task.FromResult(Position);
        }
    }
}
