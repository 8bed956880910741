// Stand-in for the Xam.Plugin.Connectivity package, which is not served here: only the members the
// app calls. It reports this machine's real network state.
using System;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        /// <summary>
        /// The package's Current is read-only. This one can be replaced.
        /// </summary>
        public static IConnectivity Current { get; set; } = new MachineConnectivity();
    }

    class MachineConnectivity : IConnectivity
    {
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add { Changed += value; }
            remove { Changed -= value; }
        }

        event EventHandler<ConnectivityChangedEventArgs> Changed;

        public MachineConnectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                Changed?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }
    }
}
