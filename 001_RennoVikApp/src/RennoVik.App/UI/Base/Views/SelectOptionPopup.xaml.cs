/*
 * Shows a message with confirm and cancel options as a popup page. Tapping either option raises
 * the matching handler with Code as its argument, then pops the top popup. IsBusy drops further
 * taps until the pop finishes.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Base.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectOptionPopup : PopupPage
    {
        public event EventHandler<object> OnConfirmEvent;

        public event EventHandler<object> OnCloseEvent;

        /// <summary>
        /// Passed unchanged as the argument of both events; null when no code is given.
        /// </summary>
        public string Code;

        public SelectOptionPopup(
            string message,
            EventHandler<object> ConfirmEvent = null,
            EventHandler<object> CloseEvent = null,
            string ConfirmText = null,
            string CloseText = null,
            string code = null,
            string confirmText = null,
            string cancelText = null)
        {
            InitializeComponent();
            OnConfirmEvent = ConfirmEvent;
            OnCloseEvent = CloseEvent;
            cpLabel.Text = message;
            confirmLabel.Text = ConfirmText;
            cancelLabel.Text = CloseText;
            // The lowercase text arguments win over the capitalized ones when non-empty: with
            // ConfirmText "OK" and confirmText "Yes", the label shows "Yes".
            if (!string.IsNullOrEmpty(confirmText))
            {
                confirmLabel.Text = confirmText;
            }
            if (!string.IsNullOrEmpty(cancelText))
            {
                cancelLabel.Text = cancelText;
            }

            Code = code;
        }

        private async void Confirm_Tapped(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // The handler runs before the popup is removed.
            OnConfirmEvent?.Invoke(this, Code);
            // PopAsync removes whichever popup is on top of the stack.
            await PopupNavigation.Instance.PopAsync();
            IsBusy = false;
        }

        private async void Cancel_Tapped(object sender, EventArgs e)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            OnCloseEvent?.Invoke(this, Code);
            await PopupNavigation.Instance.PopAsync();
            IsBusy = false;
        }
    }
}
