// Stands in for Rg.Plugins.Popup: the popup stack. PushAsync shows a popup above the app's pages (it runs
// OnAppearing), PopAsync/RemovePageAsync close it (it runs OnDisappearing); PopupStack lists the open popups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        event EventHandler<Events.PopupNavigationEventArgs> Pushed;
        event EventHandler<Events.PopupNavigationEventArgs> Popped;
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated) { Page = page; IsAnimated = isAnimated; }
        public PopupPage Page { get; }
        public bool IsAnimated { get; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : IPopupNavigation
    {
        static IPopupNavigation _instance;
        public static IPopupNavigation Instance => _instance ?? (_instance = new PopupNavigation());

        /// <summary>Replaces the popup service (as the plugin allows for tests).</summary>
        public static void SetInstance(IPopupNavigation instance) => _instance = instance;

        readonly List<PopupPage> _stack = new List<PopupPage>();
        readonly object _gate = new object();

        public IReadOnlyList<PopupPage> PopupStack { get { lock (_gate) return _stack.ToList(); } }

        public event EventHandler<Events.PopupNavigationEventArgs> Pushed;
        public event EventHandler<Events.PopupNavigationEventArgs> Popped;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            lock (_gate)
            {
                if (_stack.Contains(page)) throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                _stack.Add(page);
            }
            page.SendAppearing();
            Pushed?.Invoke(this, new Events.PopupNavigationEventArgs(page, animate));
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (_gate)
            {
                if (_stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
                top = _stack[_stack.Count - 1];
            }
            return RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            if (PopupStack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
            foreach (var page in PopupStack.Reverse()) await RemovePageAsync(page, animate);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            lock (_gate)
            {
                if (!_stack.Remove(page)) throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            }
            page.SendDisappearing();
            Popped?.Invoke(this, new Events.PopupNavigationEventArgs(page, animate));
            return Task.CompletedTask;
        }
    }
}
