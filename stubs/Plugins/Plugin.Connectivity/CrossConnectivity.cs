// Stand-in for Plugin.Connectivity.CrossConnectivity: whether the device is online. It starts online;
// a host or test sets CrossConnectivity.Current.IsConnected to go offline.
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; set; } = new ConnectivityImplementation();

        private sealed class ConnectivityImplementation : IConnectivity
        {
            public bool IsConnected { get; set; } = true;
        }
    }
}
