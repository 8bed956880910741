/*
 * Sets up the tab shell with its navigation bar hidden and, when given a non-empty id, opens that
 * video's detail page at startup. A connectivity handler shows a modal offline page on disconnect
 * and dismisses it on reconnect, under a loading dialog. Tab appearing handlers reset their
 * stacks.
 */
using System;
using learnmgmt.Views;
using Plugin.Connectivity;
using UserDialogs = Acr.UserDialogs.UserDialogs;
using Xamarin.Forms;

namespace learnmgmt
{
    public partial class AppShell : Shell
    {
        public AppShell(string Id)
        {
            InitializeComponent();
            Shell.SetNavBarIsVisible(this, false);
            CheckInternetContinue();
            // A null or empty Id pushes nothing, so only the shell's own pages show.
            if (!string.IsNullOrEmpty(Id))
            {
                Navigation.PushAsync(new VideoDetail(Id));
            }
        }

        public void CheckInternetContinue()
        {
            CrossConnectivity.Current.ConnectivityChanged += async (sender, args) =>
            {
                using (UserDialogs.Instance.Loading("Loading...", null, null, true, Acr.UserDialogs.MaskType.Black))
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // Only the top modal is popped on reconnect; with no modal open, nothing
                        // is popped.
                        if (Shell.Current.Navigation.ModalStack.Count > 0)
                        {
                            await Shell.Current.Navigation.PopModalAsync(false);
                        }
                    }
                    else
                    {
                        // The offline page is pushed directly as an instance, not through this
                        // route.
                        Routing.RegisterRoute("noInternet", typeof(NoConnection));
                        await Shell.Current.Navigation.PushModalAsync(new NoConnection(), false);
                    }
                }
            };
        }

        /// <summary>
        /// Pops pushed pages without animation, so each tab reappears at its root page.
        /// </summary>
        async void Tab_Appearing(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopToRootAsync(false);
        }

        async void Tab_Appearing_1(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopToRootAsync(false);
        }

        async void Tab_Appearing_2(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopToRootAsync(false);
        }
    }
}
