/*
 * Builds the row template for a claims list. Each row is a three-column grid holding a bound
 * number, a bound description and a green "REITERAR" button, followed by a one-unit grey separator
 * line. The row's own item supplies Number and Description. Tapping the button runs RetryCommand
 * on the enclosing ClaimsViewModel and passes the tapped item as the parameter.
 */
namespace RennoVik.App.UI.Units.Views
{
    using RennoVik.App.UI.Units.ViewModels;
    using FFImageLoading.Forms;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.PancakeView;
    using global::Xamarin.Forms.PlatformConfiguration;
    using global::Xamarin.Forms.PlatformConfiguration.iOSSpecific;
    using global::Xamarin.Forms.Xaml;

    public partial class ClaimsPage : ContentPage
    {

        /// <summary>
        /// Each call returns a new DataTemplate, and its lambda runs once for every row the list
        /// creates, so no row shares controls with another.
        /// </summary>
        private static DataTemplate CreateClaimItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The negative bottom margin lets the label extend three units below its stack
                // layout.
                var numberLabel = new Label
                {
                    Margin = new Thickness(0, 0, 0, -3),
                    FontSize = 14
                };
                // The path is resolved at runtime against the row item, so a missing property
                // leaves the label empty instead of failing to compile.
                numberLabel.SetBinding(Label.TextProperty, "Number");

                var numberLayout = new StackLayout
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(numberLayout, 0);
                numberLayout.Children.Add(numberLabel);

                var descriptionLabel = new Label
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");

                var descriptionLayout = new StackLayout
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(descriptionLayout, 1);
                descriptionLayout.Children.Add(descriptionLabel);

                var retryTap = new TapGestureRecognizer();
                // A row's binding context is its item, not the page view model, so the command is
                // found by walking up to the first ancestor whose BindingContext is a
                // ClaimsViewModel.
                retryTap.SetBinding(
                    TapGestureRecognizer.CommandProperty,
                    new Binding(
                        "RetryCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ClaimsViewModel))));
                // The "." path passes the whole row item as the parameter, so the command knows
                // which claim to retry.
                retryTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                // The rounded green box acts as the button, with taps handled by the gesture
                // recognizer attached below.
                var retryButton = new PancakeView
                {
                    Padding = new Thickness(15, 5),
                    BackgroundColor = Color.FromHex("#008351"),
                    CornerRadius = new CornerRadius(15),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = true,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = new Label
                    {
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 12,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        MaxLines = 1,
                        Text = "REITERAR",
                        TextColor = Color.White,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        VerticalTextAlignment = TextAlignment.Center
                    }
                };
                Grid.SetColumn(retryButton, 2);
                retryButton.GestureRecognizers.Add(retryTap);

                // Star widths are proportional, so on 300 units of width the columns get 90, 120
                // and 90.
                var grid = new Grid
                {
                    Margin = new Thickness(0, 5, 0, 5),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) }
                    }
                };
                // All three children sit in row 0, in the columns set earlier with Grid.SetColumn.
                grid.Children.Add(numberLayout);
                grid.Children.Add(descriptionLayout);
                grid.Children.Add(retryButton);

                var separator = new BoxView
                {
                    BackgroundColor = Color.FromHex("#BFBFBF"),
                    HeightRequest = 1
                };

                // The grid goes in before the separator, so the line is drawn beneath each row's
                // content.
                var root = new StackLayout();
                root.Children.Add(grid);
                root.Children.Add(separator);
                return root;
            });
        }
    }
}
