using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RennoVik.Api;
using RennoVik.App.Host;
using RennoVik.App.UI.Base.ViewModels;
using RennoVik.App.UI.Home.Views;
using RennoVik.App.UI.Login.Views;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RennoVik.App.Claims.Tests
{
    /// <summary>What the phone's user does: start the app against a fresh API stand-in, log in, tap, read.</summary>
    static class Phone
    {
        /// <summary>
        /// Every wait in these tests gives up after 30 seconds. Until then throws a
        /// TimeoutException that names the page shown at that moment.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        /// <summary>The app started as the phone starts it, on the API stand-in, shown on LoginPage.</summary>
        public static async Task<LoginPage> StartAsync(ApiServer api)
        {
            while (PopupNavigation.Instance.PopupStack.Count > 0) await PopupNavigation.Instance.PopAsync();
            // on the phone a start is a new process: no view of the previous app still hears the new one's messages
            MessagingCenter.ClearSubscribers();
            // The app reaches the server through this URL, so each ApiServer gives a separate
            // world.
            AppHost.Start(api.Url);
            // Any first page other than LoginPage means a user was remembered from the last start.
            if (await AppHost.WaitForStartAsync(Wait) is LoginPage login) return login;
            // the last test's user is remembered: log out through the flyout
            await Tap((Element)Shell.Current.FlyoutFooter, "Cerrar Sesión");
            return await Shown<LoginPage>();
        }

        /// <summary>A fresh API stand-in and the app started on it, logged in as the user on LoginPage (home shown).</summary>
        public static async Task<ApiServer> LogInAsync(string email = "juan.perez@example.com", string password = "Clave123")
        {
            // Port 0 lets the system pick a free port, so each test gets its own server.
            var api = ApiServer.Start("http://127.0.0.1:0");
            var login = await StartAsync(api);
            // This relies on the first two Entry views in the page's tree being email, then
            // password.
            var entries = login.Descendants().OfType<Entry>().ToList();
            entries[0].Text = email;
            entries[1].Text = password;
            login.Descendants().OfType<Button>().Single(b => b.Text == "Ingresar").SendClicked();
            // the login ends by going to ///main/userhome: wait for it, as a user waits for the spinner to stop
            await Until(() => !((BaseViewModel)login.BindingContext).IsBusy && App.ActualUser != null);
            await Shown<UserHomePage>();
            return api;
        }

        public static async Task<T> Shown<T>() where T : Page => await Until(() => Application.Current.ShownPage as T);

        public static async Task<T> Popup<T>() where T : PopupPage => await Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() as T);

        /// <summary>The user opens the flyout and taps the item with this title.</summary>
        public static async Task Flyout(string title)
        {
            var shell = Shell.Current;
            // Single throws unless exactly one visible content matches. A content without its own
            // Title goes by its item's title.
            var (item, content) = shell.Items.Where(i => i.IsVisible)
                .SelectMany(i => i.Items.SelectMany(s => s.Items).Where(c => c.IsVisible && (c.Title ?? i.Title) == title).Select(c => (i, c))).Single();
            await shell.GoToAsync($"//{item.Route}/{content.Route}");
        }

        /// <summary>The top popup once it shows the text.</summary>
        public static Task<PopupPage> PopupWith(string text) =>
            Until(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PopupPage p && Texts(p).Contains(text) ? p : null);

        /// <summary>
        /// Polls every 50 ms. The probe runs before the deadline check, so a value found on the
        /// last pass still wins over the timeout.
        /// </summary>
        public static async Task<T> Until<T>(Func<T> probe) where T : class
        {
            var until = DateTime.UtcNow + Wait;
            for (var found = probe(); ; found = probe())
            {
                if (found != null) return found;
                if (DateTime.UtcNow > until) throw new TimeoutException("Waited in vain for " + typeof(T).Name + "; shown: " + Application.Current.ShownPage);
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// Maps true to "", which counts only as a non-null result for the generic Until.
        /// </summary>
        public static Task Until(Func<bool> condition) => Until(() => condition() ? "" : null);

        /// <summary>The texts of the visible labels and buttons below root.</summary>
        public static List<string> Texts(Element root) => root == null ? new List<string>() :
            root.Descendants().Where(Visible).Select(e => (e as Label)?.Text ?? (e as Button)?.Text).Where(t => !string.IsNullOrEmpty(t)).ToList();

        /// <summary>
        /// An element counts as shown only if no VisualElement from it up to the root is hidden. A
        /// hidden parent leaves its children's own IsVisible true.
        /// </summary>
        static bool Visible(Element e)
        {
            for (; e != null; e = e.Parent) if (e is VisualElement v && !v.IsVisible) return false;
            return true;
        }

        /// <summary>The user taps the visible text (a Label or Button) below root, once root's view model is idle (a user
        /// waits for the spinner): its button or the nearest tap gesture.</summary>
        public static async Task Tap(Element root, string text, int index = 0)
        {
            // A root whose BindingContext is not a BaseViewModel passes at once.
            await Until(() => !(root.BindingContext is BaseViewModel vm && vm.IsBusy));
            // index counts only visible matches, in tree order. The wait repeats until that many
            // exist.
            var hit = await Until(() => root.Descendants().Where(Visible).Where(e => (e as Label)?.Text == text || (e as Button)?.Text == text).ElementAtOrDefault(index));
            Tap(hit);
        }

        /// <summary>The user taps the element: a button, or the nearest tap gesture around it.</summary>
        public static void Tap(Element hit)
        {
            if (hit is Button b) { b.SendClicked(); return; }
            // Walks up from the element, so a Label inside a tapped frame reaches the frame's
            // gesture.
            for (Element e = hit; e != null; e = e.Parent)
            {
                var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null) { tap.SendTapped(e); return; }
            }
            // Reached when no ancestor View carries a TapGestureRecognizer.
            throw new InvalidOperationException("Nothing to tap at " + hit);
        }

        /// <summary>The bell of the page's title bar: its count when shown, else null.</summary>
        public static string Bell(Page page)
        {
            var count = BellCount(page);
            // The count label stays in the tree when the bell has no count. Being hidden, itself
            // or through a parent, is what gives null.
            return Visible(count) ? count.Text : null;
        }

        /// <summary>
        /// The cast throws if the title view's NotificationCountBell is not a Label.
        /// </summary>
        public static Label BellCount(Page page) => (Label)Shell.GetTitleView(page).FindByName("NotificationCountBell");
    }
}
