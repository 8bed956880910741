using System.Collections.Generic;
using System.Linq;
using learnmgmt.Models;
using learnmgmt.Views;
using Xamarin.Forms;
using Xunit;

namespace learnmgmt.Tests
{
    public class VideoDetailTests : OnPhone
    {
        /// <summary>
        /// homeRow is a zero-based index into the Home list.
        /// </summary>
        VideoDetail Open(int homeRow)
        {
            LogIn();
            Tap(Shown<LandingPage>().FindByName<ListView>("lstItems"), homeRow);
            return Shown<VideoDetail>();
        }

        [Fact]
        public void ShowsTheVideoWithItsLinksAndPlaysIt()
        {
            var page = Open(0);

            Assert.Equal("Algebra: linear equations", page.FindByName<Label>("lblTitle").Text);
            Assert.Equal("Mathematics", page.FindByName<Label>("lblSubject").Text);
            Assert.Equal("20 Nov 2026", page.FindByName<Label>("lblDate").Text);
            Assert.Equal("http://img.youtube.com/vi/lin3arEq01A/mqdefault.jpg", ((UriImageSource)page.FindByName<FFImageLoading.Forms.CachedImage>("imgThumbNail").Source).Uri.ToString());
            Assert.False(page.FindByName<Button>("btnAttachment").IsVisible);
            // The links stack alternates text and link buttons: label, button, label, button, then
            // a label holding the closing " .".
            var links = page.FindByName<StackLayout>("stkLinks").Children;
            Assert.Equal("Solving equations in one variable. Practice sheet at ", ((Label)links[0]).Text);
            Click((Button)links[1]);
            Click((Button)links[3]);
            Assert.Equal(" .", ((Label)links[4]).Text);
            // Opened keeps the URIs in click order.
            Assert.Equal(new[] { "http://www.mathpractice.example/linear", "https://answers.example/linear" }, Phone.Opened);

            // Single relies on the thumbnail being the only StackLayout on the page with a gesture
            // recognizer.
            var thumbnail = page.Descendants().OfType<StackLayout>().Single(s => s.GestureRecognizers.Count > 0);
            ((TapGestureRecognizer)thumbnail.GestureRecognizers[0]).SendTapped(thumbnail);
            Phone.RunUntilIdle();
            Assert.Equal("https://www.youtube.com/watch?v=lin3arEq01A", Phone.Opened.Last());
            // Playing records a watch-history entry for user 101 on the server, checked through
            // the app's own call.
            Assert.Contains("\"id\":\"1\"", Call("BindWatchHistory?id=101&pagenumber=1&pagesize=10"));
        }

        [Fact]
        public void ARelatedVideoOpensItsOwnPage()
        {
            var page = Open(0);
            var related = page.FindByName<ListView>("lstRelated");

            var links = page.FindByName<StackLayout>("stkLinks");
            // Re-reads the children on each call, taking a label's or a button's text.
            List<string> Texts() => links.Children.Select(v => v is Label l ? l.Text : ((Button)v).Text).ToList();
            // Snapshot taken before leaving, so that coming back can be checked to leave this
            // page's links unchanged.
            var texts = Texts();

            Assert.Equal(new[] { "2", "3", "4" }, Rows<Video>(related).Select(v => v.id));
            Assert.Equal("Mathematics", ((TextCell)Row(related, 0)).Detail);
            Tap(related, 0);

            Assert.Equal("Quadratic equations", Shown<VideoDetail>().FindByName<Label>("lblTitle").Text);
            // A related video pushes a new VideoDetail; back must return the original instance.
            Assert.NotSame(page, Phone.ShownPage);
            Application.Current.MainPage.SendBackButtonPressed();
            Phone.RunUntilIdle();
            Assert.Same(page, Phone.ShownPage);
            Assert.Equal(texts, Texts());
        }

        [Fact]
        public void AttachmentOpensAndPinningToggles()
        {
            var shell = LogIn();
            Tap(Shown<LandingPage>().FindByName<ListView>("lstItems"), 2);
            var page = Shown<VideoDetail>();
            var pin = page.FindByName<Button>("btnPinPost");

            Click(page.FindByName<Button>("btnAttachment"));
            // The attachment URI is the service URL with "classes.asmx" replaced by the file path,
            // e.g. ".../classes.asmx" becomes ".../Attachments/quadratics-notes.pdf".
            Assert.Equal(Server.Replace("classes.asmx", "Attachments/quadratics-notes.pdf"), Phone.Opened.Single());
            Assert.Equal("Pin Video", pin.Text);
            Click(pin);
            Assert.Equal("Unpin Video", pin.Text);
            Tab(shell, "Pinned");
            Assert.Equal("2", Rows<Video>(Shown<PinnedPosts>().FindByName<ListView>("lstItems")).Single().id);

            // Reopened from Pinned, the button already reads "Unpin Video", so the pinned state
            // outlives the page that set it.
            Tap(Shown<PinnedPosts>().FindByName<ListView>("lstItems"), 0);
            pin = Shown<VideoDetail>().FindByName<Button>("btnPinPost");
            Assert.Equal("Unpin Video", pin.Text);
            Click(pin);
            Assert.Equal("Pin Video", pin.Text);
            // The Pinned tab is left and re-entered before its list is checked, so the list is
            // read as freshly shown.
            Tab(shell, "Home");
            Tab(shell, "Pinned");
            Assert.Empty(Rows<Video>(Shown<PinnedPosts>().FindByName<ListView>("lstItems")));
            Assert.Equal(new[] { "Added to Pinned Videos", "Removed from Pinned Videos" }, Phone.Toasts);
        }

        [Fact]
        public void AShellStartedWithAVideoIdOpensThatVideoOverHome()
        {
            LogIn();

            // A shell built with a video id opens that video on top, and the Home tab stays
            // selected beneath it.
            Application.Current.MainPage = new AppShell("5");
            Phone.RunUntilIdle();

            Assert.Equal("Chemical reactions", Shown<VideoDetail>().FindByName<Label>("lblTitle").Text);
            Assert.Equal("Home", ((Shell)Application.Current.MainPage).CurrentItem.CurrentItem.Title);
        }

        /// <summary>
        /// Covers the watch URL with extra parameters, the /v/ path with a query, the short
        /// youtu.be form, and a URL without a scheme.
        /// </summary>
        [Theory]
        [InlineData("https://www.youtube.com/watch?v=abc123&t=5", "abc123")]
        [InlineData("https://www.youtube.com/v/abc123?version=3", "abc123")]
        [InlineData("https://youtu.be/abc123", "abc123")]
        [InlineData("youtu.be/abc123", "abc123")]
        public void ThumbnailAndIdComeFromEachUrlForm(string url, string id)
        {
            var video = new Video { videourl = url };

            Assert.Equal("http://img.youtube.com/vi/" + id + "/mqdefault.jpg", video.Tumbnail);
            Assert.Equal(id, video.YouTubeId);
        }

        [Fact]
        public void AVideoWithoutUrlGetsThePlaceholder()
        {
            // An empty URL yields the placeholder thumbnail, no YouTube id and DocStatus true.
            var video = new Video { videourl = "" };

            Assert.Equal("http://media.example/lessonvideo/images/NoVideo.png", video.Tumbnail);
            Assert.Null(video.YouTubeId);
            Assert.True(video.DocStatus);
        }
    }
}
