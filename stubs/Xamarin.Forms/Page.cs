// Stands in for Xamarin.Forms (no rendering): Application, Page, ContentPage, NavigationPage, TabbedPage and the
// navigation and modal stacks. A page's OnAppearing/OnDisappearing run when it becomes/stops being the one shown.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public enum OSAppTheme { Unspecified, Light, Dark }

    public class Application : Element
    {
        static Application _current;
        Page _mainPage;
        ResourceDictionary _resources;
        OSAppTheme _userAppTheme;

        public Application() { Current = this; }

        public static Application Current { get => _current; set => _current = value; }

        /// <summary>True once the platform started the app (<see cref="SendStart"/>): from then on, pages shown get their Appearing.</summary>
        public bool IsStarted { get; private set; }

        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (ReferenceEquals(_mainPage, value)) return;
                OnPropertyChanging();
                // a new root page takes the place of the old one and of its modal pages
                if (IsStarted) TopPage?.SendDisappearing();
                foreach (var m in ModalStackInternal.ToList()) m.Parent = null;
                ModalStackInternal.Clear();
                if (_mainPage != null) RemoveLogicalChild(_mainPage);
                _mainPage = value;
                AddLogicalChild(value);
                if (IsStarted) value.SendAppearing();
                OnPropertyChanged();
            }
        }

        public ResourceDictionary Resources
        {
            get => _resources ??= new ResourceDictionary();
            set { _resources = value; OnPropertyChanged(); }
        }
        internal ResourceDictionary ResourcesIfCreated => _resources;

        public OSAppTheme UserAppTheme
        {
            get => _userAppTheme;
            set { if (_userAppTheme == value) return; _userAppTheme = value; OnPropertyChanged(); }
        }

        // ---- the global modal stack ----
        internal readonly List<Page> ModalStackInternal = new List<Page>();

        /// <summary>The page the user sees: the top modal page, else the MainPage, followed down through
        /// NavigationPage/TabbedPage/Shell to the innermost current page.</summary>
        public Page ShownPage
        {
            get
            {
                Page p = ModalStackInternal.Count > 0 ? ModalStackInternal[ModalStackInternal.Count - 1] : _mainPage;
                for (var inner = (p as IPageContainer<Page>)?.CurrentPage; inner != null && !ReferenceEquals(inner, p); inner = (p as IPageContainer<Page>)?.CurrentPage)
                    p = inner;
                return p;
            }
        }

        internal Page TopPage => ModalStackInternal.Count > 0 ? ModalStackInternal[ModalStackInternal.Count - 1] : _mainPage;

        internal async Task PushModal(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            var top = TopPage;
            page.Parent = this;
            ModalStackInternal.Add(page);
            if (IsStarted) { top?.SendDisappearing(); page.SendAppearing(); }
            await Task.CompletedTask;
        }

        internal async Task<Page> PopModal()
        {
            if (ModalStackInternal.Count == 0) throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var page = ModalStackInternal[ModalStackInternal.Count - 1];
            ModalStackInternal.RemoveAt(ModalStackInternal.Count - 1);
            if (IsStarted) { page.SendDisappearing(); TopPage?.SendAppearing(); }
            page.Parent = null;
            return await Task.FromResult(page);
        }

        // ---- life cycle, as the platform drives it ----
        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
        protected virtual void OnAppLinkRequestReceived(Uri uri) { }

        /// <summary>The platform starts the app: OnStart runs, then the MainPage appears.</summary>
        public void SendStart()
        {
            OnStart();
            if (IsStarted) return;
            IsStarted = true;
            TopPage?.SendAppearing();
        }

        public void SendSleep() => OnSleep();
        public void SendResume() => OnResume();
        public void SendOnAppLinkRequestReceived(Uri uri) => OnAppLinkRequestReceived(uri);

        /// <summary>The Android back button: the shown pages may handle it; otherwise the top modal page is closed.
        /// Returns false when nothing handled it (the platform would then leave the app).</summary>
        public bool SendBackButtonPressed()
        {
            if (TopPage?.SendBackButtonPressed() == true) return true;
            if (ModalStackInternal.Count > 0) { PopModal().GetAwaiter().GetResult(); return true; }
            return false;
        }
    }

    public interface IPageContainer<out T> where T : Page
    {
        T CurrentPage { get; }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> ModalStack { get; }
        IReadOnlyList<Page> NavigationStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    /// <summary>Navigation of a page that is in no navigation container: the modal stack works; pushing a page needs a
    /// NavigationPage (as on Android).</summary>
    public class NavigationProxy : INavigation
    {
        internal static readonly NavigationProxy Global = new NavigationProxy();
        protected static Application App => Application.Current ?? throw new InvalidOperationException("No Application.Current");

        public IReadOnlyList<Page> ModalStack => (IReadOnlyList<Page>)Application.Current?.ModalStackInternal.AsReadOnly() ?? Array.Empty<Page>();
        public virtual IReadOnlyList<Page> NavigationStack => Array.Empty<Page>();

        public Task<Page> PopModalAsync() => App.PopModal();
        /// <summary>
        /// The animated argument is ignored here, as in the other overloads of this stub, because
        /// nothing is drawn. In Xamarin.Forms it only chooses whether the transition is animated.
        /// </summary>
        public Task<Page> PopModalAsync(bool animated) => App.PopModal();
        public Task PushModalAsync(Page page) => App.PushModal(page);
        public Task PushModalAsync(Page page, bool animated) => App.PushModal(page);

        public Task PushAsync(Page page) => OnPushAsync(page, true);
        public Task PushAsync(Page page, bool animated) => OnPushAsync(page, animated);
        public Task<Page> PopAsync() => OnPopAsync(true);
        public Task<Page> PopAsync(bool animated) => OnPopAsync(animated);
        public Task PopToRootAsync() => OnPopToRootAsync(true);
        public Task PopToRootAsync(bool animated) => OnPopToRootAsync(animated);
        public void InsertPageBefore(Page page, Page before) => OnInsertPageBefore(page, before);
        public void RemovePage(Page page) => OnRemovePage(page);

        protected virtual Task OnPushAsync(Page page, bool animated) => throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
        protected virtual Task<Page> OnPopAsync(bool animated) => throw new InvalidOperationException("PopAsync is not supported globally on Android, please use a NavigationPage.");
        protected virtual Task OnPopToRootAsync(bool animated) => throw new InvalidOperationException("PopToRootAsync is not supported globally on Android, please use a NavigationPage.");
        protected virtual void OnInsertPageBefore(Page page, Page before) => throw new InvalidOperationException("InsertPageBefore is not supported globally on Android, please use a NavigationPage.");
        protected virtual void OnRemovePage(Page page) => throw new InvalidOperationException("RemovePage is not supported globally on Android, please use a NavigationPage.");
    }

    public partial class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page), null);
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), null);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Page), default(Thickness));

        bool _hasAppeared;

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        /// <summary>True while the page is the one shown (between its Appearing and Disappearing).</summary>
        public bool HasAppeared => _hasAppeared;

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        /// <summary>The navigation this page uses: its NavigationPage's, its Shell's, or the global one (modal only).</summary>
        internal INavigation PageNavigation
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                {
                    if (e is NavigationPage np) return np.NavigationImpl;
                    if (e is Shell sh) return sh.ShellNavigationImpl;
                }
                return NavigationProxy.Global;
            }
        }

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        /// <summary>The page becomes the one shown: OnAppearing runs, then the page it shows inside (if any) appears.</summary>
        public void SendAppearing()
        {
            if (_hasAppeared) return;
            _hasAppeared = true;
            AttachRenderers(this);
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            (this as IPageContainer<Page>)?.CurrentPage?.SendAppearing();
        }

        public void SendDisappearing()
        {
            if (!_hasAppeared) return;
            (this as IPageContainer<Page>)?.CurrentPage?.SendDisappearing();
            _hasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The hardware back button: the page may handle it (OnBackButtonPressed returns true); otherwise the
        /// innermost container pops a page. Returns whether something handled it.</summary>
        public bool SendBackButtonPressed()
        {
            if (this is Shell) return OnBackButtonPressed();
            var inner = (this as IPageContainer<Page>)?.CurrentPage;
            if (inner != null && !ReferenceEquals(inner, this) && inner.SendBackButtonPressed()) return true;
            return OnBackButtonPressed();
        }
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), null,
            propertyChanged: (b, o, n) => ((ContentPage)b).ContentChanged((View)o, (View)n));

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

        void ContentChanged(View old, View now)
        {
            if (old != null) old.Parent?.RemoveLogicalChild(old);
            ApplyTemplateContent();
        }

        internal override View TemplateContent => Content;
    }

    /// <summary>A page that can carry a ControlTemplate (its content goes into the template's ContentPresenter).</summary>
    public class TemplatedPage : Page
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedPage), null,
            propertyChanged: (b, o, n) => ((TemplatedPage)b).ApplyTemplate((ControlTemplate)n));

        Element _templateRoot;

        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }

        internal virtual View TemplateContent => null;

        void ApplyTemplate(ControlTemplate template) { _templateRoot = TemplateUtilities.Apply(this, template, _templateRoot); ApplyTemplateContent(); OnApplyTemplate(); }
        internal void ApplyTemplateContent() => TemplateUtilities.Present(this, _templateRoot, TemplateContent);

        protected virtual void OnApplyTemplate() { }
        protected internal object GetTemplateChild(string name) => (_templateRoot as Element)?.FindByName(name);
    }

    public class NavigationPage : Page, IPageContainer<Page>
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(NavigationPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(NavigationPage), Color.Default);

        readonly List<Page> _stack = new List<Page>();

        public NavigationPage() { NavigationImpl = new StackNavigation(this); }
        public NavigationPage(Page root) : this() { PushPage(root); }

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);

        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }

        public Page CurrentPage => _stack.Count > 0 ? _stack[_stack.Count - 1] : null;
        internal INavigation NavigationImpl { get; }

        void PushPage(Page page)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            // Only a page already in this stack is refused. Xamarin.Forms refuses, with this same
            // message, any page that already has a parent, even one parented elsewhere.
            if (_stack.Contains(page)) throw new InvalidOperationException("Page must not already have a parent.");
            var shown = HasAppeared;
            if (shown) CurrentPage?.SendDisappearing();
            _stack.Add(page);
            AddLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
            if (shown) page.SendAppearing();
        }

        Page PopPage()
        {
            if (_stack.Count <= 1) return null;
            var page = CurrentPage;
            var shown = HasAppeared;
            if (shown) page.SendDisappearing();
            _stack.RemoveAt(_stack.Count - 1);
            RemoveLogicalChild(page);
            OnPropertyChanged(nameof(CurrentPage));
            if (shown) CurrentPage?.SendAppearing();
            return page;
        }

        protected override bool OnBackButtonPressed()
        {
            if (_stack.Count > 1) { PopPage(); return true; }
            return base.OnBackButtonPressed();
        }

        public Task PushAsync(Page page) { PushPage(page); return Task.CompletedTask; }
        public Task PushAsync(Page page, bool animated) => PushAsync(page);
        public Task<Page> PopAsync() => Task.FromResult(PopPage());
        public Task<Page> PopAsync(bool animated) => PopAsync();
        public Task PopToRootAsync() => PopToRootAsync(true);
        public Task PopToRootAsync(bool animated)
        {
            if (_stack.Count <= 1) return Task.CompletedTask;
            var shown = HasAppeared;
            if (shown) CurrentPage.SendDisappearing();
            foreach (var p in _stack.Skip(1).ToList()) { _stack.Remove(p); RemoveLogicalChild(p); }
            OnPropertyChanged(nameof(CurrentPage));
            if (shown) CurrentPage.SendAppearing();
            return Task.CompletedTask;
        }

        sealed class StackNavigation : NavigationProxy
        {
            readonly NavigationPage _owner;
            public StackNavigation(NavigationPage owner) { _owner = owner; }
            public override IReadOnlyList<Page> NavigationStack => _owner._stack.AsReadOnly();
            protected override Task OnPushAsync(Page page, bool animated) => _owner.PushAsync(page);
            protected override Task<Page> OnPopAsync(bool animated) => _owner.PopAsync();
            protected override Task OnPopToRootAsync(bool animated) => _owner.PopToRootAsync();
            protected override void OnInsertPageBefore(Page page, Page before)
            {
                // Only a missing before page is refused here. Xamarin.Forms also throws
                // ArgumentNullException for a null page or before, and ArgumentException for a
                // page already in the navigation stack.
                int i = _owner._stack.IndexOf(before);
                if (i < 0) throw new ArgumentException("before must be a child of the NavigationPage", nameof(before));
                _owner._stack.Insert(i, page);
                _owner.InsertLogicalChild(i, page);
            }
            protected override void OnRemovePage(Page page)
            {
                // Removing the current page pops it. When that page is the root and the only page,
                // PopPage returns null and nothing happens, whereas Xamarin.Forms throws
                // InvalidOperationException. A page not in the stack is skipped silently here,
                // whereas Xamarin.Forms throws ArgumentException.
                if (ReferenceEquals(page, _owner.CurrentPage)) { _owner.PopPage(); return; }
                if (_owner._stack.Remove(page)) _owner.RemoveLogicalChild(page);
            }
        }
    }

    [ContentProperty(nameof(Children))]
    public abstract class MultiPage<T> : Page, IPageContainer<T> where T : Page
    {
        readonly ObservableCollection<T> _children = new ObservableCollection<T>();
        T _current;

        protected MultiPage()
        {
            _children.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (T p in e.OldItems) RemoveLogicalChild(p);
                if (e.NewItems != null) foreach (T p in e.NewItems) AddLogicalChild(p);
                if (e.Action == NotifyCollectionChangedAction.Reset) foreach (var p in LogicalChildren.OfType<T>().ToList()) if (!_children.Contains(p)) RemoveLogicalChild(p);
                if (_current == null || !_children.Contains(_current)) CurrentPage = _children.FirstOrDefault();
            };
        }

        public IList<T> Children => _children;

        public T CurrentPage
        {
            get => _current;
            set
            {
                if (ReferenceEquals(_current, value)) return;
                OnPropertyChanging();
                var shown = HasAppeared;
                if (shown) _current?.SendDisappearing();
                _current = value;
                OnPropertyChanged();
                if (shown) _current?.SendAppearing();
                OnCurrentPageChanged();
            }
        }

        protected virtual void OnCurrentPageChanged() { }
    }

    public partial class TabbedPage : MultiPage<Page>
    {
        public static readonly BindableProperty BarBackgroundColorProperty = BindableProperty.Create(nameof(BarBackgroundColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public static readonly BindableProperty BarTextColorProperty = BindableProperty.Create(nameof(BarTextColor), typeof(Color), typeof(TabbedPage), Color.Default);
        public Color BarBackgroundColor { get => (Color)GetValue(BarBackgroundColorProperty); set => SetValue(BarBackgroundColorProperty, value); }
        public Color BarTextColor { get => (Color)GetValue(BarTextColorProperty); set => SetValue(BarTextColorProperty, value); }
    }
}
