/*
 * Result page whose button swaps the app's main page for a new navigation stack rooted at the
 * login page, discarding the registration pages behind it.
 */
using RennoVik.App.UI.Login.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App.UI.Registration.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationResultPage : ContentPage
    {
        public RegistrationResultPage()
        {
            InitializeComponent();
        }

        private async void Button_Clicked(System.Object sender, EventArgs e)
        {
            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }
    }
}
