/*
 * Shows a message with confirm and cancel buttons, storing optional handlers and label texts at
 * construction. Each tap handler invokes its handler and then pops the top popup, while IsBusy
 * ignores repeated taps during the pop.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.PancakeView;

namespace RennoVik.App.UI.Base.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConfirmPopup : PopupPage
	{
		public event EventHandler<object> OnConfirmEvent;
		public event EventHandler<object> OnCloseEvent;

		public ConfirmPopup(string message, EventHandler<object> ConfirmEvent = null, EventHandler<object> CloseEvent = null, bool isUnsubscribe = false, string confirmText = null, string cancelText = null)
		{
			InitializeComponent();
			OnConfirmEvent = ConfirmEvent;
			OnCloseEvent = CloseEvent;
			cpLabel.Text = message;

			if (isUnsubscribe)
			{
				cancelFrame.BackgroundColor = Color.Gray;
				confirmFrame.BackgroundColor = Color.Red;
			}

			// Null or empty texts keep the label text set in XAML.
			if (!string.IsNullOrEmpty(confirmText))
				confirmLabel.Text = confirmText;

			if (!string.IsNullOrEmpty(cancelText))
				cancelLabel.Text = cancelText;
		}

		async void Confirm_Tapped(object sender, EventArgs e)
		{
			if (IsBusy)
				return;

			IsBusy = true;
			// The handler runs before the pop, with this page as sender and EventArgs.Empty as the
			// object argument.
			OnConfirmEvent?.Invoke(this, EventArgs.Empty);
			await PopupNavigation.Instance.PopAsync();

			IsBusy = false;
		}

		async void Cancel_Tapped(object sender, EventArgs e)
		{
			if (IsBusy)
				return;

			IsBusy = true;
			OnCloseEvent?.Invoke(this, EventArgs.Empty);
			await PopupNavigation.Instance.PopAsync();

			IsBusy = false;
		}
	}
}
