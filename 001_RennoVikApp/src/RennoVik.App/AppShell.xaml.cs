/*
 * Sets up the app's navigation shell. The constructor builds the markup, registers a table of
 * route names to page types with Shell routing, and subscribes to messages that show or hide
 * flyout items. The back handler lets pushed pages pop normally. At the root of the "userhome"
 * section, it asks the user to confirm before broadcasting deregister and shutdown messages. At
 * any other root it ignores the press.
 */
using RennoVik.App.Domain.Common;
using RennoVik.App.UI.Account.Views;
using RennoVik.App.UI.Footer.Views;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.ShoppingCart.Views;
using RennoVik.App.UI.TermsAndConditions.Views;
using RennoVik.App.UI.UnitPreferences.Views;
using RennoVik.App.UI.Units.Views;
using RennoVik.App.UI.UsefulData.Views;
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace RennoVik.App
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Exposes the same dictionary instance that the shell fills, not a copy; entries added
        /// later are never passed to Routing because registration runs once in the constructor.
        /// </summary>
        public Dictionary<string, Type> Routes => routes;
        Dictionary<string, Type> routes = new Dictionary<string, Type>();
        public AppShell()
        {
            // Must run first because it assigns the named items MyUnits, userhome and MyProfile
            // that the message handlers change.
            InitializeComponent();

            RegisterRoutes();
            RegisterMessages();
            BindingContext = this;
        }

        private void RegisterRoutes()
        {

            // Dictionary.Add throws on a duplicate key, so each route name here must be unique or
            // the shell fails to construct.
            routes.Add("usefuldatatab", typeof(UsefulDataTabPage));
            routes.Add("unittab", typeof(UnitTabPage));
            routes.Add("invoicespayment", typeof(InvoicesPaymentPage));
            routes.Add("shoppingcart", typeof(ShoppingCartPage));
            routes.Add("adheretoautomaticdebit", typeof(AdhereToAutomaticDebitPage));
            routes.Add("creditcard", typeof(CreditCardPage));
            routes.Add("bankaccount", typeof(BankProfilePage));
            routes.Add("payout", typeof(PayoutPage));
            routes.Add("profile", typeof(ProfilePage));
            routes.Add("profileedit", typeof(ProfileEditPage));
            routes.Add("unsubscribe", typeof(UnsubscribePage));
            routes.Add("profilechangepass", typeof(ChangePasswordPage));
            routes.Add("payoutconfirm", typeof(PayoutConfirmPage));
            routes.Add("registeredunits", typeof(RegisteredUnitsPage));
            routes.Add("editalias", typeof(EditAliasPage));
            routes.Add("associateunit", typeof(AssociateUnitPage));
            routes.Add("generateclaim", typeof(GenerateClaimPage));
            routes.Add("generatepublicclaim", typeof(UI.PublicClaims.Views.GeneratePublicClaimPage));
            routes.Add("claims", typeof(ClaimsPage));
            routes.Add("notificationdetail", typeof(UI.Notifications.Views.NotificationDetailPage));
            routes.Add("notifications", typeof(UI.Notifications.Views.NotificationsPage));

            // Each pair is registered so that navigating to, for example, "profileedit" pushes a
            // ProfileEditPage.
            foreach (var item in routes)
                Routing.RegisterRoute(item.Key, item.Value);
        }


        protected override bool OnBackButtonPressed()
        {
            // A count above one means pages were pushed on top of the section's root, so the
            // default handling pops one of them.
            if (Shell.Current.Navigation.NavigationStack.Count != 1)
                return base.OnBackButtonPressed(); //Facil!!! Para todas las paginas que hayamos ido a traves de Shell navigation aplicó el back nativo

            //Ahora que lo tenemos facil, vamos a las especiales
            if (Shell.Current.CurrentItem.CurrentItem.Route.Contains("userhome")) //Una pagina del root
            {
                // The confirm dialog is asynchronous but this override must answer at once, so the
                // dialog is queued on the UI thread and the press is reported as handled straight
                // away.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The Android dialog style comes from the "alertDialogCustom" preference and
                    // is 0 when that preference was never stored.
                    ConfirmConfig ccAlert = new ConfirmConfig() { Title = "Atención ", Message = "¿Está seguro que desea salir?", OkText = "Si", CancelText = "No", AndroidStyleId = Preferences.Get("alertDialogCustom", 0) };

                    if (await UserDialogs.Instance.ConfirmAsync(ccAlert))
                    {
                        // Sent only after the user confirms, deregistration first and then
                        // shutdown; the handling lives with the subscribers.
                        MessagingCenter.Send<GenericMessage>(new GenericMessage(), "GADeregister");
                        MessagingCenter.Send<GenericMessage>(new GenericMessage(), "Shutdown");
                    }
                });
                return true; //Terminó la captura en la page raiz                                                             

            }

            // At any other root page the press is consumed and nothing happens.
            return true;
        }

        private void RegisterMessages()
        {
            //Metodo para cuando haya que deshabilitar el menu Mis Unidades con el mensaje 'UpdateDisableMenu', este metodo se ejecute
            MessagingCenter.Subscribe<GenericMessage>(this, "UpdateDisableMenu", (obj) =>
            {
                // These two messages toggle only MyUnits, while ShowMenuUser and HideMenuUser
                // switch all three user items together.
                this.MyUnits.IsVisible = false;
            });

            //Metodo para cuando se habilite el menu Mis Unidades con el mensaje 'UpdateMenu', este metodo se ejecute
            MessagingCenter.Subscribe<GenericMessage>(this, "UpdateMenu", (obj) =>
            {
                this.MyUnits.IsVisible = true;
            });

            MessagingCenter.Subscribe<GenericMessage>(this, "ShowMenuUser", (obj) =>
            {
                this.MyUnits.IsVisible = true;
                this.userhome.IsVisible = true;
                this.MyProfile.IsVisible = true;
            });

            MessagingCenter.Subscribe<GenericMessage>(this, "HideMenuUser", (obj) =>
            {
                this.MyUnits.IsVisible = false;
                this.userhome.IsVisible = false;
                this.MyProfile.IsVisible = false;
            });
        }
    }
}
