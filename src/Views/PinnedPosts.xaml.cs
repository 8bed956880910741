/*
 * Shows the current user's pinned videos. On each appearance the page fetches the first page of
 * ten videos from a web endpoint whose JSON comes wrapped in XML, then binds a PinnedPostViewModel
 * built from that list and the stored user Id. Tapping a row opens that video's detail page, an
 * attachment button opens the URL shown beside it, and errors appear as toasts.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using Acr.UserDialogs;
using learnmgmt.Models;
using learnmgmt.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinnedPosts : ContentPage
    {
        public PinnedPosts()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs every time the page comes back into view, so the list is fetched
            // again each time.
            List<Video> vidoeList = await GetItemsAsync(1, 10);
            BindingContext = new PinnedPostViewModel(vidoeList, Application.Current.Properties["Id"].ToString());
        }
        private async Task<List<Video>> GetItemsAsync(int PageNo, int PageSize)
        {
            List<Video> topicitems = new List<Video>();
            try
            {
                // With PageNo 1 and PageSize 10, the query ends in "&pagenumber=1&pagesize=10".
                string ContentUrl = Global.ClassUrl + "/BindPinVideo?id=" + Application.Current.Properties["Id"]?.ToString() + "&pagenumber=" + PageNo.ToString() + "&pagesize=" + PageSize.ToString();

                HttpClient httpclient = new HttpClient();
                var httpResult = await httpclient.GetStringAsync(ContentUrl);
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the parser does not fetch external entities or DTDs.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(httpResult);
                // The root element's text holds a JSON array of videos.
                var jsonText = xmlDoc.DocumentElement.InnerText;
                topicitems = JsonConvert.DeserializeObject<List<Video>>(jsonText);
            }
            catch (Exception ex)
            {
                // After any failure the empty list created above is returned, so the page binds
                // zero items.
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
            return topicitems;
        }
        [Obsolete]
        void btnAttachment_Clicked(object sender, EventArgs e)
        {
            try
            {
                using (UserDialogs.Instance.Loading("Loading..."))
                {
                    try
                    {
                        // Expects the button's parent to be a StackLayout whose second child is a
                        // Label holding the URL.
                        Device.OpenUri(new Uri(((((Button)sender).Parent as StackLayout).Children[1] as Label).Text));
                    }
                    catch (Exception ex)
                    {
                        UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                    }

                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            using (UserDialogs.Instance.Loading("Loading..."))
            {
                try
                {
                    await Navigation.PushAsync(new VideoDetail((e.Item as Video).id), false);
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }

            }


        }
        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing the selection removes the highlight, so the same row can be tapped
                // again.
                lstItems.SelectedItem = null;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }

        }

    }
}
