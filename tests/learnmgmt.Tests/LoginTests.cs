using System.Linq;
using learnmgmt.Views;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace learnmgmt.Tests
{
    public class StartTests : OnPhone
    {
        /// <summary>
        /// No server is started, so every call the app makes goes to an address the test does not
        /// serve and fails.
        /// </summary>
        public StartTests() : base(withServer: false)
        {
        }

        [Fact]
        public void AppStartsOnLoginInsideANavigationPage()
        {
            var app = Launch();

            Assert.IsType<NavigationPage>(app.MainPage);
            var login = Shown<Login>();
            Assert.NotNull(login.FindByName<Entry>("txtUserName"));
            Assert.True(login.FindByName<Entry>("txtPassword").IsPassword);
            Assert.Contains("[Login]", Phone.Screen());
            Assert.Contains("Username", Phone.Screen());
            Assert.Contains("Password", Phone.Screen());
        }

        [Fact]
        public void LoginAsksForTheMissingField()
        {
            Launch();
            var login = Shown<Login>();
            var button = LoginButton(login);

            // The first click has both fields empty and the second has only the password empty, so
            // exactly one toast per click is expected, in this order.
            Click(button);
            login.FindByName<Entry>("txtUserName").Text = "asha";
            Click(button);

            Assert.Equal(new[] { "Enter Username", "Enter Password" }, Phone.Toasts);
            Assert.Same(login, Phone.ShownPage);
        }

        [Fact]
        public void AnUnreachableServerIsToastedAndLoginStays()
        {
            Launch();

            // The static helper is used because the base LogIn would demand an AppShell
            // afterwards.
            LoginTests.LogIn(Phone, "asha", "maple-42");

            Assert.StartsWith("Error while Processing the Request :", Phone.Toasts.Single());
            Shown<Login>();
        }

        [Fact]
        public void BackOnLoginClosesTheApp()
        {
            var app = Launch();

            // True means the back press was handled, by closing the app rather than by popping a
            // page.
            Assert.True(app.MainPage.SendBackButtonPressed());

            Assert.True(Phone.Closed);
        }

        internal static Button LoginButton(Page login)
        {
            // Single throws if the page has no button captioned "Login" or has more than one.
            return login.Descendants().OfType<Button>().Single(b => b.Text == "Login");
        }
    }

    public class LoginTests : OnPhone
    {
        /// <summary>
        /// Static so StartTests can reuse it with its own phone; it requires the Login page to be
        /// on screen first.
        /// </summary>
        internal static void LogIn(Handset phone, string username, string password)
        {
            var login = Assert.IsType<Login>(phone.ShownPage);
            login.FindByName<Entry>("txtUserName").Text = username;
            login.FindByName<Entry>("txtPassword").Text = password;
            StartTests.LoginButton(login).SendClicked();
            // Lets the asynchronous click handler finish before the caller asserts.
            phone.RunUntilIdle();
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            Launch();

            LogIn(Phone, "asha", "not-her-password");

            Assert.Equal(new[] { "Invalid Credentials" }, Phone.Toasts);
            Shown<Login>();
            Assert.Equal("", Models.Settings.Id);
        }

        [Fact]
        public void RightCredentialsOpenHomeWithTheStudentsVideos()
        {
            var app = Launch();

            LogIn(Phone, "asha", "maple-42");

            // The app property holds the id as an int, while the setting holds it as a string.
            Assert.Equal(101, app.Properties["Id"]);
            Assert.Equal("101", Models.Settings.Id);
            Assert.Equal("asha", Models.Settings.UserName);
            Assert.Equal("maple-42", Models.Settings.Password);
            Assert.Equal("101", Phone.SavedTokenFor);
            Assert.IsType<AppShell>(app.MainPage);
            var home = Shown<LandingPage>();
            var videos = home.FindByName<ListView>("lstItems").ItemsSource.Cast<Models.Video>().ToList();
            Assert.Equal(Enumerable.Range(1, 10), videos.Select(v => v.RowNumber));
            Assert.Equal("Algebra: linear equations", videos[0].topic);
            Assert.Empty(Phone.Toasts);
        }

        [Fact]
        public void SavedCredentialsLogInByThemselves()
        {
            Launch();
            Shown<Login>();
            LogIn(Phone, "ravi", "cedar-17");

            // A second App on the same phone finds the credentials saved by the first, since saved
            // settings are cleared only when a test is built or disposed.
            var app = Launch();

            Assert.IsType<AppShell>(app.MainPage);
            Assert.Equal(102, app.Properties["Id"]);
            Assert.Equal(3, Shown<LandingPage>().FindByName<ListView>("lstItems").ItemsSource.Cast<object>().Count());
        }
    }
}
