// Stands in for Xamarin.Forms (no rendering): Shell with its items, routes and GoToAsync (absolute //, ///, relative,
// "..", query strings applied through [QueryProperty]), the shell's navigation stack and its
// attached properties (kept as plain values).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class QueryPropertyAttribute : Attribute
    {
        public QueryPropertyAttribute(string name, string queryId) { Name = name; QueryId = queryId; }
        public string Name { get; }
        public string QueryId { get; }
    }

    public static class Routing
    {
        public static readonly BindableProperty RouteProperty = BindableProperty.CreateAttached("Route", typeof(string), typeof(Routing), null);
        static readonly Dictionary<string, Func<Element>> s_routes = new Dictionary<string, Func<Element>>(StringComparer.Ordinal);
        static int s_implicit;

        internal const string ImplicitPrefix = "IMPL_";
        internal const string DefaultPrefix = "D_FAULT_";

        public static string GetRoute(BindableObject obj) => (string)obj.GetValue(RouteProperty);
        public static void SetRoute(Element obj, string value) => obj.SetValue(RouteProperty, value);
        internal static string GenerateImplicitRoute(string source) => ImplicitPrefix + source;
        internal static string GenerateDefault(Element e) => DefaultPrefix + e.GetType().Name + (s_implicit++);
        internal static bool IsImplicit(string route) => route == null || route.StartsWith(ImplicitPrefix) || route.StartsWith(DefaultPrefix);

        public static void RegisterRoute(string route, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            Register(route, () => (Element)Activator.CreateInstance(type));
        }

        static void Register(string route, Func<Element> create)
        {
            if (string.IsNullOrWhiteSpace(route)) throw new ArgumentNullException(nameof(route), "Route cannot be an empty string");
            // Any '/' is rejected here, so a route of several segments, such as a detail route
            // registered under a parent route, cannot be registered; Xamarin.Forms accepts such
            // routes.
            if (route.Contains("/")) throw new ArgumentException($"Route contains invalid characters in \"{route}\"");
            lock (s_routes) s_routes[route] = create;
        }

        internal static bool IsRegistered(string route) { lock (s_routes) return s_routes.ContainsKey(route); }

        /// <summary>Drops every registered route (for tests that start the app again in one process).</summary>
        public static void Clear() { lock (s_routes) s_routes.Clear(); }

        public static Element GetOrCreateContent(string route)
        {
            Func<Element> f;
            lock (s_routes) if (!s_routes.TryGetValue(route, out f)) return null;
            var e = f();
            if (e != null) SetRoute(e, route);
            return e;
        }
    }

    public enum FlyoutBehavior { Disabled, Flyout, Locked }
    public enum FlyoutDisplayOptions { AsSingleItem, AsMultipleItems }
    [Flags] public enum PresentationMode { NotAnimated = 1, Animated = 1 << 1, Modal = 1 << 2, ModalAnimated = Animated | Modal, ModalNotAnimated = NotAnimated | Modal }

    public class ShellNavigationState
    {
        readonly string _text;
        public ShellNavigationState() { }
        public ShellNavigationState(string location) { _text = location ?? ""; }
        public ShellNavigationState(Uri location) { _text = location?.OriginalString ?? ""; }
        public Uri Location => new Uri(_text, UriKind.RelativeOrAbsolute);
        public static implicit operator ShellNavigationState(string value) => new ShellNavigationState(value);
        public static implicit operator ShellNavigationState(Uri uri) => new ShellNavigationState(uri);
        public override string ToString() => _text;
    }

    /// <summary>Items of a shell level. Adding a lower-level element (a ShellContent in a FlyoutItem, a page in a
    /// ShellContent's place...) wraps it the way Xamarin.Forms' implicit conversions do.</summary>
    public sealed class ShellElementCollection<T> : Collection<T>, IList where T : BaseShellItem
    {
        readonly Element _owner;
        readonly Func<object, T> _wrap;
        internal event Action<T> Added;
        public ShellElementCollection(Element owner, Func<object, T> wrap) { _owner = owner; _wrap = wrap; }

        int IList.Add(object value) { Add(value as T ?? _wrap(value)); return Count - 1; }
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item ?? throw new ArgumentNullException(nameof(item)));
            _owner.AddLogicalChild(item);
            Added?.Invoke(item);
        }
        protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); _owner.RemoveLogicalChild(item); }
        protected override void ClearItems() { foreach (var i in this.ToList()) _owner.RemoveLogicalChild(i); base.ClearItems(); }
    }

    public class BaseShellItem : Element
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BaseShellItem), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(BaseShellItem), null);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(BaseShellItem), true);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BaseShellItem), true);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }

        /// <summary>The route of this element (a generated implicit one when none was given).</summary>
        public string Route
        {
            get { var r = Routing.GetRoute(this); if (r == null) { r = Routing.GenerateDefault(this); Routing.SetRoute(this, r); } return r; }
            set => Routing.SetRoute(this, value);
        }
    }

    [ContentProperty(nameof(Content))]
    public class ShellContent : BaseShellItem
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(ShellContent), null,
            propertyChanged: (b, o, n) => ((ShellContent)b).ContentChanged(o, n));
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(ShellContent), null);

        Page _page;

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }

        void ContentChanged(object old, object now)
        {
            if (old is Page op && ReferenceEquals(op.Parent, this)) RemoveLogicalChild(op);
            _page = now as Page;
            if (_page != null) AddLogicalChild(_page);
        }

        /// <summary>The page of this content, built from ContentTemplate the first time it is needed (once, also when a test
        /// reads the shown page while the app is building it on another thread).</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public Page GetOrCreateContent()
        {
            if (_page != null) return _page;
            var made = ContentTemplate?.CreateContent() ?? Content;
            if (made is Page p) { _page = p; if (!ReferenceEquals(p.Parent, this)) AddLogicalChild(p); }
            else if (made != null) throw new InvalidOperationException("ShellContent's ContentTemplate must create a Page");
            return _page;
        }

        public static implicit operator ShellContent(TemplatedPage page)
        {
            var c = new ShellContent { Route = Routing.GenerateImplicitRoute(page.GetType().Name), Content = page };
            c.SetBinding(TitleProperty, new Binding(nameof(Page.Title), BindingMode.OneWay, source: page));
            return c;
        }
    }

    [ContentProperty(nameof(Items))]
    public class ShellSection : ShellGroupItem
    {
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(ShellContent), typeof(ShellSection), null, BindingMode.TwoWay);
        internal readonly List<Page> PushedStack = new List<Page>();

        public ShellSection()
        {
            var items = new ShellElementCollection<ShellContent>(this, o => o is TemplatedPage p ? (ShellContent)p : throw new ArgumentException($"{o} cannot be a ShellContent"));
            items.Added += c => { if (CurrentItem == null) CurrentItem = c; };
            Items = items;
        }

        public IList<ShellContent> Items { get; }
        public ShellContent CurrentItem { get => (ShellContent)GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }

        /// <summary>The pages shown in this section: the current content's page, then the pushed ones.</summary>
        public IReadOnlyList<Page> Stack
        {
            get
            {
                var l = new List<Page>();
                var root = CurrentItem?.GetOrCreateContent();
                if (root != null) l.Add(root);
                l.AddRange(PushedStack);
                return l;
            }
        }

        internal Page DisplayedPage => PushedStack.Count > 0 ? PushedStack[PushedStack.Count - 1] : CurrentItem?.GetOrCreateContent();

        internal void Push(Page page) { PushedStack.Add(page); AddLogicalChild(page); }
        internal Page Pop()
        {
            if (PushedStack.Count == 0) return null;
            var p = PushedStack[PushedStack.Count - 1];
            PushedStack.RemoveAt(PushedStack.Count - 1);
            RemoveLogicalChild(p);
            return p;
        }
        internal void PopToRoot() { while (PushedStack.Count > 0) Pop(); }

        public static implicit operator ShellSection(ShellContent shellContent)
        {
            var s = new ShellSection { Route = Routing.GenerateImplicitRoute(shellContent.Route) };
            s.Items.Add(shellContent);
            s.SetBinding(TitleProperty, new Binding(nameof(Title), BindingMode.OneWay, source: shellContent));
            s.SetBinding(IconProperty, new Binding(nameof(Icon), BindingMode.OneWay, source: shellContent));
            return s;
        }
        public static implicit operator ShellSection(TemplatedPage page) => (ShellContent)page;
    }

    public class Tab : ShellSection { }

    public class ShellGroupItem : BaseShellItem
    {
        public static readonly BindableProperty FlyoutDisplayOptionsProperty = BindableProperty.Create(nameof(FlyoutDisplayOptions), typeof(FlyoutDisplayOptions), typeof(ShellGroupItem), FlyoutDisplayOptions.AsSingleItem);
        public FlyoutDisplayOptions FlyoutDisplayOptions { get => (FlyoutDisplayOptions)GetValue(FlyoutDisplayOptionsProperty); set => SetValue(FlyoutDisplayOptionsProperty, value); }
    }

    [ContentProperty(nameof(Items))]
    public class ShellItem : ShellGroupItem
    {
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(ShellSection), typeof(ShellItem), null, BindingMode.TwoWay);

        public ShellItem()
        {
            var items = new ShellElementCollection<ShellSection>(this, o => o switch
            {
                ShellContent c => (ShellSection)c,
                TemplatedPage p => (ShellSection)p,
                _ => throw new ArgumentException($"{o} cannot be a ShellSection"),
            });
            items.Added += s => { if (CurrentItem == null) CurrentItem = s; };
            Items = items;
        }

        public IList<ShellSection> Items { get; }
        public ShellSection CurrentItem { get => (ShellSection)GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }

        public static implicit operator ShellItem(ShellSection shellSection)
        {
            var i = new ShellItem { Route = Routing.GenerateImplicitRoute(shellSection.Route) };
            i.Items.Add(shellSection);
            i.SetBinding(TitleProperty, new Binding(nameof(Title), BindingMode.OneWay, source: shellSection));
            i.SetBinding(IconProperty, new Binding(nameof(Icon), BindingMode.OneWay, source: shellSection));
            return i;
        }
        public static implicit operator ShellItem(ShellContent shellContent) => (ShellSection)shellContent;
        public static implicit operator ShellItem(TemplatedPage page) => (ShellSection)(ShellContent)page;
    }

    public class FlyoutItem : ShellItem
    {
        public FlyoutItem() { FlyoutDisplayOptions = FlyoutDisplayOptions.AsSingleItem; }
    }

    public class TabBar : ShellItem { }

    [ContentProperty(nameof(Items))]
    public class Shell : Page, IPageContainer<Page>
    {
        // attached properties (plain values: nothing is drawn)
        public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.CreateAttached("NavBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty TabBarIsVisibleProperty = BindableProperty.CreateAttached("TabBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(Shell), null,
            propertyChanged: (b, o, n) => { if (b is Element owner) { if (o is View ov && ReferenceEquals(ov.Parent, owner)) owner.RemoveLogicalChild(ov); if (n is View nv) { nv.Parent?.RemoveLogicalChild(nv); owner.AddLogicalChild(nv); } } });
        public static readonly BindableProperty FlyoutBehaviorProperty = BindableProperty.CreateAttached("FlyoutBehavior", typeof(FlyoutBehavior), typeof(Shell), FlyoutBehavior.Flyout);
        public static readonly BindableProperty PresentationModeProperty = BindableProperty.CreateAttached("PresentationMode", typeof(PresentationMode), typeof(Shell), PresentationMode.Animated);
        public static readonly new BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty ForegroundColorProperty = BindableProperty.CreateAttached("ForegroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TitleColorProperty = BindableProperty.CreateAttached("TitleColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.CreateAttached("DisabledColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty UnselectedColorProperty = BindableProperty.CreateAttached("UnselectedColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarBackgroundColorProperty = BindableProperty.CreateAttached("TabBarBackgroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarForegroundColorProperty = BindableProperty.CreateAttached("TabBarForegroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarTitleColorProperty = BindableProperty.CreateAttached("TabBarTitleColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarUnselectedColorProperty = BindableProperty.CreateAttached("TabBarUnselectedColor", typeof(Color), typeof(Shell), Color.Default);

        public static bool GetNavBarIsVisible(BindableObject obj) => (bool)obj.GetValue(NavBarIsVisibleProperty);
        public static void SetNavBarIsVisible(BindableObject obj, bool value) => obj.SetValue(NavBarIsVisibleProperty, value);
        public static bool GetTabBarIsVisible(BindableObject obj) => (bool)obj.GetValue(TabBarIsVisibleProperty);
        public static void SetTabBarIsVisible(BindableObject obj, bool value) => obj.SetValue(TabBarIsVisibleProperty, value);
        public static View GetTitleView(BindableObject obj) => (View)obj.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject obj, View value) => obj.SetValue(TitleViewProperty, value);
        public static FlyoutBehavior GetFlyoutBehavior(BindableObject obj) => (FlyoutBehavior)obj.GetValue(FlyoutBehaviorProperty);
        public static void SetFlyoutBehavior(BindableObject obj, FlyoutBehavior value) => obj.SetValue(FlyoutBehaviorProperty, value);
        public static PresentationMode GetPresentationMode(BindableObject obj) => (PresentationMode)obj.GetValue(PresentationModeProperty);
        public static void SetPresentationMode(BindableObject obj, PresentationMode value) => obj.SetValue(PresentationModeProperty, value);
        public static Color GetBackgroundColor(BindableObject obj) => (Color)obj.GetValue(BackgroundColorProperty);
        public static void SetBackgroundColor(BindableObject obj, Color value) => obj.SetValue(BackgroundColorProperty, value);

        // own properties
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(ShellItem), typeof(Shell), null, BindingMode.TwoWay);
        public static readonly BindableProperty FlyoutHeaderProperty = BindableProperty.Create(nameof(FlyoutHeader), typeof(object), typeof(Shell), null,
            propertyChanged: (b, o, n) => ((Shell)b).Attach(o, n));
        public static readonly BindableProperty FlyoutFooterProperty = BindableProperty.Create(nameof(FlyoutFooter), typeof(object), typeof(Shell), null,
            propertyChanged: (b, o, n) => ((Shell)b).Attach(o, n));
        public static readonly BindableProperty FlyoutBackgroundColorProperty = BindableProperty.Create(nameof(FlyoutBackgroundColor), typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Shell), null);

        readonly ShellNavigation _navigation;
        readonly HashSet<Page> _routeModals = new HashSet<Page>();

        public Shell()
        {
            _navigation = new ShellNavigation(this);
            var items = new ShellElementCollection<ShellItem>(this, o => o switch
            {
                ShellSection s => (ShellItem)s,
                ShellContent c => (ShellItem)c,
                TemplatedPage p => (ShellItem)p,
                _ => throw new ArgumentException($"{o} cannot be a ShellItem"),
            });
            items.Added += i => { if (CurrentItem == null && i.IsVisible) SetValueCore(CurrentItemProperty, i, true); };
            Items = items;
        }

        public static Shell Current => Application.Current?.MainPage as Shell;

        public IList<ShellItem> Items { get; }
        public ShellItem CurrentItem { get => (ShellItem)GetValue(CurrentItemProperty); set => Switch(() => SetValue(CurrentItemProperty, value)); }
        public object FlyoutHeader { get => GetValue(FlyoutHeaderProperty); set => SetValue(FlyoutHeaderProperty, value); }
        public object FlyoutFooter { get => GetValue(FlyoutFooterProperty); set => SetValue(FlyoutFooterProperty, value); }
        public Color FlyoutBackgroundColor { get => (Color)GetValue(FlyoutBackgroundColorProperty); set => SetValue(FlyoutBackgroundColorProperty, value); }
        public FlyoutBehavior FlyoutBehavior { get => GetFlyoutBehavior(this); set => SetFlyoutBehavior(this, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public new Color BackgroundColor { get => GetBackgroundColor(this); set => SetBackgroundColor(this, value); }

        /// <summary>The page shown inside the shell: the current section's top page.</summary>
        public Page CurrentPage => CurrentItem?.CurrentItem?.DisplayedPage;

        public ShellNavigationState CurrentState => new ShellNavigationState(Location());

        public new INavigation Navigation => _navigation;
        internal INavigation ShellNavigationImpl => _navigation;

        void Attach(object old, object now)
        {
            if (old is Element oe && ReferenceEquals(oe.Parent, this)) RemoveLogicalChild(oe);
            if (now is Element ne) AddLogicalChild(ne);
        }

        string Location()
        {
            var parts = new List<string>();
            var item = CurrentItem; var sec = item?.CurrentItem; var content = sec?.CurrentItem;
            foreach (var e in new BaseShellItem[] { item, sec, content })
                if (e != null && !Routing.IsImplicit(e.Route)) parts.Add(e.Route);
            if (sec != null) parts.AddRange(sec.PushedStack.Select(p => Routing.GetRoute(p) ?? p.GetType().Name));
            return "//" + string.Join("/", parts);
        }

        /// <summary>Runs a change of what the shell shows and fires Disappearing/Appearing on the pages that stop/start being shown.</summary>
        void Switch(Action change)
        {
            var before = HasAppeared ? CurrentPage : null;
            change();
            var after = CurrentPage;
            if (HasAppeared && !ReferenceEquals(before, after)) { before?.SendDisappearing(); after?.SendAppearing(); }
        }

        public Task GoToAsync(ShellNavigationState state) => GoToAsync(state, true);

        /// <summary>
        /// Unlike Xamarin.Forms' Shell, this raises no Navigating or Navigated events and nothing
        /// can cancel it; animate is ignored, and the task completes once the pages are pushed.
        /// </summary>
        public async Task GoToAsync(ShellNavigationState state, bool animate)
        {
            var text = state?.ToString() ?? throw new ArgumentNullException(nameof(state));
            var query = new Dictionary<string, string>();
            int q = text.IndexOf('?');
            if (q >= 0)
            {
                foreach (var pair in text.Substring(q + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    var k = eq < 0 ? pair : pair.Substring(0, eq);
                    query[Uri.UnescapeDataString(k)] = eq < 0 ? "" : pair.Substring(eq + 1);
                }
                text = text.Substring(0, q);
            }
            if (text.StartsWith("app://", StringComparison.OrdinalIgnoreCase)) text = "//" + text.Substring(6).Split(new[] { '/' }, 2).ElementAtOrDefault(1);
            bool absolute = text.StartsWith("//");
            var segments = text.Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();

            if (absolute)
            {
                var (item, section, content, used) = Resolve(segments) ?? throw new ArgumentException($"unable to figure out route for: {state}", nameof(state));
                var rest = segments.Skip(used).Select(CreateRoutePage).ToList();
                var app = Application.Current;
                // an absolute route replaces what was pushed, modals included
                foreach (var m in _routeModals.ToList()) if (app != null && app.ModalStackInternal.Contains(m)) { _routeModals.Remove(m); await app.PopModal(); }
                Switch(() =>
                {
                    SetValueCore(CurrentItemProperty, item, true);
                    item.SetValue(ShellItem.CurrentItemProperty, section);
                    section.SetValue(ShellSection.CurrentItemProperty, content);
                    section.PopToRoot();
                    if (rest.Count == 0) ApplyQuery(content.GetOrCreateContent(), query);
                    foreach (var p in rest.Where(p => !IsModal(p))) section.Push(p);
                    if (rest.Count > 0 && !IsModal(rest[rest.Count - 1])) ApplyQuery(rest[rest.Count - 1], query);
                });
                await PushModals(rest, query);
                return;
            }

            var sec = CurrentItem?.CurrentItem ?? throw new InvalidOperationException("The shell has no current section");
            var pages = new List<Page>();
            int pops = 0;
            foreach (var seg in segments)
            {
                if (seg == "..") { if (pages.Count > 0) pages.RemoveAt(pages.Count - 1); else pops++; continue; }
                if (seg == ".") continue;
                if (!Routing.IsRegistered(seg))
                {
                    if (Resolve(new List<string> { seg }) != null)
                        throw new ArgumentException($"Relative routing to shell elements is currently not supported. Try prefixing your uri with ///: ///{text}");
                    throw new ArgumentException($"unable to figure out route for: {state}", nameof(state));
                }
                pages.Add(CreateRoutePage(seg));
            }
            for (int i = 0; i < pops; i++)
            {
                var app = Application.Current;
                var top = app?.ModalStackInternal.LastOrDefault();
                if (top != null && _routeModals.Remove(top)) { await app.PopModal(); continue; }
                Switch(() => sec.Pop());
            }
            var last = pages.LastOrDefault();
            if (last != null && !IsModal(last)) ApplyQuery(last, query);
            var stackPages = pages.Where(p => !IsModal(p)).ToList();
            if (stackPages.Count > 0) Switch(() => { foreach (var p in stackPages) sec.Push(p); });
            else if (pages.Count == 0 && pops > 0) ApplyQuery(CurrentPage, query);
            await PushModals(pages, query);
        }

        static bool IsModal(Page p) => (GetPresentationMode(p) & PresentationMode.Modal) == PresentationMode.Modal;

        async Task PushModals(List<Page> pages, Dictionary<string, string> query)
        {
            var modals = pages.Where(IsModal).ToList();
            if (modals.Count == 0) return;
            ApplyQuery(modals[modals.Count - 1], query);
            foreach (var m in modals) { _routeModals.Add(m); await Application.Current.PushModal(m); }
        }

        static Page CreateRoutePage(string route)
        {
            var e = Routing.GetOrCreateContent(route) ?? throw new ArgumentException($"unable to figure out route for: {route}");
            return e as Page ?? throw new InvalidOperationException($"The route \"{route}\" does not make a Page");
        }

        /// <summary>Finds the (item, section, content) that the leading segments name; levels without a matching segment
        /// (implicit ones, or ones the route leaves out) are skipped. Returns how many segments were used.</summary>
        (ShellItem, ShellSection, ShellContent, int)? Resolve(List<string> segments)
        {
            (ShellItem, ShellSection, ShellContent, int, int)? best = null;
            foreach (var item in Items)
                foreach (var sec in item.Items)
                    foreach (var content in sec.Items)
                    {
                        int pos = 0, deepest = -1, level = 0;
                        foreach (var e in new BaseShellItem[] { item, sec, content })
                        {
                            if (pos < segments.Count && e.Route == segments[pos]) { pos++; deepest = level; }
                            level++;
                        }
                        if (pos == 0) continue;
                        // when only an upper level was named, the current (or first) lower ones are meant
                        int fit = (deepest < 1 && !ReferenceEquals(item.CurrentItem, sec) ? 1 : 0) + (deepest < 2 && !ReferenceEquals(sec.CurrentItem, content) ? 1 : 0);
                        if (best == null || pos > best.Value.Item4 || (pos == best.Value.Item4 && fit < best.Value.Item5))
                            best = (item, sec, content, pos, fit);
                    }
            if (best == null) return null;
            return (best.Value.Item1, best.Value.Item2, best.Value.Item3, best.Value.Item4);
        }

        /// <summary>Hands the query's values to the [QueryProperty] properties of the page and of its BindingContext.</summary>
        internal static void ApplyQuery(Page page, IDictionary<string, string> query)
        {
            // Only [QueryProperty] is honoured: a page or BindingContext that implements
            // IQueryAttributable, which Xamarin.Forms calls with the whole query, receives nothing
            // in this stub.
            if (page == null || query.Count == 0) return;
            foreach (var target in new object[] { page, page.BindingContext }.Where(t => t != null).Distinct())
            {
                foreach (var attr in target.GetType().GetCustomAttributes<QueryPropertyAttribute>(true))
                {
                    if (!query.TryGetValue(attr.QueryId, out var raw)) continue;
                    PropertyInfo prop = null;
                    for (var t = target.GetType(); t != null && prop == null; t = t.BaseType)
                        prop = t.GetProperty(attr.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    _ = prop ?? throw new InvalidOperationException($"[QueryProperty] names a missing property {attr.Name} on {target.GetType().Name}");
                    prop.SetValue(target, Internals.TypeConversion.ConvertTo(Uri.UnescapeDataString(raw), prop.PropertyType));
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            var page = CurrentPage;
            if (page != null && page.SendBackButtonPressed()) return true;
            var sec = CurrentItem?.CurrentItem;
            if (sec != null && sec.PushedStack.Count > 0) { Switch(() => sec.Pop()); return true; }
            return false;
        }

        sealed class ShellNavigation : NavigationProxy
        {
            readonly Shell _shell;
            public ShellNavigation(Shell shell) { _shell = shell; }
            ShellSection Section => _shell.CurrentItem?.CurrentItem ?? throw new InvalidOperationException("The shell has no current section");
            public override IReadOnlyList<Page> NavigationStack => _shell.CurrentItem?.CurrentItem?.Stack ?? Array.Empty<Page>();
            protected override Task OnPushAsync(Page page, bool animated)
            {
                if (page == null) throw new ArgumentNullException(nameof(page));
                _shell.Switch(() => Section.Push(page));
                return Task.CompletedTask;
            }
            protected override Task<Page> OnPopAsync(bool animated)
            {
                Page popped = null;
                _shell.Switch(() => popped = Section.Pop());
                return Task.FromResult(popped);
            }
            protected override Task OnPopToRootAsync(bool animated) { _shell.Switch(() => Section.PopToRoot()); return Task.CompletedTask; }
            protected override void OnInsertPageBefore(Page page, Page before)
            {
                var s = Section; int i = s.PushedStack.IndexOf(before);
                if (i < 0) throw new ArgumentException("before must be in the navigation stack", nameof(before));
                s.PushedStack.Insert(i, page); s.AddLogicalChild(page);
            }
            protected override void OnRemovePage(Page page)
            {
                var s = Section;
                if (ReferenceEquals(s.PushedStack.LastOrDefault(), page)) { _shell.Switch(() => s.Pop()); return; }
                if (s.PushedStack.Remove(page)) s.RemoveLogicalChild(page);
            }
        }
    }
}
