using System.Linq;
using learnmgmt.Models;
using learnmgmt.Views;
using Xamarin.Forms;
using Xunit;

namespace learnmgmt.Tests
{
    public class HomeTests : OnPhone
    {
        [Fact]
        public void ScrollingToTheEndLoadsTheNextPageUpToTheTotal()
        {
            LogIn();
            var list = Shown<LandingPage>().FindByName<ListView>("lstItems");

            Assert.True(ScrollToEnd(list));
            // The first page holds 10 rows and one scroll adds rows 11 to 20 in order. A second
            // scroll adds nothing because 20 is the total.
            Assert.Equal(Enumerable.Range(1, 20), Rows<Video>(list).Select(v => v.RowNumber));
            ScrollToEnd(list);
            Assert.Equal(20, Rows<Video>(list).Count);
        }

        [Fact]
        public void SearchFiltersByKeywordAndClearingGoesBackToAll()
        {
            LogIn();
            var home = Shown<LandingPage>();
            var search = home.FindByName<SearchBar>("searchbar");
            var list = home.FindByName<ListView>("lstItems");
            var suggestions = home.FindByName<ListView>("lstSuggestion");

            // Upper-case input still matches lower-case topics. While typing, only the suggestion
            // list changes.
            search.Text = "EQUATION";
            Phone.RunUntilIdle();
            Assert.True(suggestions.IsVisible);
            Assert.Equal(new[] { "Algebra: linear equations", "Quadratic equations" }, Rows<LandingPage.Suggestion>(suggestions).Select(s => s.topic));

            // The search button hides the suggestions and filters the main list to the same
            // matches.
            search.OnSearchButtonPressed();
            Phone.RunUntilIdle();
            Assert.False(suggestions.IsVisible);
            Assert.Equal(new[] { "Algebra: linear equations", "Quadratic equations" }, Rows<Video>(list).Select(v => v.topic));

            // Clearing the text restores the first page of 10, and paging works again from there.
            search.Text = "";
            Phone.RunUntilIdle();
            Assert.False(suggestions.IsVisible);
            Assert.Equal(10, Rows<Video>(list).Count);
            Assert.True(ScrollToEnd(list));
            Assert.Equal(20, Rows<Video>(list).Count);
        }

        [Fact]
        public void TappingASuggestionSearchesItAndHidesTheList()
        {
            LogIn();
            var home = Shown<LandingPage>();
            var search = home.FindByName<SearchBar>("searchbar");
            var suggestions = home.FindByName<ListView>("lstSuggestion");
            search.Text = "light";
            Phone.RunUntilIdle();

            // Tapping a suggestion copies its topic into the search bar and leaves only that
            // video.
            Tap(suggestions, 0);

            Assert.Equal("Light: reflection", search.Text);
            Assert.False(suggestions.IsVisible);
            Assert.Equal("Light: reflection", Rows<Video>(home.FindByName<ListView>("lstItems")).Single().topic);
        }

        [Fact]
        public void TappingAVideoOpensItsPageUnlessItHasNoUrl()
        {
            LogIn();
            var home = Shown<LandingPage>();
            var list = home.FindByName<ListView>("lstItems");
            var search = home.FindByName<SearchBar>("searchbar");
            search.Text = "lab notes";
            search.OnSearchButtonPressed();
            Phone.RunUntilIdle();

            // The only "lab notes" match has no URL, so tapping it keeps the home page shown.
            Tap(list, 0);
            Assert.Same(home, Phone.ShownPage);

            search.Text = "";
            Phone.RunUntilIdle();
            // With the search cleared, row 1 of the full list is "Chemical reactions".
            Tap(list, 1);
            Assert.Equal("Chemical reactions", Shown<VideoDetail>().FindByName<Label>("lblTitle").Text);
        }

        [Fact]
        public void AttachmentOpensTheAttachmentUrl()
        {
            LogIn();
            var list = Shown<LandingPage>().FindByName<ListView>("lstItems");

            Assert.Equal(Server.Replace("classes.asmx", "Attachments/reactions-worksheet.pdf"), OpenAttachment(list, 1));
        }

        [Fact]
        public void HomeSubjectAndPinnedGoBackToTheirRootWhenTheirTabAppearsAgain()
        {
            // Video 1 is pinned for student 101 before login so the Pinned tab has a row to open.
            Call("AddtoPin?id=101&videoid=1&status=1");
            var shell = LogIn();
            Tap(Shown<LandingPage>().FindByName<ListView>("lstItems"), 0);
            Shown<VideoDetail>();
            Tab(shell, "Subject");
            Click(Shown<Subjects>().FindByName<Grid>("grdSubjects").Children.OfType<Button>().First());
            Shown<VideoList>();
            Tab(shell, "Pinned");
            Tap(Shown<PinnedPosts>().FindByName<ListView>("lstItems"), 0);
            Shown<VideoDetail>();

            // Each tab goes back to its root page when it appears again, so the Subjects grid
            // shows its three buttons.
            Tab(shell, "Home");
            Shown<LandingPage>();
            Tab(shell, "Subject");
            Assert.Equal(3, Shown<Subjects>().FindByName<Grid>("grdSubjects").Children.Count);
            Tab(shell, "Pinned");
            Shown<PinnedPosts>();
        }
    }

