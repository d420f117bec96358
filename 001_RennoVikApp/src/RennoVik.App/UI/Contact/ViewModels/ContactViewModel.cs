/*
 * Backs a contact screen whose five commands each open one configured link (web, WhatsApp,
 * Facebook, Twitter, Instagram) in the system-preferred browser, and it also exposes a formatted
 * phone number for binding. Each command is bound in the constructor to a private handler, and all
 * five handlers share one IsBusy flag, so only one link opens at a time. Each handler records a
 * telemetry beat before opening its link. Any failure is reported to App Center Crashes instead of
 * escaping the async void method.
 */
using RennoVik.App.Domain.Configuration.Interfaces;
using RennoVik.App.Framework.Helpers;
using RennoVik.App.Services.Interfaces;
using RennoVik.App.UI.Base.ViewModels;
using Microsoft.AppCenter.Crashes;
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using RennoVik.App.UI.Base.Views;

namespace RennoVik.App.UI.Contact.ViewModels
{
    public class ContactViewModel : BaseViewModel
    {
        #region Private variables
        private IRoutingService _routingService;
        private ICurrentConfiguration _currentConfiguration;
        /// <summary>
        /// Backing field for PhoneNumber; the setter goes through SetProperty so bound views are
        /// notified.
        /// </summary>
        private string _phoneNumber;
        #endregion
        #region Commands
        public Command WhatsappCommand { get; }
        public Command FacebookCommand { get; }
        public Command TwitterCommand { get; }
        public Command InstagramCommand { get; }
        public Command WebCommand { get; }
        #endregion

        #region Constructors
        public ContactViewModel(IRoutingService routingService,
                                ICurrentConfiguration currentConfiguration) : base(false)
        {
            _routingService = routingService;
            _currentConfiguration = currentConfiguration;
            // Commands take no CanExecute delegate, so they are always enabled and re-entry is
            // blocked only by the IsBusy check inside each handler.
            WebCommand = new Command(OnWebClicked);
            WhatsappCommand = new Command(OnWhatsappClicked);
            FacebookCommand = new Command(OnFacebookClicked);
            InstagramCommand = new Command(OnInstagramClicked);
            TwitterCommand = new Command(OnTwitterClicked);
            ViewNameTelemetryInternal = "CONTACTO";
            // double.Parse drops the leading zero of the digit string, and the custom format puts
            // it back: digits fill placeholders from the right in groups of four, three, then the
            // remaining three under "0###", whose '0' forces the missing leading zero, giving an
            // 11-digit 0xxx xxx xxxx layout.
            PhoneNumber =  string.Format("{0:0### ### ####}", double.Parse("08105550100"));
            this.Titletxt = "Contacto";
        }
       
        #endregion

        #region Properties
        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        #endregion Properties

        #region Handlers

        /// <summary>
        /// All five handlers share this shape and differ only in the telemetry tag and the
        /// configuration URL they open.
        /// </summary>
        private async void OnWebClicked(object sender)
        {
            try
            {
                // The finally block also runs on this early return, so IsBusy is set back to false
                // here too.
                if (IsBusy)
                {
                    return;
                }
                else
                {
                    IsBusy = true;
                    TelemetryHelper.Beat(this, "BTN_CONTACTO_WEB", "");
                    // Awaiting keeps IsBusy set until the browser launch call completes; a missing
                    // or malformed address surfaces as an exception handled below.
                    await Browser.OpenAsync(_currentConfiguration.Web, BrowserLaunchMode.SystemPreferred);
                }
            }
            catch (Exception e)
            {
                // The exception is logged as a handled error, so the app keeps running; the
                // handler is async void, and an uncaught exception here would not reach the
                // command's caller.
                Crashes.TrackError(e);
            }
            finally
            {
                // Runs on success, failure and early return alike, so the flag never stays set
                // after the handler ends.
                IsBusy = false;
            }
        }

        private async void OnFacebookClicked(object sender)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                else
                {
                    IsBusy = true;
                    TelemetryHelper.Beat(this, "BTN_CONTACTO_FACEBOOK", "");
                    await Browser.OpenAsync(_currentConfiguration.Facebook, BrowserLaunchMode.SystemPreferred);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void OnTwitterClicked(object sender)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                else
                {
                    IsBusy = true;
                    TelemetryHelper.Beat(this, "BTN_CONTACTO_TWITTER", "");
                    await Browser.OpenAsync(_currentConfiguration.Twitter, BrowserLaunchMode.SystemPreferred);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void OnInstagramClicked(object sender)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                else
                {
                    IsBusy = true;
                    TelemetryHelper.Beat(this, "BTN_CONTACTO_INSTAGRAM", "");
                    await Browser.OpenAsync(_currentConfiguration.Instagram, BrowserLaunchMode.SystemPreferred);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void OnWhatsappClicked(object sender)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                else
                {
                    IsBusy = true;
                    TelemetryHelper.Beat(this, "BTN_CONTACTO_CELULAR", "");
                    // The WhatsApp link is opened through the browser like the others, while its
                    // telemetry tag names the phone rather than WhatsApp.
                    await Browser.OpenAsync(_currentConfiguration.Whatsapp, BrowserLaunchMode.SystemPreferred);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
    }
}
