/*
 * Shows a compiled-XAML page that the back button cannot dismiss.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoConnection : ContentPage
    {

        public NoConnection()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // True marks the back press as handled, so the page stays shown.
            return true;
        }
    }
}
