using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace learnmgmt.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaiseIssue : ContentPage
    {
    }
}
