/*
 * Shows an image in a popup page: the constructor sets the image to the given URL, and a close tap
 * removes the topmost popup.
 */
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.PublicClaims.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublicClaimImagePage
    {
        public PublicClaimImagePage(String url)
        {
            InitializeComponent ();

            // Must follow InitializeComponent, which creates public_claim_img.
            public_claim_img.Source = url;
        }

        async void Close_Tapped(object sender, EventArgs e)
        {
            // Passing true animates the removal.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
