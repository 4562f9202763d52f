// Stand-in for Plugin.Connectivity.Abstractions.IConnectivity: the online state the app checks.
namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        /// <summary>
        /// Settable here so that a host or test can take the app offline.
        /// </summary>
        bool IsConnected { get; set; }
    }
}
