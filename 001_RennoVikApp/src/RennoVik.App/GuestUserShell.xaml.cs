/*
 * Shell for guest users that, when constructed, registers its route names with Shell routing and
 * exposes them through Routes. A back press at the navigation root swaps in a new login page
 * instead of leaving the shell.
 */
using RennoVik.App.UI.Header.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UI.TermsAndConditions.Views;
using RennoVik.App.UI.UsefulData.Views;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RennoVik.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestUserShell : Shell
    {
        private Dictionary<string, Type> routes = new Dictionary<string, Type>();

        public Dictionary<string, Type> Routes { get { return routes; } }

        public GuestUserShell()
        {
            InitializeComponent();
            // Routes are filled before BindingContext is set, so bindings to Routes see the full
            // table.
            RegisterRoutes();
            BindingContext = this;
        }

        void RegisterRoutes()
        {
            routes.Add("usefuldatatab", typeof(UsefulDataTabPage));
            routes.Add("generatepublicclaim", typeof(UI.PublicClaims.Views.GeneratePublicClaimPage));

            foreach (var item in routes)
                Routing.RegisterRoute(item.Key, item.Value);
        }

        protected override bool OnBackButtonPressed()
        {
            // A stack of one means only the root page is shown. Returning true marks the press as
            // handled.
            if (Current.Navigation.NavigationStack.Count == 1)
            {
                Application.Current.MainPage = new NavigationPage(new LoginPage());
                return true;
            }

            return base.OnBackButtonPressed();
        }

    }
}
