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
    /// Pages a user's pinned videos, ten per request, into an infinite scroll list that starts with
    /// the given videos.
    /// </summary>
    class PinnedPostViewModel : INotifyPropertyChanged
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
        public InfiniteScrollCollection<Video> Items { get; }
        public PinnedPostViewModel(List<Video> videos,string UserId)
        {
            // Must be set before GetTotal, whose request reads User.
            User = UserId;
            // Not awaited, so the constructor carries on before the total arrives.
            GetTotal();
            Items = new InfiniteScrollCollection<Video>
            {
                OnLoadMore = async () =>
                {
                    IsBusy = true;
                    // The next page number comes from the item count: 10 items give page 2, and 19
                    // items also give page 2.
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
            Items.AddRange(videos);
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The reply is XML whose root text is a JSON array of videos. Any failure shows a toast
        /// and returns an empty list.
        /// </summary>
        async Task<List<Video>> GetItemsAsync(int PageNo, int PageSize)
        {
            var posts = new List<Video>();
            try
            {
                HttpClient httpclient = new HttpClient();
              
                var response = await httpclient.GetStringAsync(learnmgmt.Models.Global.ClassUrl 
                    + "/BindPinVideo?id=" + User+ "&pagenumber=" + PageNo.ToString() + "&pagesize=" + PageSize.ToString());
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(response);
                string str = doc.DocumentElement.InnerText;
                posts = JsonConvert.DeserializeObject<List<Video>>(str);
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

                var response = await httpclient.GetStringAsync(learnmgmt.Models.Global.ClassUrl + "/BindTotalPinVideo?id=" + User);
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(response);
                string str = doc.DocumentElement.InnerText;
                List<TotalVideo> posts = JsonConvert.DeserializeObject<List<TotalVideo>>(str);
                // The count arrives under the TOtal key. An empty array throws here and leaves
                // TotalItems unchanged.
                TotalItems = posts[0].TOtal;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }
        public class TotalVideo
        {
            public string TOtal;
        }
    }
}
