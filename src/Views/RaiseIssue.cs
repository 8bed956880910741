using learnmgmt.Services;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaiseIssue : ContentPage {
        public RaiseIssue() {
            // Builds the page in code (RaiseIssue.Layout.cs); outerstack stays null until this runs.
            InitializeComponent();
        }
    }
}
