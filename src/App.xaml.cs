using learnmgmt.Views;
using Xamarin.Forms;

namespace learnmgmt
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // Wrapping Login in a NavigationPage lets it push later pages.
            MainPage = new NavigationPage(new Login());
        }
    }
}
