/*
 * A Xamarin.Forms page that lists videos from a web service and lets the user search them with
 * live suggestions. Each fetch builds a GET query from Global.ClassUrl and the "Id" application
 * property. The response is XML whose root text holds a JSON array, which Json.NET turns into
 * models. Every reload, whether on appearing, on clearing the search box, on a search submit or on
 * a tapped suggestion, replaces BindingContext with a new DashBoardViewModel. Failures are shown
 * as toasts instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Xml;
using learnmgmt.Models;
using learnmgmt.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class LandingPage : ContentPage
    {

        #region Constructor       
        public LandingPage()
        {      
            InitializeComponent();         
        }
        /// <summary>
        /// Runs each time the page is shown, so returning from a video detail page reloads the
        /// first unfiltered page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            var lst = await GetItemsAsync(1, 10, "");
            this.BindingContext = new DashBoardViewModel(lst, Application.Current.Properties["Id"].ToString(), "");

        }
        #endregion

        #region GetItemsAsync

        /// <summary>
        /// Returns the requested page of videos. For example, PageNo 1, PageSize 10 and keyword ""
        /// send "&amp;pagenumber=1&amp;pagesize=10&amp;keyword=".
        /// </summary>
        private async Task<List<Video>> GetItemsAsync(int PageNo, int PageSize, string keyword)
        {
            List<Video> lstVideoDetail = new List<Video>();
            try
            {
                HttpClient objClient = new HttpClient();
                // A null keyword is sent as empty, and other keywords are URL-escaped so spaces or
                // '&' cannot break the query.
                string response = await objClient.GetStringAsync(Global.ClassUrl + "/GetAllVideos?id=" + Application.Current.Properties["Id"] + "&pagenumber=" + PageNo.ToString() + "&pagesize=" + PageSize.ToString() + "&keyword=" + Uri.EscapeDataString(keyword ?? ""));
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities in the response are not fetched.
                doc.XmlResolver = null;
                doc.LoadXml(response);
                // InnerText joins all text under the root, so the JSON must be the root element's
                // text content.
                string data = doc.DocumentElement.InnerText;
                lstVideoDetail = JsonConvert.DeserializeObject<List<Video>>(data);
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
            // On any failure this is still the empty list created at the top, so callers never
            // need a null check here.
            return lstVideoDetail;
        }
        #endregion


        #region button where attachment available       
        /// <summary>
        /// Device.OpenUri, called below, is marked obsolete in Xamarin.Forms.
        /// </summary>
        [Obsolete]
        private void btnAttachment_Clicked(object sender, EventArgs e)
        {
           
            try
            {
                using (UserDialogs.Instance.Loading("Loading...", maskType: MaskType.Black))
                {
                   

                    try
                    {
                        // The URL comes from the Label at index 1 of the button's parent
                        // StackLayout, so reordering that layout's children breaks this lookup.
                        Device.OpenUri(new Uri((((sender as Button).Parent as StackLayout).Children[1] as Label).Text));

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
        #endregion
        private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            using (UserDialogs.Instance.Loading("Loading...", maskType: MaskType.Black))
            {
                try
                {

                    // Tapped items without a videourl are ignored. Others open VideoDetail by id
                    // with the push animation turned off.
                    if (!string.IsNullOrEmpty((e.Item as Video).videourl))
                    {
                        await Navigation.PushAsync(new VideoDetail((e.Item as Video).id), false);
                    }

                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Clearing both selections removes the highlight and lets the same row be tapped again.
        /// The event this raises with a null item just clears again.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                lstItems.SelectedItem = null;
                lstSuggestion.SelectedItem = null;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }

        #region Text change
        /// <summary>
        /// Each keystroke sends its own suggestion request. An empty box instead reloads the
        /// default list and hides the suggestions.
        /// </summary>
        private async void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Made visible before any await, so the suggestion list shows even while the
                // request is pending.
                lstSuggestion.IsVisible = true;
                SearchBar search = (SearchBar)sender;
                if (!string.IsNullOrEmpty(search.Text))
                {
                    List<Suggestion> lst = new List<Suggestion>();
                    HttpClient objClient = new HttpClient();
                    string response = await objClient.GetStringAsync(Global.ClassUrl + "/GetVideosSuggestion?id=" + Application.Current.Properties["Id"] + "&keyword=" + Uri.EscapeDataString(search.Text));
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(response);
                    string data = doc.DocumentElement.InnerText;
                    lst = JsonConvert.DeserializeObject<List<Suggestion>>(data);
                    lstSuggestion.ItemsSource = lst;
                }
                else
                {
                    var lst = await GetItemsAsync(1, 10, "");
                    this.BindingContext = new DashBoardViewModel(lst, Application.Current.Properties["Id"].ToString(), "");
                    lstSuggestion.IsVisible = false;
                }
            }
            catch (Exception ex)
            {

                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }
        /// <summary>
        /// Shape of one suggestion in the JSON array; only topic is read.
        /// </summary>
        public class Suggestion
        {
            public string topic { get; set; }
        }
        #endregion

        #region Search button pressed
        private async void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            try
            {
                SearchBar search = (SearchBar)sender;
                var lst = await GetItemsAsync(1, 10, search.Text);
                // The search text is also passed to the view model along with the results.
                this.BindingContext = new DashBoardViewModel(lst, Application.Current.Properties["Id"].ToString(), search.Text);
                lstSuggestion.IsVisible = false;

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }
        #endregion
        private async void lstSuggestion_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Setting Text raises TextChanged, which shows the suggestion list again and
                // fetches suggestions for this topic.
                searchbar.Text = (e.Item as Suggestion).topic;
                var lst = await GetItemsAsync(1, 10, searchbar.Text);
                this.BindingContext = new DashBoardViewModel(lst, Application.Current.Properties["Id"].ToString(), searchbar.Text);
                // Must come after the await, because the TextChanged raised above has already made
                // the list visible.
                lstSuggestion.IsVisible = false;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }

    }
}
