/*
 * Login screen that signs a user in against the remote Login service, either automatically with
 * stored credentials when the page appears or from the username and password fields. Both paths
 * send escaped credentials in the query string, load the reply as XML and read the root element's
 * text as a JSON list of users. If the list is not empty, the first user's id is stored, the
 * connectivity handler is detached and the app's main page is replaced with an AppShell.
 * Meanwhile, connectivity changes push or pop a NoConnection page, and the busy flag swaps a
 * spinner for the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Acr.UserDialogs;
using learnmgmt.Models;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            InitializeComponent();
            // Subscribes once per page instance; the handler is removed only on the two successful
            // login paths.
            CheckInternetContinue();
            Shell.SetTabBarIsVisible(this, false);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await CheckAutoLogin();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Shell.SetTabBarIsVisible(this, true);
        }
        public async void CheckInternetContinue()
        {
            CrossConnectivity.Current.ConnectivityChanged += Connectivity_Changed;
        }
        /// <summary>
        /// When the connection returns, a NoConnection page is popped only if it is on top of the
        /// modal stack, or else on top of the navigation stack. When the connection drops, one is
        /// pushed onto the navigation stack.
        /// </summary>
        async void Connectivity_Changed(object sender, ConnectivityChangedEventArgs args)
        {
            using (var dialog = UserDialogs.Instance.Loading("Loading..."))
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    if (Navigation.ModalStack.LastOrDefault() is NoConnection)
                        await Navigation.PopModalAsync(false);
                    else if (Navigation.NavigationStack.LastOrDefault() is NoConnection)
                        await Navigation.PopAsync(false);
                }
                else
                {
                    await Navigation.PushAsync(new NoConnection(), false);
                }
            }
        }
        /// <summary>
        /// After a one-second pause with the spinner showing, this logs in only when a username is
        /// stored. With no stored username, or a reply with no users, the form simply reappears.
        /// </summary>
        private async System.Threading.Tasks.Task CheckAutoLogin()
        {
            try
            {
                is_Busy = true;
                await System.Threading.Tasks.Task.Delay(1000);
                if (CrossConnectivity.Current.IsConnected)
                {
                    var client = new System.Net.Http.HttpClient();
                    if (!String.IsNullOrEmpty(Settings.UserName))
                    {
                        // A null stored password is sent as an empty value. Escaping stops
                        // characters such as & or = in the credentials from splitting the query.
                        var response = await client.GetStringAsync(Global.ServiceUrl + "/Login?username=" + Uri.EscapeDataString(Models.Settings.UserName) + "&password=" + Uri.EscapeDataString(Models.Settings.Password ?? ""));
                        XmlDocument document = new XmlDocument();
                        // With no resolver, the XML parser does not fetch external entities or
                        // DTDs.
                        document.XmlResolver = null;
                        document.LoadXml(response);
                        List<User> lstUsers;
                        // InnerText joins all text under the root element. For example, a root
                        // element that wraps a JSON array of one user yields a one-item list.
                        lstUsers = JsonConvert.DeserializeObject<List<User>>(document.DocumentElement.InnerText);
                        if (lstUsers.Count > 0)
                        {
                            Application.Current.Properties["Id"] = lstUsers[0].id;
                            // Detached before the main page is replaced, so this page's handler
                            // stops navigating after login.
                            CrossConnectivity.Current.ConnectivityChanged -= Connectivity_Changed;
                            Application.Current.MainPage = new AppShell("");
                        }
                    }
                }
                else
                { 
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Unlike the connectivity handler, this path shows NoConnection modally,
                        // which the handler pops from the modal stack.
                        await Navigation.PushModalAsync(new NoConnection(), false);
                    });
                }
            }
            catch (Exception ex)
            {
                // Network, XML and JSON failures all end up here as a toast. The finally block
                // still clears the busy flag, so the form reappears.
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
            finally
            {
                is_Busy = false;
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected override bool OnBackButtonPressed()
        {
            // Asks a platform service to close the app; returning true marks the back press as
            // handled.
            DependencyService.Get<ICloseApplication>().closeApplication();
            return true;
        }
        bool _isBusy;
        public bool is_Busy
        {
            get { return _isBusy; }
            set
            {
                // Setting an unchanged value raises no event and leaves the UI alone.
                if (_isBusy == value)
                    return;
                _isBusy = value;
                OnPropertyChanged("is_Busy");
            }
        }
        void OnPropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyname));
            }
            // Besides raising PropertyChanged, this sets the controls directly: while busy, the
            // spinner runs and the form is hidden.
            if (is_Busy)
            {
                ackimage.IsRunning = true;
                outerstack.IsVisible = false;
            }
            else
            {
                ackimage.IsRunning = false;
                outerstack.IsVisible = true;
            }
        }
        private async void btnLogin_Clicked(object sender, EventArgs e)
        {
            using (var dialog = UserDialogs.Instance.Loading("Loading..."))
            {
                try
                {
                    // Only the first missing field is reported, the username before the password.
                    if (string.IsNullOrEmpty(txtUserName.Text))
                    {
                        UserDialogs.Instance.Toast("Enter Username");
                    }
                    else if (string.IsNullOrEmpty(txtPassword.Text))
                    {
                        UserDialogs.Instance.Toast("Enter Password");
                    }
                    else
                    {
                        var client = new System.Net.Http.HttpClient();
                        var response = await client.GetStringAsync(Global.ServiceUrl + "/Login?username=" + Uri.EscapeDataString(txtUserName.Text) + "&password=" + Uri.EscapeDataString(txtPassword.Text));
                        XmlDocument document = new XmlDocument();
                        document.XmlResolver = null;
                        document.LoadXml(response);
                        List<User> lstUsers;
                        lstUsers = JsonConvert.DeserializeObject<List<User>>(document.DocumentElement.InnerText);
                        if (lstUsers.Count > 0)
                        {
                            Application.Current.Properties["Id"] = lstUsers[0].id;
                            // Storing the id and credentials lets CheckAutoLogin reuse them when
                            // the page appears again. The token is saved before the page is left.
                            Models.Settings.Id = lstUsers[0].id.ToString();
                            Models.Settings.UserName = txtUserName.Text;
                            Models.Settings.Password = txtPassword.Text;
                            await DependencyService.Get<ICloseApplication>().SaveToken(Models.Settings.Id);
                            CrossConnectivity.Current.ConnectivityChanged -= Connectivity_Changed;
                            Application.Current.MainPage = new AppShell("");
                        }
                        else
                        {
                            // An empty user list is the only outcome reported as invalid
                            // credentials.
                            UserDialogs.Instance.Toast("Invalid Credentials");
                        }
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }
            }
        }
    }
}
