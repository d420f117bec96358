using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [QueryProperty(nameof(TabRoute), "tabroute")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnitTabPage : TabbedPage
    {
        // Tab route
        private string _tabroute { get; set; }

        // Query propeties
        public string TabRoute
        {
            get => _tabroute;
            // Shell passes query values URI-escaped, so they are unescaped here before matching
            // against the route names.
            set => _tabroute = System.Uri.UnescapeDataString(value);
        }

        // Page title text
        public string Titletxt { get; private set; }

        #region Constructor

        /// <summary>
        /// Class constructor
        /// </summary>
        public UnitTabPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Class constructor with the route of the tab to select
        /// </summary>
        /// <param name="tabroute">Tab route</param>
        public UnitTabPage(string tabroute)
        {
            InitializeComponent();
            // Assigned directly without unescaping, so callers must pass a plain route name.
            _tabroute = tabroute;
        }

        #endregion Constructor


        #region Events Implementation

        /// <summary>
        /// Selects the tab given by the tab route when the page appears
        /// </summary>
        protected override void OnAppearing()
        {
            // This runs on every appearance, so coming back to the page selects the routed tab
            // again.
            base.OnAppearing();
            // Tab index to select
            var tabIndex = 0;

            // Determine tab
            switch (_tabroute)
            {
                // Indices follow the order of the tabs declared in XAML; an index beyond the tab
                // count throws.
                case "myinvoice":
                    // Situation 1: Select invoice
                    tabIndex = 0;
                    break;
                case "debtbalance":
                    // Situation 2: Select debt balance
                    tabIndex = 1;
                    break;
                case "payments":
                    // Situation 3: Select payments
                    tabIndex = 2;
                    break;
                case "consumptions":
                    // Situation 4: Select consumptions
                    tabIndex = 3;
                    break;
                case "claims":
                    // Situation 5: Select claims
                    tabIndex = 4;
                    break;
                // A null or unknown route falls back to the first tab.
                default:
                    break;
            }
            // Set Current tab
            this.CurrentPage = this.Children[tabIndex];
        }


        #endregion Events Implementation
    }
}
