/*
 * A tabbed page that opens on the tab named by the tabroute query parameter and keeps its own
 * title in step with the selected child page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.UsefulData.Views
{
    [QueryProperty(nameof(TabRoute), "tabroute")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsefulDataTabPage : TabbedPage
    {
        private string _tabroute { get; set; }
        public string TabRoute
        {
            get => _tabroute;
            // Query values arrive URL-encoded, so they are unescaped here before OnAppearing
            // compares them.
            set => _tabroute = Uri.UnescapeDataString(value);
        }

        public string Titletxt { get; private set; }

        public UsefulDataTabPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A route not listed below, or no route at all, keeps index 0, the first child. The
            // contact and paymentoptions routes need at least two and three children.
            int index = 0;
            switch (_tabroute)
            {
                case "branchoffices":
                    index = 0;
                    break;
                case "contact":
                    index = 1;
                    break;
                case "paymentoptions":
                    index = 2;
                    break;
                default:
                    break;
            }
            CurrentPage = Children[index];
        }

        protected override void OnCurrentPageChanged()
        {
            Title = CurrentPage.Title;
            base.OnCurrentPageChanged();
        }
    }
}
