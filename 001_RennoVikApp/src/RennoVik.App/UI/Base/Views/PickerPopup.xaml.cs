/*
 * Shows a titled GenericItem list as a popup, reports a pick or a cancel through its events, then
 * pops itself off the popup stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVik.App.Domain.Common;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Base.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerPopup : PopupPage
    {
        public PickerPopup(string title, List<GenericItem> items)
        {
            InitializeComponent();

            this.plLabel.Text = title;
            this.plItems.ItemsSource = items;
        }

        public event EventHandler<GenericItem> OnConfirmEvent;
        public event EventHandler<object>     OnCloseEvent;

        private async void Cancel_Tapped(object sender, EventArgs e)
        {
            // Guards against a second tap popping the stack again while a pop is still awaited.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // Handlers run before the pop and receive EventArgs.Empty rather than an item.
            OnCloseEvent?.Invoke(this, EventArgs.Empty);
            await PopupNavigation.Instance.PopAsync();
            IsBusy = false;
        }

        private async void Items_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Null if the selection was cleared or isn't a GenericItem; confirm handlers then
            // receive null.
            var selected = e.CurrentSelection.FirstOrDefault() as GenericItem;

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            OnConfirmEvent?.Invoke(this, selected);
            await PopupNavigation.Instance.PopAsync();
            IsBusy = false;
        }
    }
}
