/*
 * Builds the claims page's view tree in code. It has a title, two tab frames, and two sections,
 * one for claims by unit and one for claims on public roads. Which section shows follows the bound
 * ShowPublic value: the unit section uses it inverted through inverterConverter, and the public
 * section uses it directly. Taps, item sources, list heights, grid row heights and visibility all
 * come from bindings on the page's BindingContext, which this code never sets. Small static
 * factories build the repeated pieces, and each piece picks up its bindings from whichever
 * container it is added to.
 */
using RennoVik.App.Framework.Converters;
using RennoVik.App.UI.Base.Views;
using RennoVik.App.UI.Units.ViewModels;
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    public partial class ClaimsPage : ContentPage
    {
        /// <summary>
        /// Stays null until InitializeComponent assigns it. It then sits in column 1 of the unit
        /// picker grid, beside the selected-unit label.
        /// </summary>
        private CachedImage PickerUnitsArrow;

        /// <summary>
        /// Builds a fresh template and its content on every call, so each item the list realizes
        /// gets its own view instance.
        /// </summary>
        private object LoadClaimItemTemplate() => CreateClaimItemTemplate().CreateContent();

        private object LoadPublicClaimItemTemplate() => LoadDataTemplate().CreateContent();

        /// <summary>
        /// Replaces the page's Resources with a dictionary holding only inverterConverter. The
        /// public tab's IsEnabled is bound to inverted ShowPublic, so it stops taking taps while
        /// the public section is showing. The unit tab has no such binding.
        /// </summary>
        private void InitializeComponent()
        {
            var inverterConverter = new InverterConverter();
            Resources = new ResourceDictionary { { "inverterConverter", inverterConverter } };

            BackgroundColor = (Color)Application.Current.Resources["BgPage"];
            ControlTemplate = (ControlTemplate)Application.Current.Resources["BasePageTemplate"];
            Shell.SetTabBarIsVisible(this, false);
            Visual = VisualMarker.Material;

            var titleView = new BaseTitleView();
            titleView.SetValue(BaseTitleView.ShowBellProperty, true);
            titleView.SetValue(BaseTitleView.ShowShoppingCartProperty, true);
            Shell.SetTitleView(this, titleView);

            var secondary = (Color)Application.Current.Resources["Secondary"];
            var unitBackground = Color.FromHex("#B9E0F6");

            var root = new StackLayout
            {
                BackgroundColor = Color.FromHex("#E7F3FA"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var container = new StackLayout
            {
                Margin = new Thickness(20, 0, 20, 0),
                Padding = new Thickness(10, 20, 10, 0),
                BackgroundColor = Color.FromHex("#EDEDED"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            container.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
                Text = "Reclamos en curso",
                TextColor = Color.Black
            });

            var titleSeparator = CreateSeparator();
            titleSeparator.Margin = new Thickness(0, 5, 0, 5);
            container.Children.Add(titleSeparator);

            // Tabs
            var tabs = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(tabs, 1);

            var unitTab = new Frame
            {
                Margin = 5,
                Padding = 10,
                BackgroundColor = secondary,
                CornerRadius = 15,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 150,
                Content = CreateTabContent("Por unidad")
            };
            unitTab.GestureRecognizers.Add(CreateTap("TabSelectionCommand"));
            unitTab.Triggers.Add(CreateShowPublicTrigger("False", secondary));
            unitTab.Triggers.Add(CreateShowPublicTrigger("True", Color.LightGray));
            tabs.Children.Add(unitTab);

            var publicTab = new Frame
            {
                Margin = 5,
                Padding = 10,
                BackgroundColor = Color.LightGray,
                CornerRadius = 15,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 150,
                Content = CreateTabContent("En vía pública")
            };
            publicTab.SetBinding(VisualElement.IsEnabledProperty, new Binding("ShowPublic", BindingMode.TwoWay, inverterConverter));
            publicTab.GestureRecognizers.Add(CreateTap("TabSelectionCommand"));
            publicTab.Triggers.Add(CreateShowPublicTrigger("True", secondary));
            publicTab.Triggers.Add(CreateShowPublicTrigger("False", Color.LightGray));
            tabs.Children.Add(publicTab);

            container.Children.Add(tabs);

            // Claims by unit
            var unitSection = new StackLayout
            {
                Padding = new Thickness(10, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            unitSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowPublic", BindingMode.TwoWay, inverterConverter));

            var unitContent = new StackLayout();

            var unitPicker = new Grid
            {
                Padding = 10,
                BackgroundColor = unitBackground,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.1, GridUnitType.Star) }
                }
            };
            unitPicker.GestureRecognizers.Add(CreateTap("UnitSelectionCommand"));

            var selectedUnitLabel = new Label
            {
                BackgroundColor = unitBackground,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#00354E")
            };
            selectedUnitLabel.SetBinding(Label.TextProperty, "SelectedUnitLabel");
            unitPicker.Children.Add(selectedUnitLabel);

            PickerUnitsArrow = new CachedImage
            {
                StyleId = "PickerUnitsArrow",
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = "icon_rowcustomentry.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            Grid.SetColumn(PickerUnitsArrow, 1);
            unitPicker.Children.Add(PickerUnitsArrow);

            unitContent.Children.Add(unitPicker);

            var unitSeparator = CreateSeparator();
            unitSeparator.Margin = new Thickness(0, 5, 0, 5);
            unitContent.Children.Add(unitSeparator);

            var unitListGrid = new Grid();
            var unitListRow = new RowDefinition();
            unitListRow.SetBinding(RowDefinition.HeightProperty, new Binding("UnitContentRowHeight", BindingMode.TwoWay));
            unitListGrid.RowDefinitions.Add(unitListRow);
            unitListGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var unitList = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(unitList, 0);
            unitList.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowList", BindingMode.TwoWay));

            var unitHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.32, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.68, GridUnitType.Star) }
                }
            };
            unitHeader.Children.Add(CreateNumberHeader());
            unitHeader.Children.Add(CreateReasonHeader());
            unitList.Children.Add(unitHeader);
            unitList.Children.Add(CreateSeparator());
            unitList.Children.Add(CreateClaimsList("ItemsHeight", "Items", LoadClaimItemTemplate));

            unitListGrid.Children.Add(unitList);
            unitContent.Children.Add(unitListGrid);

            var unitActions = new StackLayout
            {
                Margin = 10,
                Orientation = StackOrientation.Vertical,
                Spacing = 15
            };
            var generateClaimButton = CreateActionButton("GENERAR RECLAMO", "GenerateClaimCommand");
            generateClaimButton.VerticalOptions = LayoutOptions.Center;
            unitActions.Children.Add(generateClaimButton);
            unitContent.Children.Add(unitActions);

            unitSection.Children.Add(unitContent);
            container.Children.Add(unitSection);

            // Claims on public roads
            var publicSection = new StackLayout
            {
                Padding = new Thickness(10, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            publicSection.SetBinding(VisualElement.IsVisibleProperty, "ShowPublic");

            var publicContent = new StackLayout();

            var publicListGrid = new Grid();
            var publicListRow = new RowDefinition();
            publicListRow.SetBinding(RowDefinition.HeightProperty, new Binding("PublicContentRowHeight", BindingMode.TwoWay));
            publicListGrid.RowDefinitions.Add(publicListRow);
            publicListGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var publicList = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(publicList, 0);
            publicList.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowPublicList", BindingMode.TwoWay));

            var publicHeader = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) }
                }
            };
            publicHeader.Children.Add(CreateNumberHeader());
            publicHeader.Children.Add(CreateReasonHeader());
            publicList.Children.Add(publicHeader);
            publicList.Children.Add(CreateSeparator());
            publicList.Children.Add(CreateClaimsList("PublicItemsHeight", "PublicItems", LoadPublicClaimItemTemplate));

            publicListGrid.Children.Add(publicList);
            publicContent.Children.Add(publicListGrid);

            var publicActions = new StackLayout
            {
                Margin = 10,
                Orientation = StackOrientation.Vertical,
                Spacing = 15,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            publicActions.Children.Add(CreateActionButton("RECLAMO EN VIA PÚBLICA", "GeneratePublicClaimCommand"));
            publicContent.Children.Add(publicActions);

            publicSection.Children.Add(publicContent);
            container.Children.Add(publicSection);

            root.Children.Add(container);
            Content = root;
        }

        private static StackLayout CreateTabContent(string text)
        {
            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            layout.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = text,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            });
            return layout;
        }

        private static TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The path resolves against the BindingContext the recognizer inherits from its host
            // element, so the command is looked up on the page's bound object.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static DataTrigger CreateShowPublicTrigger(string value, Color color)
        {
            // Applies its setter only while ShowPublic matches the given value. Each tab adds one
            // trigger for "True" and one for "False", so its background is set explicitly in both
            // states.
            var trigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("ShowPublic"),
                Value = value
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = color });
            return trigger;
        }

        private static BoxView CreateSeparator()
        {
            return new BoxView
            {
                BackgroundColor = Color.FromHex("#BFBFBF"),
                HeightRequest = 1
            };
        }

        private static Label CreateNumberHeader()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                Text = "Nº RECLAMO",
                TextColor = Color.FromHex("#008351"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(label, 0);
            return label;
        }

        private static Label CreateReasonHeader()
        {
            var label = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                Text = "MOTIVO",
                TextColor = Color.FromHex("#008351"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(label, 1);
            return label;
        }

        private static CollectionView CreateClaimsList(string heightPath, string itemsPath, Func<object> loadTemplate)
        {
            // The EmptyView label takes the list's place whenever the bound items source has no
            // items.
            var list = new CollectionView
            {
                ItemsLayout = LinearItemsLayout.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(loadTemplate),
                EmptyView = new Label
                {
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = "No se encontraron reclamos",
                    VerticalTextAlignment = TextAlignment.Center
                }
            };
            // The height comes from a bound property rather than the list measuring itself, so the
            // caller must supply a path that yields a usable height.
            list.SetBinding(VisualElement.HeightRequestProperty, heightPath);
            list.SetBinding(ItemsView.ItemsSourceProperty, itemsPath);
            return list;
        }

        private static Xamarin.Forms.PancakeView.PancakeView CreateActionButton(string text, string commandPath)
        {
            var button = new Xamarin.Forms.PancakeView.PancakeView
            {
                Margin = new Thickness(40, 0),
                Padding = new Thickness(15, 5),
                BackgroundColor = Color.FromHex("#008351"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = true,
                Content = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Fill,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = text,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Fill,
                    VerticalTextAlignment = TextAlignment.Center
                }
            };
            button.SetValue(Xamarin.Forms.PancakeView.PancakeView.CornerRadiusProperty, new CornerRadius(15));
            // The whole rounded panel, label included, is the tap target; the tap runs the command
            // found at commandPath.
            button.GestureRecognizers.Add(CreateTap(commandPath));
            return button;
        }
    }
}
