/*
 * Shows the branch offices map. When the view appears, OnAppearing sets IsBusy and loads the
 * configured map URL into the web view that is held in WVBranchOffices.
 */
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.UI.Base.ViewModels;

namespace RennoVik.App.UI.UsefulData.ViewModels
{
    public class BranchOfficeViewModel : BaseViewModel
    {
        private ICurrentConfiguration _currentConfiguration;
        public BranchOfficeViewModel(ICurrentConfiguration currentConfiguration) : base(false)
        {
            _currentConfiguration = currentConfiguration;
            Titletxt = "Sucursales";
        }
        /// <summary>
        /// The page must assign this before OnAppearing runs, because loading the map dereferences
        /// it.
        /// </summary>
        public Xamarin.Forms.WebView WVBranchOffices { get; set; }

        private void LoadBranchOfficesMap()
        {
            WVBranchOffices.Source = _currentConfiguration.BranchOfficesMapUrl;
        }

        public void OnAppearing()
        {
            IsBusy = true;
            LoadBranchOfficesMap();
        }

    }
}
