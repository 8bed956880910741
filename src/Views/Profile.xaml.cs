/*
 * Shows the signed-in student's profile. Each time the page appears it requests the student's
 * details over HTTP using the Id kept in application properties, pulls a JSON list out of the XML
 * reply, and fills the photo and labels from the first record. The is_Busy flag drives a spinner
 * and hides the content while that request runs. The two buttons either sign out, leaving only the
 * Login page on the navigation stack, or open the watch history page, each behind a loading
 * overlay.
 */
using System;
using Acr.UserDialogs;
using learnmgmt.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : ContentPage
    {
        bool _isBusy;
        public Profile()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Because this runs on every appearance, returning to the page reloads the details.
            await BindStudentData();
        }
        #region "Properties"
        public new event PropertyChangedEventHandler PropertyChanged;
        public bool is_Busy
        {
            set
            {
                // A change is raised only when the value actually differs, so the spinner switches
                // only on real transitions.
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("is_Busy");
                }
            }
            get
            {
                return this._isBusy;
            }


        }
        void OnPropertyChanged(string propertyname)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
            // Visibility follows is_Busy whatever property name was passed: while busy the spinner
            // runs and outerstack is hidden.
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
        #endregion
        private async Task BindStudentData()
        {
            is_Busy = true;
            try
            {
                // A missing "Id" entry makes the dictionary indexer throw, which the catch below
                // turns into a toast.
                var url = learnmgmt.Models.Global.ClassUrl + "/GetStudentDetails?id=" + Application.Current.Properties["Id"].ToString();
                var http = new HttpClient();
                string response = await http.GetStringAsync(url);
                var xml = new XmlDocument();
                xml.LoadXml(response);
                // The reply is an XML document whose root element text holds a JSON array of
                // Student records.
                var content = JsonConvert.DeserializeObject<List<Student>>(xml.DocumentElement.InnerText);
                // An empty list leaves the labels as they were.
                if (content.Count > 0)
                {
                    imgStudent.Source = ImageSource.FromUri(new Uri(Global.FileUrl + "/StudentInfo/StudentImages/" + content[0].image));
                    lblName.Text = content[0].first_name + " " + content[0].last_name;
                    // For example, course "BCA" with section "A" shows as "BCA(A)".
                    lblCourse.Text = content[0].course_name + "(" + content[0].section + ")";
                    lblSession.Text = content[0].session;
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);

            }
            finally
            {
                // Runs after failures too, so the content is shown again.
                is_Busy = false;
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            using (UserDialogs.Instance.Loading("Loading...", null, null, true, MaskType.Black))
            {
                try
                {
                    Settings.ClearSetting();
                    // Login is pushed first so the stack is never empty; the loop then removes
                    // every other page, this one included.
                    await Navigation.PushAsync(new Login());
                    foreach (var p in Navigation.NavigationStack.ToList())
                    {
                        if (p != null && !(p is Login))
                            Navigation.RemovePage(p);
                    }
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }
            }

        }

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            using (UserDialogs.Instance.Loading("Loading...", null, null, true, MaskType.Black))
            {
                try
                {
                    // The false argument turns off the transition animation.
                    await Navigation.PushAsync(new WatchHistory(), false);
                }
                catch (Exception ex)
                {
                    UserDialogs.Instance.Toast("Error while Processing the Request :" + ex.Message);
                }
            }
        }
    }
}
