using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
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
            ForgetLogin();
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
            ForgetLogin();
            server?.StopAsync().Wait();
        }

        static void ForgetLogin()
        {
            foreach (var key in new[] { "Id", "UserName", "Password" })
                CrossSettings.Current.AddOrUpdateValue(key, null);
        }

        /// <summary>Drops or restores the network, as the phone would, and runs the app until idle.</summary>
        protected void SwitchNetwork(bool connected)
        {
            Network.Switch(connected);
            Phone.RunUntilIdle();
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

        protected string Server => Models.Global.ClassUrl;

        /// <summary>Starts the app and logs in as a person would, which leaves it on Home.</summary>
        protected AppShell LogIn(string username = "asha", string password = "maple-42")
        {
            var app = Launch();
            LoginTests.LogIn(Phone, username, password);
            return Assert.IsType<AppShell>(app.MainPage);
        }

        /// <summary>A call of the app's own, as another screen would make it.</summary>
        protected string Call(string query)
        {
            return new HttpClient().GetStringAsync(Server + "/" + query).Result;
        }

        protected void Tab(Shell shell, string title)
        {
            shell.CurrentItem.CurrentItem = shell.CurrentItem.Items.Single(t => t.Title == title);
            Phone.RunUntilIdle();
        }

        protected void Click(Button button)
        {
            button.SendClicked();
            Phone.RunUntilIdle();
        }

        protected static List<T> Rows<T>(ListView list)
        {
            return list.ItemsSource.Cast<T>().ToList();
        }

        protected static Cell Row(ListView list, int index)
        {
            return ((ITemplatedItemsView<Cell>)list).TemplatedItems[index];
        }

        protected void Tap(ListView list, int index)
        {
            list.NotifyRowTapped(index, Row(list, index));
            Phone.RunUntilIdle();
        }

        /// <summary>Scrolls to the last row; returns whether the list's footer showed while it loaded.</summary>
        protected bool ScrollToEnd(ListView list)
        {
            list.SendCellAppearing(Row(list, list.ItemsSource.Cast<object>().Count() - 1));
            var loading = ((View)list.Footer).IsVisible;
            Phone.RunUntilIdle();
            return loading;
        }

        /// <summary>Clicks the Attachment button of a row and returns the URI it opened.</summary>
        protected string OpenAttachment(ListView list, int index)
        {
            Click(((ViewCell)Row(list, index)).View.Descendants().OfType<Button>().Single(b => b.Text == "Attachment"));
            return Phone.Opened.Single();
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
