/*
 * Displays one invoice image loaded from the given path and closes itself by popping the shell's
 * modal stack when the close control is tapped.
 */
using Plugin.Settings;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Units.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceImagePage : ContentPage
    {
        public InvoiceImagePage(string imagePath)
        {
            InitializeComponent();
            // InitializeComponent must run first because it creates invoiceImage; the string
            // converts implicitly to an ImageSource.
            invoiceImage.Source = imagePath;
        }
        async void Close_Tapped(object sender, EventArgs e)
        {
            await Shell.Current.Navigation.PopModalAsync();
        }
    }
}
