/*
 * Hosts the owner-association screen as a thin shell over AssociateUnitViewModel, which supplies
 * all data and logic. The page pulls the view model from the app's service provider and makes it
 * the binding context. Page lifecycle events and the unit-entry and owner-selection events are
 * passed on to the view model. A code-built row template shows owner items as a checkbox image
 * next to a description.
 */
using RennoVik.App.UI.Units.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RennoVik.App.Domain.Common;
using FFImageLoading.Forms;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssociateUnitPage : ContentPage
    {
        AssociateUnitViewModel _viewModel;
        public AssociateUnitPage()
        {
            InitializeComponent();
            // The view model comes from the service provider rather than being constructed here,
            // and the same instance receives every forwarded event.
            _viewModel = App.ServiceProvider.GetService<AssociateUnitViewModel>();
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Leaving the page cancels work tied to the view model's token source and clears
            // IsBusy directly.
            _viewModel.CancellationTokenSource.Cancel();
            _viewModel.IsBusy = false;
        }

        private void UnitEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke re-runs step validation, so validity follows the text as typed.
            _viewModel.CheckValidSteps();
        }

        private void Owner_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // FirstOrDefault yields null when the selection is empty or the item is not a
            // CheckeableItem, and that null is passed on unchanged.
            var current = e.CurrentSelection.FirstOrDefault() as CheckeableItem;
            var previous = e.PreviousSelection.FirstOrDefault() as CheckeableItem;

            _viewModel.UpdateOwnerSelection(current, previous);
        }

        private static DataTemplate CreateOwnerItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };

                // Xamarin.Forms applies the "Selected" state within the "CommonStates" group to a
                // selected row, so the grey background depends on these exact names.
                var selectedState = new VisualState { Name = "Selected" };
                selectedState.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = Color.FromHex("#EDEDED")
                });
                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(selectedState);
                VisualStateManager.GetVisualStateGroups(layout).Add(commonStates);

                var checkbox = new CachedImage
                {
                    HeightRequest = 35,
                    WidthRequest = 35,
                    VerticalOptions = LayoutOptions.Center
                };
                // OneWay lets the checkbox image follow the item's CheckboxImage value without
                // writing back.
                checkbox.SetBinding(CachedImage.SourceProperty, "CheckboxImage", BindingMode.OneWay);
                layout.Children.Add(checkbox);

                var description = new Label
                {
                    FontSize = 14,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center
                };
                description.SetBinding(Label.TextProperty, "Description");
                layout.Children.Add(description);

                return layout;
            });
        }
    }
}
