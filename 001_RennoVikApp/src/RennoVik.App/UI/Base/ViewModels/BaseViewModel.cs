/*
 * Shared base for the app's view models, implementing property change notification through
 * SetProperty. It tracks network state from the Xamarin.Essentials connectivity event and exposes
 * device sizes and a formatted phone number for binding. Construction resolves the routing,
 * configuration and analytics services and may log a page-view event named after the concrete
 * type. It also subscribes to a deregistration message that clears the analytics user.
 * PhoneCommand opens the configured Whatsapp address in the browser, guarded by IsBusy.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Framework.Abstractions;
using RennoVik.App.Services.Interfaces;
using BRILATIA.Framework.Libreria.Comun;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Base.ViewModels
{
    public class BaseViewModel: INotifyPropertyChanged
    {
        public Command PhoneCommand { get; }
        /// <summary>
        /// Init reads this to decide whether the page-view event is logged; the parameterless
        /// constructor leaves it true.
        /// </summary>
        public bool IsLoggeable = true;
        public BaseViewModel() 
        {
            Init();
            PhoneCommand = new Command(OnPhoneClicked);
        }
        public BaseViewModel(bool isLoggeable) 
        {
            // Assigned before Init runs, because Init reads it to decide on the telemetry beat.
            IsLoggeable = isLoggeable;
            PhoneCommand = new Command(OnPhoneClicked);

            Init();
        }
        private void Init()
        {
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            _routingService = App.ServiceProvider.GetService<IRoutingService>();
            _currentConfiguration = App.ServiceProvider.GetService<ICurrentConfiguration>(); ;
            _firebaseService = DependencyService.Get<IFirebaseAnalyticsService>();

            var access = Connectivity.NetworkAccess;
            IsConnected = access == NetworkAccess.Internet;
            DeviceDisplayHeight = App.DeviceDisplayHeight;
            DeviceDisplayWidth = App.DeviceDisplayWidth;
            // Widths up to 1080 are scaled to 80 percent, so 720 gives 576. Wider screens are
            // capped at 1080.
            HeaderImageWidthByDevice = DeviceDisplayWidth <= 1080 ? DeviceDisplayWidth * 0.8 : 1080;
            PhoneNumber = string.Format("{0:### ### ####}", Double.Parse("08105550123"));
            if (IsLoggeable)
            {
                // This runs inside the base constructor, so a ViewNameTelemetryInternal value set
                // in a derived constructor body comes too late, and the type-name form is logged
                // instead.
                TelemetryBeat();
            }
            // Subscribed per instance, with this view model as the subscriber; the message clears
            // the analytics user id.
            MessagingCenter.Subscribe<GenericMessage>(this, "GADeregister", obj => 
            {
                _firebaseService?.SetUserId(null);
            });
        }

        private void TelemetryBeat()
        {
            _firebaseService?.LogEvent(ViewNameTelemetry);
        }

        private double _headerImageWidthByDevice;

        public double HeaderImageWidthByDevice
        {
            get { return _headerImageWidthByDevice; }
            set { SetProperty(ref _headerImageWidthByDevice, value); }
        }

        private const string PAGE_PREFIX = "page_";
        private IRoutingService _routingService;
        public ICurrentConfiguration _currentConfiguration;
        public IFirebaseAnalyticsService _firebaseService;
        public string ViewNameTelemetryInternal { get; set; }
        public string ViewNameTelemetry
        {
            get
            {
                // Falls back to the runtime type name with "ViewModel" removed, so
                // OptionSelectionViewModel yields page_OptionSelection.
                return PAGE_PREFIX + (String.IsNullOrEmpty(ViewNameTelemetryInternal) ? this.GetType().Name.Replace("ViewModel", String.Empty) : ViewNameTelemetryInternal);
            }
        }
        public CancellationTokenSource CancellationTokenSource { get; set; }

        #region Binded Fields
        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        bool isNotConnected;
        public bool IsNotConnected
        {
            get { return isNotConnected; }
            set { SetProperty(ref isNotConnected, value); }
        }

        bool isConnected;
        public bool IsConnected
        {
            get { return isConnected; }
            set 
            { 
                // Updated before the equality check in SetProperty, so the inverse flag is
                // rewritten even when IsConnected does not change.
                IsNotConnected = !value;
                SetProperty(ref isConnected, value); 
            }
        }

        string titletxt;
        public string Titletxt
        {
            get { return titletxt; }
            set { SetProperty(ref titletxt, value); }
        }

        bool showPhone;
        public bool ShowPhone
        {
            get { return showPhone; }
            set { SetProperty(ref showPhone, value); }
        }

        double deviceDisplayHeight;
        public double DeviceDisplayHeight
        {
            get { return deviceDisplayHeight; }
            set { SetProperty(ref deviceDisplayHeight, value); }
        }

        double deviceDisplayWidth;
        public double DeviceDisplayWidth
        {
            get { return deviceDisplayWidth; }
            set { SetProperty(ref deviceDisplayWidth, value); }
        }

        string _phoneNumber;
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value); }
        }
        #endregion



        public event PropertyChangedEventHandler PropertyChanged;

        void DerefisterGA(GenericMessage obj)
        {
            
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null reference.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            // Equal values return false without raising PropertyChanged. Otherwise onChanged runs
            // before the notification is raised.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Only Internet access counts as connected; local, constrained or absent access sets
            // IsConnected to false.
            IsConnected = e.NetworkAccess == NetworkAccess.Internet;
        }

        async void OnPhoneClicked(object obj)
        {
            try
            {
                // Ignores taps while another busy operation runs, so repeated taps do not open
                // several browser windows.
                if (IsBusy)
                    return;

                IsBusy = true;

                await Browser.OpenAsync(_currentConfiguration.Whatsapp, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                // Failures to open the address are reported to App Center instead of propagating
                // out of the async void handler.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
