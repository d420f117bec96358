/*
 * Shows a title bar that displays either branding or the selected unit's description, bell and
 * shopping-cart badges with counts, and a login button. It treats its first "Renderer" property
 * change while visible as appearing: it reads App.ActualUser once, then subscribes to
 * MessagingCenter messages that keep the badges, unit text and login button current. A later
 * "Renderer" change while the main page is a NavigationPage removes those subscriptions and resets
 * the appeared flag, so the next appearance subscribes again. The tap handlers share one busy flag
 * and navigate through the routing service, or replace the main page with a login page.
 */
using System;
using BRILATIA.Framework.Libreria;
using RennoVik.App.Domain.Common;
using RennoVik.App.Services.Interfaces;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup;
using RennoVik.App.UI.Login.Views;

namespace RennoVik.App.UI.Base.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTitleView : ContentView
    {
        /// <summary>
        /// True between OnViewAppeared and OnViewDisappeared, so subscriptions are made once per
        /// appearance and removed only after they exist.
        /// </summary>
        private bool _didAppear;
        /// <summary>
        /// Each Show* property defaults to true; OnViewAppeared and the message handlers overwrite
        /// them, so a page's setting is only a starting point.
        /// </summary>
        public static readonly BindableProperty ShowBrandingProperty =
            BindableProperty.Create(propertyName: "ShowBranding",
                returnType: typeof(bool),
                declaringType: typeof(BaseTitleView),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay);

        public bool ShowBranding
        {
            get => (bool)GetValue(ShowBrandingProperty);
            set => SetValue(ShowBrandingProperty, value);
        }

        public static readonly BindableProperty ShowUnitProperty =
            BindableProperty.Create(propertyName: "ShowUnit",
                returnType: typeof(bool),
                declaringType: typeof(BaseTitleView),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay);

        public bool ShowUnit
        {
            get => (bool)GetValue(ShowUnitProperty);
            set => SetValue(ShowUnitProperty, value);
        }

        public static readonly BindableProperty ShowBellProperty =
            BindableProperty.Create(propertyName: "ShowBell",
                returnType: typeof(bool),
                declaringType: typeof(BaseTitleView),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay);

        public bool ShowBell
        {
            get => (bool)GetValue(ShowBellProperty);
            set => SetValue(ShowBellProperty, value);
        }

        public static readonly BindableProperty ShowCountBellProperty =
            BindableProperty.Create(propertyName: "ShowCountBell",
                returnType: typeof(bool),
                declaringType: typeof(BaseTitleView),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay);

        public bool ShowCountBell
        {
            get => (bool)GetValue(ShowCountBellProperty);
            set => SetValue(ShowCountBellProperty, value);
        }

        public static readonly BindableProperty ShowCountShoppingCartProperty =
            BindableProperty.Create(propertyName: "ShowCountShoppingCart",
                returnType: typeof(bool),
                declaringType: typeof(BaseTitleView),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay);

        public bool ShowCountShoppingCart
        {
            get => (bool)GetValue(ShowCountShoppingCartProperty);
            set => SetValue(ShowCountShoppingCartProperty, value);
        }

        public static readonly BindableProperty ShowShoppingCartProperty =
            BindableProperty.Create(propertyName: "ShowShoppingCart",
                returnType: typeof(bool),
                declaringType: typeof(BaseTitleView),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay);

        public bool ShowShoppingCart
        {
            get => (bool)GetValue(ShowShoppingCartProperty);
            set => SetValue(ShowShoppingCartProperty, value);
        }

        public static readonly BindableProperty ShowTitleProperty =
            BindableProperty.Create(propertyName: "ShowTitle",
                returnType: typeof(bool),
                declaringType: typeof(BaseTitleView),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay);

        public bool ShowTitle
        {
            get => (bool)GetValue(ShowTitleProperty);
            set => SetValue(ShowTitleProperty, value);
        }
        /// <summary>
        /// Shared by all three tap handlers, so while one is running, taps on the others are
        /// ignored too.
        /// </summary>
        private bool isBusy;
        private IRoutingService _routingService;

        public BaseTitleView()
        {
            InitializeComponent();
            // Resolved once per instance, so App.ServiceProvider must be ready before any title
            // view is constructed.
            _routingService = App.ServiceProvider.GetService<IRoutingService>();
            // The view is its own binding context, so bindings in its markup resolve against the
            // Show* properties declared here.
            BindingContext = this;
        }

        protected virtual void OnViewAppeared()
        {
            if (App.ActualUser != null)
            {
                // The count text is always set, and the badge is shown only when the count is
                // positive: 0 gives text "0" with the badge hidden, 3 gives "3" with it shown.
                NotificationCountShoppingCart.Text = App.ActualUser.NotificationItems.ToString();
                ShowCountShoppingCart = App.ActualUser.NotificationItems > 0;

                NotificationCountBell.Text = App.ActualUser.NotificationBell.ToString();
                ShowCountBell = App.ActualUser.NotificationBell > 0;

                btn_login.IsVisible = false;
            }
            else
            {
                // Without a user the counts are left as they were; only the login button is shown
                // and the bell is hidden.
                btn_login.IsVisible = true;
                ShowBell = false;

            }
            // With the defaults both flags are true, so ShowUnit being true lets a selected unit
            // replace the branding. A page that set ShowBranding true and ShowUnit false keeps the
            // branding even when a unit is selected.
            if (App.ActualUser != null && App.ActualUser.SelectedUnit != null
                && (ShowBranding == false || ShowUnit == true))
            {
                ShowBranding = false;
                ShowUnit = true;
                bas_DescriptionUnit.Text = App.ActualUser.SelectedUnit.DescripcionFormateada;
            }
            else
            {
                ShowBranding = true;
                ShowUnit = false;
                // Only this branch hides the cart; the UpdateSelectedUnit handler below never
                // shows it again.
                ShowShoppingCart = false;
            }
            // Every subscription uses this view as the subscriber, and OnViewDisappeared removes
            // each one by the same message name and type arguments.
            MessagingCenter.Subscribe<GenericMessage>(this, "UpdateSelectedUnit", obj =>
            {
                if (App.ActualUser != null && App.ActualUser.SelectedUnit != null)
                {
                    ShowBranding = false;
                    ShowUnit = true;
                    bas_DescriptionUnit.Text = App.ActualUser.SelectedUnit.DescripcionFormateada;

                }
                else
                {
                    ShowBranding = true;
                    ShowUnit = false;
                }
            });
            MessagingCenter.Subscribe<GenericMessage, int>(this, "UpdateNotificationCountShoppingCart", (sender, args) =>
            {
               ShowCountShoppingCart = args > 0;
                NotificationCountShoppingCart.Text = args.ToString();
            });
            MessagingCenter.Subscribe<GenericMessage, int>(this, "UpdateNotificationCountBell", (sender, args) =>
            {
                // The bell update is posted to the main thread. A disposed control is ignored
                // silently, and any other exception is reported to App Center Crashes instead of
                // being thrown.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        ShowCountBell = args > 0;
                        NotificationCountBell.Text = args.ToString();
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                    catch (Exception e)
                    {
                        Crashes.TrackError(e);
                    }
                });
            });
            // ShowMenuUser hides the login button and HideMenuUser shows it, the same way
            // OnViewAppeared does depending on whether a user is present.
            MessagingCenter.Subscribe<GenericMessage>(this, "ShowMenuUser", obj =>
            {
                btn_login.IsVisible = false;
            });
            MessagingCenter.Subscribe<GenericMessage>(this, "HideMenuUser", obj =>
            {
                btn_login.IsVisible = true;
            });
        }

        /// <summary>
        /// The names and type arguments must match those in OnViewAppeared exactly, or the handler
        /// is not removed and goes on updating this view.
        /// </summary>
        protected  virtual void OnViewDisappeared()
        {
            MessagingCenter.Unsubscribe<GenericMessage>(this, "UpdateSelectedUnit");
            MessagingCenter.Unsubscribe<GenericMessage, int>(this, "UpdateNotificationCountShoppingCart");
            MessagingCenter.Unsubscribe<GenericMessage, int>(this, "UpdateNotificationCountBell");
            MessagingCenter.Unsubscribe<GenericMessage>(this, "ShowMenuUser");
            MessagingCenter.Unsubscribe<GenericMessage>(this, "HideMenuUser");
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            //Check the propertyName is "Renderer" and IsVisible is true - this means
            //the view has been added to the visual tree, i.e it has appeared
            base.OnPropertyChanged(propertyName);
            // Disappearing is only detected when the root page is a NavigationPage. Under any
            // other root, later "Renderer" changes do nothing and the subscriptions stay in place.
            var isOnNavigationStack = App.Current.MainPage is NavigationPage;

            // The first "Renderer" change while visible counts as appearing. When a later
            // "Renderer" change detaches the view, the flag is reset so it can appear again.
            if (propertyName == "Renderer" && IsVisible && !_didAppear)
            {
                _didAppear = true;
                OnViewAppeared();
            }
            else if (propertyName == "Renderer" && _didAppear && isOnNavigationStack)
            {
                OnViewDisappeared();
                _didAppear = false;
            }
        }

        private async void ShoppingCartTapped(object sender, EventArgs e)
        {
            // Ignores a second tap while the previous navigation is still awaited.
            if (isBusy)
                return;
            isBusy = true;

            await _routingService.NavigateTo("shoppingcart");

            isBusy = false;
        }

        private async void BellTapped(object sender, EventArgs e)
        {
            if (isBusy)
                return;
            isBusy = true;
            await _routingService.NavigateTo("notifications");

            isBusy = false;
        }

        private async void LogIn(object sender, EventArgs e)
        {
            if (isBusy)
                return;

            isBusy = true;
            // Replaces the whole main page rather than pushing onto it. Because the new root is a
            // NavigationPage, later "Renderer" changes on this view can trigger OnViewDisappeared.
            Application.Current.MainPage = new NavigationPage(new LoginPage());
            isBusy = false;
        }
    }
}
