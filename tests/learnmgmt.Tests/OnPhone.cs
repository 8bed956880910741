using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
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
    /// Each test runs the app on the phone stand-in, with this network, no saved login and, when it
    /// asks for one, its own server stand-in on a free loopback port.
    /// </summary>
    public abstract class OnPhone : IDisposable
    {
        protected readonly Network Network = new Network();
        protected readonly Handset Phone;
        readonly WebApplication server;

        protected OnPhone(bool withServer = true)
        {
            CrossConnectivity.Current = Network;
            foreach (var key in new[] { "Id", "UserName", "Password" })
                CrossSettings.Current.AddOrUpdateValue(key, null);
            string url = "http://127.0.0.1:9";
            if (withServer)
            {
                server = CampusVideo.Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
                server.StartAsync().Wait();
                url = server.Urls.First();
            }
            Phone = Handset.Start(url);
        }

        public void Dispose()
        {
            server?.StopAsync().Wait();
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
