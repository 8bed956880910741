using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Acr.UserDialogs;
using learnmgmt.Models;
using Newtonsoft.Json;
using Xamarin.Forms.Extended;

namespace learnmgmt.ViewModels
{
    /// <summary>
    /// Pages a user's library documents, ten per request, into an infinite scroll list that starts
    /// with the given documents.
    /// </summary>
    public class DocumentViewModel : INotifyPropertyChanged
    {
        const int PageSize = 10;
        /// <summary>
        /// Holds the server's count as text. It stays null until GetTotal finishes, and
        /// Convert.ToInt32 turns null into 0, so no more pages load before then.
        /// </summary>
        public string TotalItems;
        public string User = "";
        private bool _isBusy;
        public bool IsBusy { get { return _isBusy; } set { if (_isBusy == value) return; _isBusy = value; OnPropertyChanged("IsBusy"); } }
        public InfiniteScrollCollection<Document> Items { get; }
      
        public DocumentViewModel(List<Document> documents , string UserId)
        {
            // Must be set before GetTotal, whose request reads User.
            User = UserId;
            // Not awaited, so the constructor carries on before the total arrives.
            GetTotal();
            Items = new InfiniteScrollCollection<Document>
            {
                OnLoadMore = async () =>
                {
                    IsBusy = true;
                    // The next page number comes from the item count: 20 items give page 3, and 25
                    // items also give page 3.
                    var page = Items.Count / PageSize + 1;
                    var items = await GetItemsAsync(page, PageSize);

                    IsBusy = false;
                    return items;
                },
                OnCanLoadMore = () =>
                {
                    return Items.Count < Convert.ToInt32(TotalItems);
                }
            };
            Items.AddRange(documents);
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The reply is XML whose root text is a JSON array of documents. Any failure shows a toast
        /// and returns an empty list.
        /// </summary>
        async Task<List<Document>> GetItemsAsync(int PageNo, int PageSize)
        {
            var posts = new List<Document>();
            try
            {
                HttpClient httpclient = new HttpClient();

                var response = await httpclient.GetStringAsync(learnmgmt.Models.Global.ClassUrl
                    + "/GetAllDocumentsLibrary?id=" + User + "&pagenumber=" + PageNo.ToString() + "&pagesize=" + PageSize.ToString());
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(response);
                string str = doc.DocumentElement.InnerText;
                posts = JsonConvert.DeserializeObject<List<Document>>(str);
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
            return posts;
        }
        public async void GetTotal()
        {
            try
            {
                HttpClient httpclient = new HttpClient();

                var response = await httpclient.GetStringAsync(learnmgmt.Models.Global.ClassUrl + "/GetTotalNumberDocuments?id=" + User);
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(response);
                string str = doc.DocumentElement.InnerText;
                List<TotalDocuments> posts = JsonConvert.DeserializeObject<List<TotalDocuments>>(str);
                // The document count also arrives under the DashboardVideos key. An empty array
                // throws here and leaves TotalItems unchanged.
                TotalItems = posts[0].DashboardVideos;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }
        public class TotalDocuments
        {
            public string DashboardVideos;
        }
    }
}
