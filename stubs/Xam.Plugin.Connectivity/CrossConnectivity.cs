// Stand-in replacing the NuGet package Xam.Plugin.Connectivity, which is not served here:
// a device whose connection state is set by whoever runs the app (connected by default).
namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityDevice Current { get; } = new ConnectivityDevice();
    }

    public class ConnectivityDevice
    {
        public bool IsConnected { get; set; } = true;
    }
}
