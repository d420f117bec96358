// Stands in for Rg.Plugins.Popup: the popup stack. PushAsync shows a popup above the app's pages (it runs
// OnAppearing), PopAsync closes the top one (it runs OnDisappearing); PopupStack lists the open popups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : IPopupNavigation
    {
        static readonly Lazy<IPopupNavigation> _instance = new Lazy<IPopupNavigation>(() => new PopupNavigation());
        public static IPopupNavigation Instance => _instance.Value;

        readonly List<PopupPage> _stack = new List<PopupPage>();
        readonly object _gate = new object();

        public IReadOnlyList<PopupPage> PopupStack { get { lock (_gate) return _stack.ToList(); } }

        /// <summary>
        /// Draws nothing and ignores animate: it only records the page and raises its appearing
        /// step, while the plugin shows the popup on screen.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            lock (_gate)
            {
                if (_stack.Contains(page)) throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                _stack.Add(page);
            }
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (_gate)
            {
                if (_stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
                top = _stack[_stack.Count - 1];
                _stack.RemoveAt(_stack.Count - 1);
            }
            top.SendDisappearing();
            return Task.CompletedTask;
        }
    }
}
