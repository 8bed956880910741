using System.Linq;
using learnmgmt.Views;
using Xamarin.Forms;
using Xunit;

namespace learnmgmt.Tests
{
    public class StartTests : OnPhone
    {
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

            button.SendClicked();
            Phone.RunUntilIdle();
            login.FindByName<Entry>("txtUserName").Text = "asha";
            button.SendClicked();
            Phone.RunUntilIdle();

            Assert.Equal(new[] { "Enter Username", "Enter Password" }, Phone.Toasts);
            Assert.Same(login, Phone.ShownPage);
        }

        [Fact]
        public void BackOnLoginClosesTheApp()
        {
            var app = Launch();

            Assert.True(app.MainPage.SendBackButtonPressed());

            Assert.True(Phone.Closed);
        }

        internal static Button LoginButton(Page login)
        {
            return login.Descendants().OfType<Button>().Single(b => b.Text == "Login");
        }
    }
}
