/*
 * Shows the user's watch history. On appearing, it fetches the first ten videos from the server,
 * takes them out of an XML wrapper and binds them through a view model along with the stored user
 * Id. Tapping a row opens that video's details, and the attachment button opens the URL shown
 * beside it. Errors appear as toasts instead of being thrown.
 */
using Acr.UserDialogs;
using learnmgmt.Models;
using learnmgmt.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WatchHistory : ContentPage
    {
        public WatchHistory()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs every time the page appears, so the list is fetched again each time. The "Id"
        /// property must already exist, because the indexer throws when the key is missing.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetNavBarIsVisible(this, true);
            // Asks for page 1 with a page size of 10.
            var items = await GetItemsAsync(1, 10);
            BindingContext = new WatchHistoryViewModel( items, Application.Current.Properties["Id"].ToString());
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Shell.SetNavBarIsVisible(this, false);
        }

        async Task<List<Video>> GetItemsAsync(int PageNo, int PageSize)
        {
            List<Video> lstVideo = new List<Video>();
            try
            {
                 HttpClient client = new HttpClient();
                 // The response is XML, and the text of its root element holds a JSON array of
                 // videos.
                 string content = await client.GetStringAsync(Models.Global.ClassUrl + "/BindWatchHistory?id=" + Application.Current.Properties["Id"]?.ToString() + "&pagenumber=" + PageNo.ToString() + "&pagesize=" + PageSize.ToString());
                 // With XmlResolver set to null, the parser does not fetch external resources
                 // while loading.
                 XmlDocument xd = new XmlDocument(); xd.XmlResolver = null; xd.LoadXml(content); string content1 = xd.DocumentElement.InnerText;
                 lstVideo = JsonConvert.DeserializeObject<List<Video>>(content1);
            }
            catch (Exception ex) { UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message); }
            // If anything fails, an empty list comes back, so the page binds an empty history.
            return lstVideo;
        }

        [Obsolete]
        private void btnAttachment_Clicked(object sender, EventArgs e)
        {
            try
            {
                using (UserDialogs.Instance.Loading("Loading...", null, null, true, MaskType.None))
                {
                    try
                    {
                        // Expects the button to sit in a StackLayout whose second child is the
                        // Label holding the URL. Any other layout throws, and the inner catch
                        // handles it.
                        Device.OpenUri(new System.Uri(((Label)((StackLayout)((Button)sender).Parent).Children[1]).Text));
                    }
                    catch (Exception ex) { UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message); }
                }
            }
            catch (Exception ex) { UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message); }
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            using (UserDialogs.Instance.Loading("Loading...", null, null, true, MaskType.None))
            {
                try
                {
                    // Pushes the detail page with no animation, using the tapped Video's id.
                    await Navigation.PushAsync(new VideoDetail((e.Item as Video).id),false);
                }
                catch (Exception ex) { UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message); }
            }
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing the selection lets the same row be selected again.
                lstItems.SelectedItem = null;
            }
            catch (Exception ex) { UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message); }
        }
    }
}
