// Stand-in replacing the NuGet package Xamarin.Forms.Maps, which is not served here:
// a map region given by its centre and radius.
namespace Xamarin.Forms.Maps
{
    public class MapSpan
    {
        private MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center, radius);
        }
    }
}
