// Stand-in for Xamarin.Essentials.ConnectivityChangedEventArgs and NetworkAccess: the new state of
// the network.
using System;

namespace Xamarin.Essentials
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }
}
