/*
 * Shows one subject's videos in a list page. Each time the page appears, it fetches the first page
 * of up to 10 videos for the stored subject id and the app's stored "Id" property, then binds them
 * through a new SubjectWiseVideoListViewModel. The server returns XML whose root text holds a JSON
 * array of Video. Tapping a row opens that video's detail page, and an attachment button opens a
 * link. The navigation bar is shown while the page is visible and hidden again when it leaves.
 */
using learnmgmt.Models;
using learnmgmt.ViewModels;
using Newtonsoft.Json;
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoList : ContentPage
    {
        /// <summary>
        /// Subject id from the constructor, used in the fetch query and passed to the view model.
        /// </summary>
        string Subject = "";
        public VideoList(string SubjectId, string Name)
        {
            Subject = SubjectId;
            InitializeComponent();
            lblSubjectName.Text = Name;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var items = await GetItemsAsync(1,10);
            // Application.Current.Properties must already hold "Id". Otherwise the indexer throws,
            // and this async void handler cannot catch it.
            this.BindingContext = new SubjectWiseVideoListViewModel(items,Subject,Application.Current.Properties["Id"].ToString());
            Shell.SetNavBarIsVisible(this, true);
        }
        /// <summary>
        /// On any failure a toast is shown and the empty list is returned, so the page still binds.
        /// </summary>
        private async System.Threading.Tasks.Task<List<Video>> GetItemsAsync(int PageNo,int PageSize)
        {
            List<Video> videoss = new List<Video>();
            try
            {
                var client = new HttpClient();
                string post = await client.GetStringAsync(Global.ClassUrl + "/GetAllVideosBySubject?id=" + Application.Current.Properties["Id"].ToString() + "&subjectid=" + Subject + "&pagenumber=" + PageNo + "&pagesize=" + PageSize + "");

                XmlDocument doc = new XmlDocument();
                // With no resolver, the parser does not fetch external DTDs or entities named in
                // the response.
                doc.XmlResolver = null;
                doc.LoadXml(post);
                // The root element's text is the JSON payload itself.
                string json = doc.DocumentElement.InnerText;
                videoss = JsonConvert.DeserializeObject<List<Video>>(json);
            }
            catch (Exception e)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + e.Message);
            }

            return videoss;
        }
        [Obsolete]
        void btnAttachment_Clicked(object sender, EventArgs e)
        {
            try
            {
                using (var progress = UserDialogs.Instance.Loading("Loading...", null, null, true, MaskType.None))
                {
                    try
                    {
                        // The link is the text of the second child, which must be a Label, in the
                        // button's parent StackLayout. A different layout makes these casts throw
                        // into the inner catch.
                        Device.OpenUri(new Uri(((Label)((StackLayout)((Button)sender).Parent).Children[1]).Text));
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
            using (var progress = UserDialogs.Instance.Loading("Loading...", null, null, true, MaskType.None))
            {
                try
                {
                    // Pushes without animation. The loading dialog closes when the using block
                    // ends.
                    await Navigation.PushAsync(new VideoDetail((e.Item as Video).id),false);
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }
            }
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clears the selection so the tapped row stays unhighlighted.
                lstItems.SelectedItem = null;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }
        protected override void OnDisappearing()
        {
            // Reverses the nav bar change made in OnAppearing.
            Shell.SetNavBarIsVisible(this, false);
            base.OnDisappearing();
        }
    }
}
