/*
 * Builds a chat-style page entirely in code. The page has a scrolling conversation area with a
 * title, a TODAY badge and fixed sample message blocks, and below it an input bar holding a
 * message entry and a round send button. InitializeComponent puts both parts into one
 * RelativeLayout and sets that as the page Content. Each static helper returns a new view tree, so
 * every call yields separate controls. Incoming and outgoing blocks each show two bubbles built
 * from the same text constants, with an arrow on the first bubble only.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Acr.UserDialogs;
using learnmgmt.Models;
using learnmgmt.Services;
using learnmgmt.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;


namespace learnmgmt.Views
{
    public partial class RaiseIssue : ContentPage
    {
        /// <summary>
        /// Sender line shown at the top of every incoming bubble; outgoing bubbles have no sender
        /// line.
        /// </summary>
        private const string SenderName = "Jordan Hale";
        private const string NoticeText = "Attention ! Parents please notice";
        private const string TopicText = "COVID-19";

        /// <summary>
        /// Root layout of the page; it is null until InitializeComponent assigns it.
        /// </summary>
        private RelativeLayout outerstack;

        /// <summary>
        /// The scroll area is sized to the full parent height, and the bottom bar is placed at
        /// parent.Height - 65 on top of it, so the two overlap. On an 800-high page, for example,
        /// the bar starts at y = 735 and covers the lowest 65 units of the scroll area.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.FromHex("#F2F2F2");

            outerstack = new RelativeLayout
            {
                StyleId = "outerstack",
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutFlags(outerstack, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(outerstack, new Rectangle(0d, 0d, 1d, 1d));

            // Conversation area
            var title = new Label
            {
                Text = "Raise an Issue",
                FontSize = 24,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Black,
                FontFamily = PlatformFont("Inter-SemiBold")
            };

            var todayBadge = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 4, 0, 0),
                Children =
                {
                    new Frame
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        HasShadow = false,
                        BackgroundColor = Color.FromHex("#BAE8C8"),
                        Padding = new Thickness(8, 4),
                        CornerRadius = 3,
                        Content = new Label
                        {
                            Text = "TODAY",
                            FontSize = 12,
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Start,
                            TextColor = Color.Black,
                            FontFamily = PlatformFont("Inter-Regular")
                        }
                    }
                }
            };

            var messages = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 16, 0, 0)
            };
            messages.Children.Add(todayBadge);
            messages.Children.Add(IncomingBlock());
            messages.Children.Add(OutgoingBlock());
            messages.Children.Add(IncomingBlock());
            messages.Children.Add(OutgoingBlock());
            messages.Children.Add(OutgoingBlock());

            var contentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(24),
                Children = { title, messages }
            };

            var scroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = contentStack
            };

            var pageStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { scroll }
            };

            outerstack.Children.Add(pageStack,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            // Bottom input bar
            var messageEntry = new RoundedEntry
            {
                Placeholder = "Message",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 4, 0, 0),
                FontSize = 16,
                TextColor = Color.Black,
                FontFamily = PlatformFont("Inter-Medium")
            };

            var entryHolder = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { messageEntry }
            };
            Grid.SetColumn(entryHolder, 0);

            var sendButton = new Button
            {
                ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 20),
                Text = "",
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(0),
                HeightRequest = 48,
                Margin = new Thickness(0),
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#009245"),
                CornerRadius = 24,
                FontFamily = PlatformFont("Inter-Medium")
            };
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                sendButton.ImageSource = "ic_action_send_24px.png";
            }

            var buttonHolder = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { sendButton }
            };
            Grid.SetColumn(buttonHolder, 1);

            var inputRow = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 8,
                Padding = new Thickness(24, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(48) }
                }
            };
            inputRow.Children.Add(entryHolder);
            inputRow.Children.Add(buttonHolder);

            var bottomBar = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 8),
                Children =
                {
                    new BoxView
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex("#E0E0E0")
                    },
                    inputRow,
                    new BoxView
                    {
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromHex("#E0E0E0"),
                        Margin = new Thickness(0, 2, 0, 0)
                    }
                }
            };

            outerstack.Children.Add(bottomBar,
                yConstraint: Constraint.RelativeToParent(parent => parent.Height - 65),
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

            Content = outerstack;
        }

        /// <summary>
        /// On Android the font file and family are combined, so "Inter-Regular" becomes
        /// "Inter-Regular.otf#Inter-Regular". iOS takes the bare name. Any other platform gets
        /// null, which leaves the label on its default font.
        /// </summary>
        private static string PlatformFont(string name)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return name + ".otf#" + name;
                case Device.iOS:
                    return name;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The 40-unit right padding keeps incoming bubbles away from the right edge; OutgoingBlock
        /// mirrors this with left padding.
        /// </summary>
        private static StackLayout IncomingBlock()
        {
            return new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 4, 0, 0),
                Padding = new Thickness(0, 0, 40, 0),
                Children =
                {
                    IncomingBubble(NoticeText, "8:45am", true),
                    IncomingBubble(TopicText, "8:46am", false)
                }
            };
        }

        private static StackLayout OutgoingBlock()
        {
            return new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 4, 0, 0),
                Padding = new Thickness(40, 0, 0, 0),
                Children =
                {
                    OutgoingBubble(NoticeText, "8:45am", true),
                    OutgoingBubble(TopicText, "8:46am", false)
                }
            };
        }

        /// <summary>
        /// The grid has a 10-wide arrow column followed by a star column for the bubble. The
        /// bubble's -2 left margin pulls it over the arrow's edge so the two join.
        /// </summary>
        private static Grid IncomingBubble(string message, string time, bool withArrow)
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(10) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var arrowHolder = new StackLayout { HorizontalOptions = LayoutOptions.StartAndExpand };
            // Without an arrow the holder stays empty but still fills the 10-wide column, so
            // bubbles with and without arrows line up.
            if (withArrow)
            {
                arrowHolder.Children.Add(ArrowImage("resource://learnmgmt.images.leftarrow.png"));
            }
            Grid.SetColumn(arrowHolder, 0);
            grid.Children.Add(arrowHolder);

            var bubble = new Frame
            {
                Margin = new Thickness(-2, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(12, 8, 8, 8),
                HasShadow = false,
                CornerRadius = 4,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        new Label
                        {
                            Text = SenderName,
                            FontSize = 14,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            HorizontalTextAlignment = TextAlignment.Start,
                            TextColor = Color.FromHex("#009245"),
                            FontFamily = PlatformFont("Inter-SemiBold")
                        },
                        MessageLabel(message),
                        TimeLabel(time, Color.FromHex("#A7A7A7"))
                    }
                }
            };
            Grid.SetColumn(bubble, 1);
            grid.Children.Add(bubble);

            return grid;
        }

        /// <summary>
        /// This mirrors IncomingBubble: the star column comes first and the arrow column second.
        /// The -2 right margin and EndAndExpand push the bubble right against the arrow.
        /// </summary>
        private static Grid OutgoingBubble(string message, string time, bool withArrow)
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(10) }
                }
            };

            var arrowHolder = new StackLayout { HorizontalOptions = LayoutOptions.StartAndExpand };
            if (withArrow)
            {
                arrowHolder.Children.Add(ArrowImage("resource://learnmgmt.images.rightArrow.png"));
            }
            Grid.SetColumn(arrowHolder, 1);
            grid.Children.Add(arrowHolder);

            var bubble = new Frame
            {
                BackgroundColor = Color.FromHex("#BEEED5"),
                Margin = new Thickness(0, 0, -2, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(12, 8, 8, 8),
                HasShadow = false,
                CornerRadius = 4,
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        MessageLabel(message),
                        TimeLabel(time, Color.FromHex("#999999"))
                    }
                }
            };
            Grid.SetColumn(bubble, 0);
            grid.Children.Add(bubble);

            return grid;
        }

        private static CachedImage ArrowImage(string resource)
        {
            var image = new CachedImage
            {
                HeightRequest = 10,
                WidthRequest = 10
            };
            // The resource string goes through FFImageLoading's converter because SourceProperty
            // expects an image source object, not a string.
            image.SetValue(CachedImage.SourceProperty,
                new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(resource));
            return image;
        }

        /// <summary>
        /// The 48-unit right padding keeps room for the time label, which TimeLabel's negative
        /// margin pulls up beside the message's last line.
        /// </summary>
        private static Label MessageLabel(string text)
        {
            return new Label
            {
                Text = text,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Padding = new Thickness(0, 0, 48, 0),
                TextColor = Color.Black,
                Margin = new Thickness(0, -4, 0, 0),
                FontFamily = PlatformFont("Inter-Regular")
            };
        }

        /// <summary>
        /// The -16 top margin with EndAndExpand lifts the time label onto the bottom-right corner
        /// of the message text rather than giving it a line of its own.
        /// </summary>
        private static Label TimeLabel(string text, Color color)
        {
            return new Label
            {
                Text = text,
                FontSize = 11,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = color,
                Margin = new Thickness(0, -16, 0, 0),
                FontFamily = PlatformFont("Inter-Regular")
            };
        }
    }
}
