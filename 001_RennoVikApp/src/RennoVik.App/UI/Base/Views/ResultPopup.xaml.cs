/*
 * Shows a result message in a popup, as a plain label or, when the contact-center flag is set, as
 * a formatted label without the phone number; confirm raises OnCloseEvent and then pops the popup,
 * while the phone tap opens the dialer and reports failures to App Center.
 */
using System;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Base.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultPopup : PopupPage
    {
        public event EventHandler<object> OnCloseEvent;


        public ResultPopup( string message, bool includeContactCenter = false )
        {
            InitializeComponent();

            if( !includeContactCenter )
            {
                respopLabel.Text      = message;
                respopLabel.IsVisible = true;
            }
            else
            {
                // Strips the number text from the message before showing it; a null message throws
                // here, unlike the plain branch.
                message                       = message.Replace("0800 555 0100", string.Empty);
                respopLabelFormattedText.Text = message;
                respopLabelFormatted.IsVisible= true;
            }
        }

        private async void Confirm_Tapped( object sender, EventArgs e )
        {
            // Stops a second tap from raising OnCloseEvent and popping twice while the pop is
            // awaited.
            if( IsBusy ) return;
            IsBusy = true;
            OnCloseEvent?.Invoke( this, EventArgs.Empty );
            await PopupNavigation.Instance.PopAsync(true);
            IsBusy = false;
        }

        private void ContactCenterPhone_Tapped( object sender, EventArgs e )
        {
            try 
            {
                if( IsBusy ) return;
                IsBusy = true;
                PhoneDialer.Open("08005550100");
            }
            catch( Exception ex )
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                // Runs even after a dialer failure, so the popup is not left busy.
                IsBusy = false;
            }
        }
    }
}
