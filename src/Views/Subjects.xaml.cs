/*
 * Loads the current user's subjects from a web service each time the page appears and shows them
 * as a two-column grid of coloured buttons. The response is XML whose root element text holds a
 * JSON list of subjects. While the load runs, the busy flag shows the spinner and hides the
 * content stack. Tapping a button opens the video list for that subject's id and name.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using Acr.UserDialogs;
using learnmgmt.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Subjects : ContentPage
    {
        bool _isBusy;

        public Subjects()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            Subject.flag = 0;
            // Runs on every appearance, including when returning from a pushed page, so the grid
            // is rebuilt each time.
            await BindSubjects();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public bool is_Busy
        {
            get { return _isBusy; }
            set
            {
                // Skips re-raising the event and re-toggling the spinner when the value has not
                // changed.
                if (_isBusy == value)
                    return;

                _isBusy = value;
                OnPropertyChanged("is_Busy");
            }
        }

        private void OnPropertyChanged(string propertyname)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyname));

            // Spinner and content are mutually exclusive: busy shows only the spinner, idle shows
            // only the content stack.
            if (is_Busy == true)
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

        async Task BindSubjects()
        {
            is_Busy = true;

            List<Subject> Subjectlst = new List<Subject>();

            try
            {
                HttpClient hc = new HttpClient();
                // A missing "Id" property makes the indexer throw, which the catch below reports
                // as a toast.
                var resp = await hc.GetStringAsync(Global.ClassUrl + "/GetAllSubjectForVideos?id=" + Application.Current.Properties["Id"]?.ToString());

                XmlDocument doc = new XmlDocument();
                // Keeps the parser from fetching external resources referenced by the response.
                doc.XmlResolver = null;
                doc.LoadXml(resp);
                Subjectlst = JsonConvert.DeserializeObject<List<Subject>>(doc.DocumentElement.InnerText);
                // Old buttons are cleared only after a successful parse, so a failed reload leaves
                // the previous grid in place.
                grdSubjects.Children.Clear();

                if (Subjectlst.Count > 0)
                {
                    for (int i = 0; i < Subjectlst.Count; i++)
                    {
                        // Fills row by row, two per row; for example index 5 goes to column 1, row
                        // 2.
                        int column = i % 2 == 0 ? 0 : 1;
                        int row = i / 2;

                        Button btn = new Button
                        {
                            Text = Subjectlst[i].subject_name
                        };
                        btn.Margin = new Thickness(0);
                        btn.Padding = new Thickness(0);
                        btn.TextColor = Color.White;
                        btn.BackgroundColor = Color.FromHex(Subjectlst[i].color);
                        btn.HorizontalOptions = LayoutOptions.FillAndExpand;
                        btn.CornerRadius = 8;
                        btn.HeightRequest = 56;
                        // The subject id is carried here and read back in the click handler.
                        btn.ClassId = Subjectlst[i].subject_id;
                        // Android addresses the font by file name and family; other platforms by
                        // family name only.
                        btn.FontFamily = Device.RuntimePlatform == "Android" ? "Inter-SemiBold.otf#Inter-SemiBold" : "Inter-SemiBold";

                        btn.Clicked += Button_Clicked;

                        grdSubjects.Children.Add(btn, column, row);
                    }
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
            }
            finally
            {
                // Always clears the busy state so the content reappears even after an error.
                is_Busy = false;
            }
        }
        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The loading overlay stays up until navigation finishes, then the using block
            // disposes it.
            using (UserDialogs.Instance.Loading("Loading...", null, null, true, MaskType.Black))
            {
                try
                {
                    var b = sender as Button;
                    await Navigation.PushAsync(new VideoList(b.ClassId, b.Text), false);

                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }
            }
        }
    }
}
