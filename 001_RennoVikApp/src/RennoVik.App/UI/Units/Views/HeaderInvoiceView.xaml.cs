/*
 * Resolves its view model from the service provider, binds to it, and derives appear and disappear
 * events from property changes. On becoming visible it subscribes to the "ReloadHeaderInvoice"
 * message, shows a guest image when no user is set, and calls the view model's OnAppearing. On
 * hiding it unsubscribes, cancels the view model's token source and clears its busy flag. The
 * _didAppear flag keeps these two steps paired.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Units.ViewModels;
using FFImageLoading.Forms;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderInvoiceView : ContentView
    {
        /// <summary>
        /// OneWayToSource lets a parent binding read the view model this view creates instead of
        /// pushing one in.
        /// </summary>
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create(
                propertyName: "ViewModel",
                returnType: typeof(HeaderInvoiceViewModel),
                declaringType: typeof(HeaderInvoiceView),
                defaultBindingMode: BindingMode.OneWayToSource);

        public HeaderInvoiceViewModel ViewModel
        {
            get => (HeaderInvoiceViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public HeaderInvoiceView()
        {
            InitializeComponent();
            // Init ViewModel.
            ViewModel = App.ServiceProvider.GetService<HeaderInvoiceViewModel>();
            // Pass BindingContext to XAML View.
            BindingContext = ViewModel;
        }

        protected virtual void OnViewAppeared()
        {
            MessagingCenter.Subscribe<GenericMessage>(this, "ReloadHeaderInvoice", obj =>
                    {
                        // Each reload gets a new source, so a source cancelled by an earlier
                        // disappearance does not stop the new fetch.
                        ViewModel.CancellationTokenSource = new CancellationTokenSource();
                        ViewModel.GetInvoiceData().ConfigureAwait(false);

                    });

            //hidden if guest
            if (App.ActualUser == null)
            {
                hi_image.Source = "imag_guestuserwater.jpg";
                hi_image_text.IsVisible = false;
            }
            ViewModel.OnAppearing();

        }
        protected virtual void OnViewDisappeared()
        {
            MessagingCenter.Unsubscribe<GenericMessage>(this, "ReloadHeaderInvoice");
            ViewModel.CancellationTokenSource.Cancel();
            ViewModel.IsBusy = false;
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "ViewModel"
                && ViewModel != null)
            {
                BindingContext = ViewModel;
            }

            // A renderer being assigned marks the first display, and IsVisible covers later
            // toggles.
            if (propertyName == "Renderer" || propertyName == "IsVisible")
            {
                if (this.IsVisible)
                {
                    if (!_didAppear)
                    {
                        _didAppear = true;
                        OnViewAppeared();

                    }
                }
            }
            // Checked on every property change. Resetting the flag lets the next show subscribe
            // again.
            if (_didAppear && !this.IsVisible)
            {
                OnViewDisappeared();
                _didAppear = false;
            }

        }

        /// <summary>
        /// True between an appear and its matching disappear, which keeps either step from running
        /// twice.
        /// </summary>
        private bool _didAppear;
    }
}
