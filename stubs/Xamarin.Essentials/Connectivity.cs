// Stand-in for Xamarin.Essentials.Connectivity: the network-change event App subscribes to. There is
// no network watcher here; the host or a test reports a change with Raise.
using System;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// Reports that the network access became <paramref name="access"/>: raises
        /// ConnectivityChanged on the calling thread.
        /// </summary>
        public static void Raise(NetworkAccess access)
        {
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }
}
