using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RennoVik.Api;
using RennoVik.App.Host;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Login.Views;
using RennoVik.App.UI.Units.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RennoVik.App.Units.Tests
{
    /// <summary>The phone: the host's start, a login on LoginPage, then taps and reads on the pages shown.</summary>
    public static class Phone
    {
        public static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        /// <summary>Starts the app on the API stand-in and logs in as a new install would; returns on the home page.</summary>
        public static async Task LogInAsync(ApiServer api, string email, string password)
        {
            // the previous app leaves the screen (its pages unsubscribe from the messages), popups included
            while (PopupNavigation.Instance.PopupStack.Count > 0) await PopupNavigation.Instance.PopAsync();
            // Replacing the main page takes the previous app's pages off the screen before the new
            // start.
            if (Application.Current?.MainPage != null) Application.Current.MainPage = new ContentPage();
            // on the phone a start is a new process: no view of the previous app still hears the new one's messages
            MessagingCenter.ClearSubscribers();
            // a new install: no stored user, token or cache
            foreach (var key in new[] { "user", "socialuser", "userconfig" }) Plugin.Settings.CrossSettings.Current.Remove(key);
            Xamarin.Essentials.SecureStorage.RemoveAll();
            // A new in-memory cache for each login, so cached data from an earlier test never
            // carries over.
            Akavache.BlobCache.LocalMachine = new Akavache.InMemoryBlobCache();
            AppHost.Start(api.Url);
            var login = Assert.IsType<LoginPage>(await AppHost.WaitForStartAsync(Wait));
            var entries = login.Descendants().OfType<Entry>().ToList();
            entries[0].Text = email;
            entries[1].Text = password;
            login.Descendants().OfType<Button>().Single(b => b.Text == "Ingresar").SendClicked();
            // the login ends by going to ///main/userhome in its new shell (whose first page shows before): wait for its end
            var form = (RennoVik.App.UI.Base.ViewModels.BaseViewModel)login.BindingContext;
            // The home page shows before the login's navigation ends. Both conditions must hold,
            // so the next step does not race the login.
            await Until(() => form.IsBusy ? null : Application.Current.ShownPage as UserHomePage);
        }

        /// <summary>The API stand-in on a free port, with no out-of-service window today unless a test sets one.</summary>
        public static ApiServer StartApi()
        {
            var api = ApiServer.Start("http://127.0.0.1:0");
            // Clearing the days means no test starts with the service marked down unless it sets a
            // window itself.
            api.Estado.FueraDeServicio.DaysOutOfService.Clear();
            return api;
        }

        /// <summary>My Units, then the unit picker: taps the unit whose description contains <paramref name="text"/>.</summary>
        public static async Task<MyUnitsPage> SelectUnitAsync(string text)
        {
            var page = await GoAsync<MyUnitsPage>("//main/myunits");
            await Tap(Label(page, "Mis Unidades"));
            var popup = await Until(() => Popup as UnitSelectionPopup);
            await Tap(await Until(() => Label(popup, text)));
            // Waits for the picker to close, so the page is returned once the choice has been
            // applied.
            await Until(() => Popup == null);
            return page;
        }

        /// <summary>Goes to a shell route as the flyout or a link does, and waits for a page of type T.</summary>
        public static async Task<T> GoAsync<T>(string route) where T : Page
        {
            await Shell.Current.GoToAsync(route);
            return await Until(() => Application.Current.ShownPage as T);
        }

        /// <summary>Waits until the page's view model is done loading (its busy indicator gone).</summary>
        public static Task Idle(Page page) =>
            Until(() => page.BindingContext is RennoVik.App.UI.Base.ViewModels.BaseViewModel vm && !vm.IsBusy ? "" : null);

        public static async Task<T> Until<T>(Func<T> probe) where T : class
        {
            var until = DateTime.UtcNow + Wait;
            // The probe runs before the time check, so a value already present is returned. The
            // timeout message carries Screen() to show what was there instead.
            for (T found = probe(); ; found = probe())
            {
                if (found != null) return found;
                if (DateTime.UtcNow > until) throw new TimeoutException("Not seen: " + typeof(T).Name + " on " + Screen());
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// true becomes "" so the class-constrained Until can tell it apart from null.
        /// </summary>
        public static Task Until(Func<bool> probe) => Until(() => probe() ? "" : null);

        /// <summary>Taps the element (or the first one above it) that carries a TapGestureRecognizer, once the page it is
        /// on has ended its step (a user waits for the spinner: a busy view model ignores the tap); a disabled element
        /// takes no tap.</summary>
        public static async Task Tap(Element e)
        {
            var page = e;
            while (page != null && !(page is Page)) page = page.Parent;
            // If the element is in no page, page is null and there is no wait.
            await Until(() => !(page?.BindingContext is RennoVik.App.UI.Base.ViewModels.BaseViewModel vm && vm.IsBusy));
            for (; e != null; e = e.Parent)
                if (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer t)
                {
                    // A disabled view still ends the search: the tap is dropped, not passed up to
                    // an ancestor.
                    if (Enabled(v)) t.SendTapped(v);
                    return;
                }
            throw new InvalidOperationException("Nothing to tap on " + Screen());
        }

        public static bool Enabled(Element e)
        {
            // A disabled ancestor disables everything below it, so one false on the way up
            // decides.
            for (; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsEnabled) return false;
            return true;
        }

        /// <summary>What the user sees: the shown page (or top popup) and its texts.</summary>
        public static string Screen()
        {
            // An open popup covers the page, so the top popup is what the user sees.
            Element top = (Element)Popup ?? Application.Current.ShownPage;
            return top?.GetType().Name + ": " + string.Join(" | ", Texts(top)) + " / alerts: " + string.Join(" | ", Dialogs.Alerts.Select(a => a.Message));
        }

        /// <summary>Visible on screen: the element and every element above it.</summary>
        public static bool Shown(Element e)
        {
            for (; e != null; e = e.Parent)
                if (e is VisualElement v && !v.IsVisible) return false;
            return true;
        }

        public static IEnumerable<string> Texts(Element root) =>
            root.Descendants().OfType<Label>().Where(Shown).Select(l => l.Text).Where(t => t != null);

        /// <summary>The shown label whose text contains <paramref name="text"/>.</summary>
        public static Label Label(Element root, string text)
        {
            var shown = root.Descendants().OfType<Label>().Where(l => l.Text != null && l.Text.Contains(text) && Shown(l)).ToList();
            // An exact match wins over a partial one, so a short text like "PAGAR" finds its own
            // label even when a longer label contains it.
            return shown.FirstOrDefault(l => l.Text == text) ?? shown.FirstOrDefault();
        }

        /// <summary>The element the XAML names x:Name="<paramref name="name"/>" in <paramref name="owner"/>.</summary>
        public static T Named<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);

        /// <summary>The page's title bar (Shell.TitleView).</summary>
        public static View TitleBar(Page page) => Shell.GetTitleView(page);

        /// <summary>
        /// Returns the first button whose text contains the given text, or null when none does.
        /// </summary>
        public static Button Button(Element root, string text) =>
            root.Descendants().OfType<Button>().FirstOrDefault(b => b.Text != null && b.Text.Contains(text));

        /// <summary>
        /// The last popup on the stack is the top one; null when no popup is open.
        /// </summary>
        public static Rg.Plugins.Popup.Pages.PopupPage Popup => PopupNavigation.Instance.PopupStack.LastOrDefault();

        /// <summary>
        /// The cast exposes the recorded Alerts list; UserDialogs.Instance must be of this concrete
        /// type.
        /// </summary>
        public static UserDialogs Dialogs => (UserDialogs)UserDialogs.Instance;
    }
}
