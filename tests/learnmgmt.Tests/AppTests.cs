using System.Linq;
using System.Threading.Tasks;
using learnmgmt.Models;
using learnmgmt.Services;
using learnmgmt.Views;
using Xamarin.Forms;
using Xunit;

namespace learnmgmt.Tests
{
    public class ProfileTests : OnPhone
    {
        [Fact]
        public void ShowsTheStudentAndLogsOut()
        {
            var shell = LogIn();
            Tab(shell, "Profile");
            var profile = Shown<Profile>();

            Assert.Equal("Asha Verma", profile.FindByName<Label>("lblName").Text);
            Assert.Equal("Class X(B)", profile.FindByName<Label>("lblCourse").Text);
            Assert.Equal("2026-27", profile.FindByName<Label>("lblSession").Text);
            // The photo URL comes from the server URL with classes.asmx swapped for
            // StudentInfo/StudentImages/<id>.jpg. For student 101 that is
            // .../StudentInfo/StudentImages/101.jpg.
            Assert.Equal(Server.Replace("classes.asmx", "StudentInfo/StudentImages/101.jpg"),
                ((UriImageSource)profile.FindByName<FFImageLoading.Forms.CachedImage>("imgStudent").Source).Uri.ToString());

            Click(profile.Descendants().OfType<Button>().Single(b => b.Text == "Logout"));

            Shown<Login>();
            // Logout leaves the stored credentials as empty strings, not null.
            Assert.Equal("", Settings.UserName);
            Assert.Equal("", Settings.Password);
            Assert.Equal("", Settings.Id);
        }
    }

    public class ConnectivityTests : OnPhone
    {
        [Fact]
        public void OfflineInTheShellShowsNoConnectionUntilOnline()
        {
            LogIn();

            SwitchNetwork(false);
            Shown<NoConnection>();
            Assert.Contains("No Internet Connection", Phone.Screen());

            SwitchNetwork(true);
            Shown<LandingPage>();
        }

        [Fact]
        public void AfterLogoutAndLoginAgainTheNetworkReturnsToEachScreen()
        {
            var shell = LogIn("ravi", "cedar-17");
            Tab(shell, "Profile");
            Click(Shown<Profile>().Descendants().OfType<Button>().Single(b => b.Text == "Logout"));
            // Going online while already online must leave Login shown and not reopen another
            // page.
            SwitchNetwork(true);
            Shown<Login>();

            // Logout and login rebuild the screens, so this checks that both Login and the new
            // shell still follow network changes.
            SwitchNetwork(false);
            Shown<NoConnection>();
            SwitchNetwork(true);
            LoginTests.LogIn(Phone, "ravi", "cedar-17");

            SwitchNetwork(false);
            Shown<NoConnection>();
            SwitchNetwork(true);
            Shown<LandingPage>();
        }

        [Fact]
        public void StartingOfflineShowsNoConnectionUntilOnline()
        {
            // The switch comes before Launch so the app has no network from its first page.
            Network.Switch(false);
            Launch();
            Shown<NoConnection>();

            SwitchNetwork(true);
            Shown<Login>();
        }

        [Fact]
        public void OfflineOnLoginShowsNoConnectionWhichBackKeeps()
        {
            var app = Launch();

            SwitchNetwork(false);
            Shown<NoConnection>();

            // True means the back press was handled. The app stays open and the offline page stays
            // shown.
            Assert.True(app.MainPage.SendBackButtonPressed());
            Phone.RunUntilIdle();
            Shown<NoConnection>();
            Assert.False(Phone.Closed);
        }
    }

    public class RaiseIssueTests : OnPhone
    {
        [Fact]
        public void ItsTabShowsTheConversationAndMessageBar()
        {
            var shell = LogIn();

            Tab(shell, "Raise Issue");

            var page = Shown<RaiseIssue>();
            var screen = Phone.Screen();
            Assert.Contains("Raise an Issue", screen);
            Assert.Contains("TODAY", screen);
            Assert.Contains("Jordan Hale", screen);
            Assert.Contains("Attention ! Parents please notice", screen);
            Assert.Equal("Message", page.Descendants().OfType<RoundedEntry>().Single().Placeholder);
            // Images on this page come from streams, never from URIs.
            Assert.All(page.Descendants().OfType<FFImageLoading.Forms.CachedImage>(), i => Assert.IsType<StreamImageSource>(i.Source));
        }
    }

    public class MockDataStoreTests
    {
        [Fact]
        public async Task AddsUpdatesDeletesAndGetsItems()
        {
            var store = new MockDataStore();
            var item = new Item { Id = "x", Text = "New", Description = "d" };

            Assert.True(await store.AddItemAsync(item));
            Assert.Same(item, await store.GetItemAsync("x"));
            var changed = new Item { Id = "x", Text = "Changed" };
            Assert.True(await store.UpdateItemAsync(changed));
            Assert.Same(changed, await store.GetItemAsync("x"));
            // The store starts with six items. The update replaced item x by Id without adding
            // one, so the count is 7.
            Assert.Equal(7, (await store.GetItemsAsync()).Count());
            Assert.True(await store.DeleteItemAsync("x"));
            // A missing Id gives null rather than throwing.
            Assert.Null(await store.GetItemAsync("x"));
            Assert.Equal(6, (await store.GetItemsAsync()).Count());
        }
    }
}
