// Stand-in replacing the NuGet package Xamarin.Forms.Maps, which is not served here:
// a map view that draws nothing; it keeps its pins and the last region it was moved to.
using System.Collections.Generic;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        public MapType MapType
        {
            get { return (MapType)GetValue(MapTypeProperty); }
            set { SetValue(MapTypeProperty, value); }
        }

        public bool IsShowingUser
        {
            get { return (bool)GetValue(IsShowingUserProperty); }
            set { SetValue(IsShowingUserProperty, value); }
        }

        public IList<Pin> Pins { get; } = new List<Pin>();

        /// <summary>The region last passed to MoveToRegion; null before the first move.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan region)
        {
            VisibleRegion = region;
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }

    public enum MapType
    {
        Street,
        Satellite,
        Hybrid
    }
}