    public class SubjectTests : OnPhone
    {
        [Fact]
        public void EachSubjectIsAColouredButtonInTwoColumns()
        {
            var shell = LogIn();
            Tab(shell, "Subject");

            var buttons = Shown<Subjects>().FindByName<Grid>("grdSubjects").Children.OfType<Button>().ToList();

            Assert.Equal(new[] { "Mathematics", "Science", "English" }, buttons.Select(b => b.Text));
            // Buttons fill two columns left to right. Index i goes to column i % 2, row i / 2, so
            // English (index 2) lands at column 0, row 1.
            Assert.Equal(new[] { 0, 1, 0 }, buttons.Select(Grid.GetColumn));
            Assert.Equal(new[] { 0, 0, 1 }, buttons.Select(Grid.GetRow));
            Assert.Equal(new[] { "#fb3f4d", "#fda625", "#1cbe47" }.Select(Color.FromHex), buttons.Select(b => b.BackgroundColor));
        }

        [Fact]
        public void ASubjectOpensItsVideosPaged()
        {
            var shell = LogIn();
            Tab(shell, "Subject");
            Click(Shown<Subjects>().FindByName<Grid>("grdSubjects").Children.OfType<Button>().Single(b => b.Text == "Science"));

            var page = Shown<VideoList>();
            var list = page.FindByName<ListView>("lstItems");
            Assert.Equal("Science", page.FindByName<Label>("lblSubjectName").Text);
            Assert.Equal(10, Rows<Video>(list).Count);
            Assert.True(ScrollToEnd(list));
            // Science has 12 videos: a page of 10, then 2 more on scrolling.
            Assert.Equal(12, Rows<Video>(list).Count);
            Assert.All(Rows<Video>(list), v => Assert.Equal("Science", v.subject_name));
        }
    }

    public class PinnedTests : OnPhone
    {
        [Fact]
        public void PinnedVideosArePagedAndOpenTheirPage()
        {
            // Eleven pins need two pages. The list is newest first, so ids run 11 down to 1.
            foreach (var id in Enumerable.Range(1, 11))
                Call("AddtoPin?id=101&videoid=" + id + "&status=1");
            var shell = LogIn();
            Tab(shell, "Pinned");
            var list = Shown<PinnedPosts>().FindByName<ListView>("lstItems");

            Assert.Equal(10, Rows<Video>(list).Count);
            Assert.True(ScrollToEnd(list));
            Assert.Equal(Enumerable.Range(1, 11).Reverse().Select(i => i.ToString()), Rows<Video>(list).Select(v => v.id));
            Assert.Equal(Server.Replace("classes.asmx", "Attachments/reactions-worksheet.pdf"), OpenAttachment(list, 6));

            Tap(list, 0);
            // Row 0 is the last video pinned, id 11.
            Assert.Equal("11", Shown<VideoDetail>().VideoId);
        }
    }

    public class DocumentTests : OnPhone
    {
        [Fact]
        public void DocumentsArePagedAndOpenTheirAttachment()
        {
            var shell = LogIn();
            Tab(shell, "Documents");
            var list = Shown<documents>().FindByName<ListView>("lstItems");

            Assert.Equal(10, Rows<Document>(list).Count);
            Assert.True(ScrollToEnd(list));
            Assert.Equal(12, Rows<Document>(list).Count);
            Assert.Equal(Server.Replace("classes.asmx", "Attachments/exam-timetable.pdf"), OpenAttachment(list, 1));
        }
    }

    public class WatchHistoryTests : OnPhone
    {
        [Fact]
        public void HistoryListsOpenedVideosPagedAndOpensThem()
        {
            // Eleven history entries need two pages, listed newest first.
            foreach (var id in Enumerable.Range(1, 11))
                Call("AddToWatchHistory?id=101&videoid=" + id);
            var shell = LogIn();
            Tab(shell, "Profile");
            Click(Shown<Profile>().Descendants().OfType<Button>().Single(b => b.Text == "Watch History"));
            var list = Shown<WatchHistory>().FindByName<ListView>("lstItems");

            Assert.Equal(10, Rows<Video>(list).Count);
            ScrollToEnd(list);
            Assert.Equal(Enumerable.Range(1, 11).Reverse().Select(i => i.ToString()), Rows<Video>(list).Select(v => v.id));

            Tap(list, 2);
            // Newest first gives rows 11, 10, 9, so row 2 opens video 9.
            Assert.Equal("9", Shown<VideoDetail>().VideoId);
        }
    }
}
