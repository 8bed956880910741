/*
 * Loads a page of document-library entries from a web service when the page appears, and binds
 * them with the stored user Id to a DocumentViewModel. GetItemsAsync fetches an XML wrapper whose
 * root text holds a JSON array. A row's button opens the URL shown in that row's first label.
 * Failures show as toasts.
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
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class documents : ContentPage
    {
        public documents()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Always requests the first page of ten, and does so again each time the page
            // reappears.
            var items = await GetItemsAsync(1, 10);
            // Requires "Id" in Application.Current.Properties, and this read is not inside a
            // catch.
            this.BindingContext = new DocumentViewModel(items, Application.Current.Properties["Id"].ToString());
        }
        private async Task<List<Document>> GetItemsAsync(int PageNo, int PageSize)
        {
            List<Document> dataList = new List<Document>();
            try
            {
                HttpClient client = new HttpClient();
                // With PageNo 1 and PageSize 10, the query ends in "&pagenumber=1&pagesize=10".
                string contents = await client.GetStringAsync(Global.ClassUrl + "/GetAllDocumentsLibrary?id=" + Application.Current.Properties["Id"]?.ToString() + "&pagenumber=" + PageNo + "&pagesize=" + PageSize);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(contents);
                // The JSON arrives as the text content of the XML root element, so it is unwrapped
                // before deserializing.
                String json = doc.DocumentElement.InnerText;
                dataList = JsonConvert.DeserializeObject<List<Document>>(json);
            }
            catch (Exception ex)
            {
                // Any network, XML or JSON failure returns the empty list created above.
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
            return dataList;
        }
        [Obsolete]
        void Button_Clicked(object sender, EventArgs e)
        {
            try
            {

                using (UserDialogs.Instance.Loading("Loading...", null, null, true, MaskType.Black))
                {
                    try
                    {
                        // Expects the button's parent to be a StackLayout whose first child is a
                        // Label holding a full URL. Any other layout or text throws into the catch
                        // below.
                        Device.OpenUri(new Uri(((Label)((StackLayout)((Button)sender).Parent).Children[0]).Text));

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
            using (UserDialogs.Instance.Loading("Loading...", null, null, true, MaskType.Black))
            {
                try
                {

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
                // Clearing the selection removes the row highlight and lets the same row be
                // selected again.
                lstItems.SelectedItem = null;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }
    }
}
