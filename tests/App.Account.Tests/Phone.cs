using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RennoVik.Api;
using RennoVik.App.Host;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UI.Registration.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RennoVik.App.Account.Tests
{
    /// <summary>The phone: the host's start, then typing, taps and reads on the pages shown.</summary>
    public static class Phone
    {
        /// <summary>
        /// Upper bound for every Until; a probe still unmet after 30 seconds fails with a
        /// TimeoutException naming the page shown.
        /// </summary>
        public static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        /// <summary>Starts the app on the API stand-in as a new install (no stored user, token, settings or popups).</summary>
        public static async Task<Page> StartNewAsync(ApiServer api)
        {
            // Lets the step the previous test left running finish before its popups and state are
            // torn down.
            await Settle();
            while (PopupNavigation.Instance.PopupStack.Count > 0) await PopupNavigation.Instance.PopAsync();
            // on the phone a start is a new process: no view of the previous app still hears the new one's messages,
            // and no route that the previous app's shell registered is known
            MessagingCenter.ClearSubscribers();
            Routing.Clear();
            // Only these four keys are removed from the settings; any other setting stays.
            foreach (var key in new[] { "user", "socialuser", "userconfig", "apiversion" }) Plugin.Settings.CrossSettings.Current.Remove(key);
            Xamarin.Essentials.SecureStorage.RemoveAll();
            return await StartAsync(api);
        }

        /// <summary>Starts the app again (what is stored on the phone stays).</summary>
        public static async Task<Page> StartAsync(ApiServer api)
        {
            AppHost.Start(api.Url);
            var page = await AppHost.WaitForStartAsync(Wait);
            // Lets the navigation that follows the first page finish before the caller taps.
            await Settle();
            return page;
        }

        /// <summary>A new install, logged in on LoginPage; returns on the home page.</summary>
        public static async Task<UserHomePage> LogInAsync(ApiServer api, string email, string password)
        {
            return await LogInOnAsync(Assert.IsType<LoginPage>(await StartNewAsync(api)), email, password);
        }

        public static async Task<UserHomePage> LogInOnAsync(LoginPage login, string email, string password)
        {
            Type(login, "Correo electrónico", email);
            Type(login, "Contraseña", password);
            Tap(login, "Ingresar");
            var form = (RennoVik.App.UI.Base.ViewModels.BaseViewModel)login.BindingContext;
            // IsBusy is checked first, so the home page only counts once the login view model has
            // finished its work.
            var home = await Until(() => form.IsBusy ? null : Shown as UserHomePage);
            await Settle();
            return home;
        }

        /// <summary>The app ends the step it is in (e.g. the navigation that follows a new shell) before the next tap.</summary>
        public static Task Settle() => Task.Delay(300);

        /// <summary>The link of the last mail the API sent to this address.</summary>
        public static string MailedLink(ApiServer api, string email)
        {
            // The link is the last space-separated word of the mail text. Last throws if no mail
            // went to this address.
            lock (api.Estado.Cerrojo) return api.Estado.Correos.Last(c => c.Para == email).Texto.Split(' ').Last();
        }

        /// <summary>The phone opens the link (Android hands it to App.OnAppLinkRequestReceived).</summary>
        public static async Task<ChangePasswordPage> OpenLinkAsync(string link)
        {
            // Raises the same entry point Android uses for an app link, so
            // App.OnAppLinkRequestReceived runs as on the phone.
            Application.Current.SendOnAppLinkRequestReceived(new Uri(link));
            var page = await Until(() => Shown as ChangePasswordPage);
            // A visible label with text means the page has something to read, either the greeting
            // or the invalid-link message, before the caller checks its texts.
            await Until(() => page.Descendants().OfType<Label>().Any(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)));
            return page;
        }

        /// <summary>Types the new password twice on ChangePasswordPage and confirms; returns on LoginPage.</summary>
        public static async Task<LoginPage> ChoosePasswordAsync(ChangePasswordPage page, string password)
        {
            // Relies on the new password and its repeat being the first two entries on the page.
            var entries = page.Descendants().OfType<Entry>().ToList();
            Type(entries[0], password);
            Type(entries[1], password);
            Tap(page, "CONFIRMAR");
            return await Until(() => Shown as LoginPage);
        }

        public static Page Shown => Application.Current.ShownPage;

        public static async Task<T> Until<T>(Func<T> probe) where T : class
        {
            var until = DateTime.UtcNow + Wait;
            // The probe runs once before any delay, so a page already shown returns at once; after
            // that it is polled every 50 ms.
            for (T found = probe(); ; found = probe())
            {
                if (found != null) return found;
                if (DateTime.UtcNow > until) throw new TimeoutException("Not seen: " + typeof(T).Name + " (shown: " + Shown?.GetType().Name + ")");
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// Maps true to a non-null value so the generic Until can wait on a condition.
        /// </summary>
        public static Task Until(Func<bool> probe) => Until(() => probe() ? "" : null);

        /// <summary>Waits until the page has loaded (its view model is no longer busy) and is shown.</summary>
        public static async Task<T> Loaded<T>(T page) where T : Page
        {
            await Until(() => Shown == page && !((RennoVik.App.UI.Base.ViewModels.BaseViewModel)page.BindingContext).IsBusy);
            return page;
        }

        /// <summary>
        /// First entry with exactly this placeholder; throws if there is none.
        /// </summary>
        public static Entry Entry(Element root, string placeholder) =>
            root.Descendants().OfType<Entry>().First(e => e.Placeholder == placeholder);

        /// <summary>Types into the entry key by key, as on the phone (each key raises TextChanged).</summary>
        public static void Type(Element root, string placeholder, string text) => Type(Entry(root, placeholder), text);

        public static void Type(Entry entry, string text)
        {
            // An entry that already has text is cleared to "" first, so old text is replaced and
            // never appended to. Typing "ab" sets "", "a", "ab"; on a null entry it sets "a",
            // "ab". Empty text on a null entry sets nothing.
            for (var i = entry.Text == null ? 1 : 0; i <= text.Length; i++) entry.Text = text.Substring(0, i);
        }

        /// <summary>Taps the button, or the element carrying a tap gesture at or above the label, with this text.</summary>
        public static void Tap(Element root, string text)
        {
            // A button with this text wins over a label with the same text.
            if (root.Descendants().OfType<Button>().FirstOrDefault(b => b.Text == text) is Button b) { b.SendClicked(); return; }
            Tap(root.Descendants().OfType<Label>().First(l => l.Text == text));
        }

        /// <summary>Taps the element, or the first one above it that carries a tap gesture.</summary>
        public static void Tap(Element e)
        {
            // Walks up the parents, so a label inside a tapped frame reaches the frame's gesture;
            // only the first TapGestureRecognizer of a view is fired.
            for (; e != null; e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer t) { t.SendTapped(v); return; }
            throw new InvalidOperationException("Nothing to tap");
        }

        /// <summary>
        /// Hidden labels and null texts are left out, so asserts see only what is on screen.
        /// </summary>
        public static IEnumerable<string> Texts(Element root) =>
            root.Descendants().OfType<Label>().Where(l => l.IsVisible).Select(l => l.Text).Where(t => t != null);

        /// <summary>
        /// The top of the popup stack, or null when none is open.
        /// </summary>
        public static Rg.Plugins.Popup.Pages.PopupPage Popup => PopupNavigation.Instance.PopupStack.LastOrDefault();

        public static UserDialogs Dialogs => (UserDialogs)UserDialogs.Instance;
    }
}
