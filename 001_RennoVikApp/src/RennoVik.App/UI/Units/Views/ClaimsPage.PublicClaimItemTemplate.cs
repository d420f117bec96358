/*
 * Builds the row template that the claims page uses for its list of public claims. Each row is a
 * three-column grid showing a claim's number, its description and a green "DETALLE" button, with a
 * thin gray line underneath. Tapping the button runs the page's ClaimsViewModel
 * PublicClaimDetailCommand and passes it the row's claim.
 */
using Microsoft.Extensions.Hosting;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RennoVik.App.UI.Units.Views
{
    public partial class ClaimsPage : ContentPage
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs once per generated item, so each row gets its own fresh set
            // of views bound to that item's context.
            return new DataTemplate(() =>
            {
                // The star weights 0.3/0.4/0.3 sum to 1, so a 300-unit-wide row splits into
                // columns of 90, 120 and 90 units.
                var content = new Grid()
                {
                    Margin = new Thickness(0, 5, 0, 5),

                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                    }
                };

                var layoutNumber = new StackLayout()
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(layoutNumber, 0);

                var labelNumber = new Label()
                {
                    Margin = new Thickness(0, 0, 0, -3),
                    FontSize = 14
                };
                // Binding by nameof means the path follows a rename of ClaimModel.Number; the
                // row's BindingContext must be a ClaimModel or this label stays empty.
                labelNumber.SetBinding(Label.TextProperty, nameof(Domain.Claims.ClaimModel.Number));

                layoutNumber.Children.Add(labelNumber);

                content.Children.Add(layoutNumber);

                var layoutClaim = new StackLayout()
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(layoutClaim, 1);

                var labelClaim = new Label()
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                labelClaim.SetBinding(Label.TextProperty, nameof(Domain.Claims.ClaimModel.Description));

                layoutClaim.Children.Add(labelClaim);

                content.Children.Add(layoutClaim);

                // Only this rounded button view receives the tap recognizer below, so tapping the
                // number or description text does nothing.
                var viewDetail = new Xamarin.Forms.PancakeView.PancakeView()
                {
                    Padding = new Thickness(15, 5),
                    BackgroundColor = Color.FromRgb(0, 131, 81),
                    CornerRadius = 15,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = true,
                    VerticalOptions = LayoutOptions.CenterAndExpand,

                    Content = new Label()
                    {
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 12,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        MaxLines = 1,
                        Text = "DETALLE",
                        TextColor = Color.White,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        VerticalTextAlignment = TextAlignment.Center,
                    }
                };
                Grid.SetColumn(viewDetail, 2);

                var tapGestureRecognizer = new TapGestureRecognizer();
                // The row's BindingContext is the claim item, so a plain path would look for the
                // command on the claim; FindAncestorBindingContext walks up the visual tree to the
                // first ancestor whose BindingContext is a ClaimsViewModel.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding() { Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ViewModels.ClaimsViewModel)), Path = "PublicClaimDetailCommand" });
                // Path "." binds the row's own BindingContext, the whole claim, as the command
                // parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding() { Path = "." });

                viewDetail.GestureRecognizers.Add(tapGestureRecognizer);

                content.Children.Add(viewDetail);

                // Wrapping the grid and a 1-unit BoxView in a StackLayout places the separator
                // directly below each row.
                var contentLayout = new StackLayout()
                {
                    Children =
                    {
                        content,
                        new BoxView()
                        {
                            BackgroundColor = Color.FromRgb(191, 191, 191),
                            HeightRequest = 1
                        }
                    }
                };

                return contentLayout;
            });
        }
    }
}
