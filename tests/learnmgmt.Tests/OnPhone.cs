using System;
using System.Linq;
using Phone;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Settings;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace learnmgmt.Tests
{
    /// <summary>
    /// Each test runs the app on the phone stand-in, with this network and no saved login.
    /// </summary>
    public abstract class OnPhone
    {
        protected readonly Network Network = new Network();
        protected readonly Handset Phone;

        protected OnPhone(bool withServer = true)
        {
            CrossConnectivity.Current = Network;
            foreach (var key in new[] { "Id", "UserName", "Password" })
                CrossSettings.Current.AddOrUpdateValue(key, null);
            Phone = Handset.Start("http://127.0.0.1:9");
        }

        protected App Launch()
        {
            var app = new App();
            Phone.RunUntilIdle();
            return app;
        }

        protected T Shown<T>() where T : Page
        {
            return Assert.IsAssignableFrom<T>(Phone.ShownPage);
        }

        protected void Click(Page page, string name)
        {
            page.FindByName<Button>(name).SendClicked();
            Phone.RunUntilIdle();
        }
    }

    public class Network : IConnectivity
    {
        public bool IsConnected { get; private set; } = true;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public void Switch(bool connected)
        {
            IsConnected = connected;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = connected });
        }
    }
}
