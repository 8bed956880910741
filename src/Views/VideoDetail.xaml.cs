/*
 * Shows one video's details on a page and lists related videos. Each time the page appears,
 * BindData fetches the video's details and its related videos from Global.ClassUrl, then records a
 * watch-history entry. Each response is XML whose root text is a JSON list of Video. The first
 * item fills the labels, the thumbnail, the attachment button, the pin button and YouTubeId, and
 * URLs in its description become tappable buttons. The is_Busy property swaps a spinner for the
 * content while loading, and the handlers later read the VideoId, Attachment and YouTubeId fields
 * that the constructor and BindData set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using learnmgmt.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoDetail : ContentPage
    {
        /// <summary>
        /// Set by BindData only when the video reports an attachment, and opened by Button_Clicked.
        /// </summary>
        public string Attachment;
        bool _isBusy = false;
        public string VideoId;
        public string YouTubeId;
        /// <summary>
        /// Stores the id so that each later request made by OnAppearing can use it.
        /// </summary>
        public VideoDetail(string Id)
        {
            VideoId = Id;
            InitializeComponent();
        }

        /// <summary>
        /// Loads the video and its related list into the controls. Any failure, including a null
        /// description in Regex.Matches or a null response in LoadXml, is caught and shown as a
        /// toast, and the finally block always clears is_Busy.
        /// </summary>
        async Task BindData()
        {
            is_Busy = true;
            try
            {
                HttpClient httpClient = new HttpClient();
                string videos, videosdata;
                videos = null; videosdata = null;



                // The requests run on a worker task. The watch-history call runs only after both
                // fetches have finished, and its own errors are caught inside AddToWatchHistory.
                await Task.Run(async () =>
                {
                    videos = await httpClient.GetStringAsync(Global.ClassUrl + "/GetVideoDetails?id=" + VideoId);
                    videosdata = await httpClient.GetStringAsync(Global.ClassUrl + "/GetRelatedVideos?id=" + VideoId + "&studentid="+Application.Current.Properties["Id"].ToString());
                    await AddToWatchHistory();
                });

                // The service wraps its JSON in an XML element, so the JSON is read from the root
                // element's inner text.
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(videos);
                var items = JsonConvert.DeserializeObject<List<Video>>(doc.DocumentElement.InnerText);

                if (items.Count > 0)
                {
                    imgThumbNail.Source = ImageSource.FromUri(new Uri(items[0].Tumbnail));
                    lblTitle.Text = items[0].topic;
                    lblSubject.Text = items[0].subject_name;
                    var regx = new Regex(@"\b(?:https?://|www\.)\S+\b", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                    var match = regx.Matches(items[0].Description);
                    var remainstring = items[0].Description;
                    // Cleared first because this runs on every OnAppearing, which would otherwise
                    // add the links twice.
                    stkLinks.Children.Clear();
                    for (int i = 0; i <= match.Count; i++)
                    {
                        List<string> strReq = new List<string>();
                        // Splits into at most two parts: the text before this URL and everything
                        // after it.
                        if (i < match.Count)
                        { strReq = remainstring.Split(new string[] { match[i].Value }, 2, StringSplitOptions.None).ToList(); }

                        if (strReq.Count > 0)
                        {
                            Label lbl1 = new Label
                            {
                                HorizontalOptions = LayoutOptions.Fill,
                                Text = strReq[0],
                                HorizontalTextAlignment = TextAlignment.Start,
                                TextColor = Color.FromHex("#000000"),
                            };
                            stkLinks.Children.Add(lbl1);
                            Button btnLink = new Button
                            {
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                HeightRequest = 20,
                                Padding = new Thickness(0),
                                Margin = new Thickness(0),
                                Text = match[i].Value,
                                BackgroundColor = Color.Transparent,
                                TextColor = Color.FromHex("#0e13a0"),
                                ClassId = match[i].Value,
                            };
                            btnLink.Clicked += Button_Clicked1;
                            stkLinks.Children.Add(btnLink);
                            remainstring = strReq[1];
                            strReq.Clear();
                        }
                        else
                        {
                            Label lbl2 = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Text = remainstring,
                                HorizontalTextAlignment = TextAlignment.Start,
                                TextColor = Color.FromHex("#000000"),
                            };
                            stkLinks.Children.Add(lbl2);
                        }
                    }
                    lblDate.Text = items[0].Date;
                    if (items[0].AttachmentStatus)
                    {
                        btnAttachment.IsVisible = true;
                        Attachment = items[0].AttachmentUrl;
                    }
                    // Only a pin_status of "1" counts as pinned and shows the red Unpin button.
                    // Null, empty and any other value show green Pin.
                    if (string.IsNullOrEmpty(items[0].pin_status))
                    {
                        btnPinPost.BackgroundColor = Color.FromHex("#009245");
                        btnPinPost.Text = "Pin Video";
                    }
                    else
                    {
                        if (items[0].pin_status.Equals("1"))
                        {
                            btnPinPost.BackgroundColor = Color.FromHex("#dc3c3c");
                            btnPinPost.Text = "Unpin Video";
                        }
                        else
                        {
                            btnPinPost.BackgroundColor = Color.FromHex("#009245");
                            btnPinPost.Text = "Pin Video";
                        }
                    }

                    YouTubeId = items[0].YouTubeId;
                }

                // The related list is shown even when the details list was empty.
                var itemsdata = new List<Video>();
                doc.LoadXml(videosdata);
                itemsdata = JsonConvert.DeserializeObject<List<Video>>(doc.DocumentElement.InnerText);
                lstRelated.ItemsSource = itemsdata;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
            finally { is_Busy = false; }
        }

        private void Button_Clicked1(object sender, EventArgs e)
        {
            try
            {
                var url = ((Button)sender).ClassId;
                if (url.Contains("http"))
                {
                    Device.OpenUri(new Uri(url));
                }
                else
                {
                    Device.OpenUri(new Uri("http://" + url));
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
            
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the change notification only when the value actually changes. That notification
        /// is what toggles the spinner.
        /// </summary>
        public bool is_Busy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value) return;

                _isBusy = value;
                OnPropertyChanged("is_Busy");
            }
        }


        /// <summary>
        /// Besides raising PropertyChanged, it shows the activity indicator and hides outerstack
        /// while is_Busy is true, and does the reverse when it is false.
        /// </summary>
        void OnPropertyChanged(string propertyname)
        {

            if (PropertyChanged != null)
            {

                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyname));
            }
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

        /// <summary>
        /// Shows the navigation bar, which OnDisappearing hides again. Data is reloaded on every
        /// appearance, including a return from a related video.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            Shell.SetNavBarIsVisible(this, true);
            await BindData();
        }

        /// <summary>
        /// Records the current student and video in the watch history. The response is ignored, and
        /// errors appear only as a toast.
        /// </summary>
        async Task AddToWatchHistory()
        {
            try
            {
                HttpClient httpClient = new HttpClient();
                var data = await httpClient.GetStringAsync(Global.ClassUrl + "/AddToWatchHistory?id=" + Application.Current.Properties["Id"].ToString() + "&videoid=" + VideoId);
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Shell.SetNavBarIsVisible(this, false);
        }

        [Obsolete]
        private void Button_Clicked(object sender, EventArgs e)
        {
            using (UserDialogs.Instance.Loading("Loading..."))
            {
                try
                {
                    Device.OpenUri(new Uri(Attachment));
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the player through the platform's IPlayer dependency service, using the YouTubeId
        /// that BindData stored.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            using (UserDialogs.Instance.Loading("Loading..."))
            {
                try
                {
                    await DependencyService.Get<IPlayer>().OpenPlayer(YouTubeId);
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Pushes a new detail page for the tapped related video, without animation. It sets the
        /// page's own IsBusy, which is separate from is_Busy, so the spinner here is the loading
        /// dialog.
        /// </summary>
        private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            using (UserDialogs.Instance.Loading("Loading..."))
            {
                IsBusy = true;
                try
                {
                    await Navigation.PushAsync(new VideoDetail(((Video)e.Item).id), false);
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }
                finally { IsBusy = false; }
            }
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        /// <summary>
        /// Works out the action from the button's current text: "Pin Video" sends status=1, and any
        /// other text sends status=0. The button changes only after the request returns, so a
        /// failed request leaves it as it was.
        /// </summary>
        private async void btnPinPost_Clicked(object sender, EventArgs e)
        {
            try
            {
                int flag;
                if (btnPinPost.Text == "Pin Video")
                {
                    flag = 1;
                }
                else
                {
                    flag = 0;
                }
                HttpClient httpClient = new HttpClient();
                var data = await httpClient.GetStringAsync(Global.ClassUrl + "/AddtoPin?id=" + Application.Current.Properties["Id"].ToString() + "&videoid=" + VideoId + "&status=" + flag.ToString());
                // The response body is not read. The new look follows from the status that was
                // sent.
                if(flag==0)
                {
                    btnPinPost.BackgroundColor = Color.FromHex("#009245");
                    btnPinPost.Text = "Pin Video";
                    UserDialogs.Instance.Toast("Removed from Pinned Videos");
                }
                else
                {
                    btnPinPost.BackgroundColor = Color.FromHex("#dc3c3c");
                    btnPinPost.Text = "Unpin Video";
                    UserDialogs.Instance.Toast("Added to Pinned Videos");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
        }

        /// <summary>
        /// Passes the press straight to the base behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
    }
}
