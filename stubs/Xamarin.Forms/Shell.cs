// Stands in for Xamarin.Forms (no rendering): Shell with its items, routes and GoToAsync (absolute //, ///, relative,
// "..", query strings applied through [QueryProperty]/IQueryAttributable), the shell's navigation stack and its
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

    public interface IQueryAttributable
    {
        void ApplyQueryAttributes(IDictionary<string, string> query);
    }

    public abstract class RouteFactory
    {
        public abstract Element GetOrCreate();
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
        public static string FormatRoute(string route) => route;
        public static string FormatRoute(List<string> segments) => string.Join("/", segments);

        internal static string GenerateImplicitRoute(string source) => ImplicitPrefix + source;
        internal static string GenerateDefault(Element e) => DefaultPrefix + e.GetType().Name + (s_implicit++);
        internal static bool IsImplicit(string route) => route == null || route.StartsWith(ImplicitPrefix) || route.StartsWith(DefaultPrefix);

        public static void RegisterRoute(string route, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            Register(route, () => (Element)Activator.CreateInstance(type));
        }

        public static void RegisterRoute(string route, RouteFactory factory)
        {
            if (factory == null) throw new ArgumentNullException(nameof(factory));
            Register(route, factory.GetOrCreate);
        }

        static void Register(string route, Func<Element> create)
        {
            if (string.IsNullOrWhiteSpace(route)) throw new ArgumentNullException(nameof(route), "Route cannot be an empty string");
            if (route.Contains("/")) throw new ArgumentException($"Route contains invalid characters in \"{route}\"");
            lock (s_routes) s_routes[route] = create;
        }

        public static void UnRegisterRoute(string route) { lock (s_routes) s_routes.Remove(route); }
        public static void Clear() { lock (s_routes) s_routes.Clear(); }
        internal static bool IsRegistered(string route) { lock (s_routes) return s_routes.ContainsKey(route); }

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
    public enum FlyoutHeaderBehavior { Default, Fixed, Scroll, CollapseOnScroll }
    [Flags] public enum PresentationMode { NotAnimated = 1, Animated = 1 << 1, Modal = 1 << 2, ModalAnimated = Animated | Modal, ModalNotAnimated = NotAnimated | Modal }
    public enum ShellNavigationSource { Unknown, Push, Pop, PopToRoot, Insert, Remove, ShellItemChanged, ShellSectionChanged, ShellContentChanged }

    public class ShellNavigationState
    {
        public ShellNavigationState() { }
        public ShellNavigationState(string location) { Location = new Uri(location ?? "", UriKind.RelativeOrAbsolute); }
        public ShellNavigationState(Uri location) { Location = location; }
        public Uri Location { get; set; }
        public static implicit operator ShellNavigationState(string value) => new ShellNavigationState(value);
        public static implicit operator ShellNavigationState(Uri uri) => new ShellNavigationState(uri);
        public override string ToString() => Location?.OriginalString ?? "";
    }

    public class ShellNavigatingEventArgs : EventArgs
    {
        public ShellNavigatingEventArgs(ShellNavigationState current, ShellNavigationState target, ShellNavigationSource source, bool canCancel)
        { Current = current; Target = target; Source = source; CanCancel = canCancel; }
        public ShellNavigationState Current { get; }
        public ShellNavigationState Target { get; }
        public ShellNavigationSource Source { get; }
        public bool CanCancel { get; }
        public bool Cancelled { get; private set; }
        public bool Cancel() { if (!CanCancel) return false; Cancelled = true; return true; }
    }

    public class ShellNavigatedEventArgs : EventArgs
    {
        public ShellNavigatedEventArgs(ShellNavigationState previous, ShellNavigationState current, ShellNavigationSource source) { Previous = previous; Current = current; Source = source; }
        public ShellNavigationState Previous { get; }
        public ShellNavigationState Current { get; }
        public ShellNavigationSource Source { get; }
    }

    public class BackButtonBehavior : BindableObject
    {
        public System.Windows.Input.ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public ImageSource IconOverride { get; set; }
        public bool IsEnabled { get; set; } = true;
        public string TextOverride { get; set; }
    }

    /// <summary>Items of a shell level. Adding a lower-level element (a ShellContent in a FlyoutItem, a page in a
    /// ShellContent's place...) wraps it the way Xamarin.Forms' implicit conversions do.</summary>
    public sealed class ShellElementCollection<T> : IList<T>, IList where T : BaseShellItem
    {
        readonly Element _owner;
        readonly Func<object, T> _wrap;
        readonly List<T> _items = new List<T>();
        internal event Action<T> Added;
        public ShellElementCollection(Element owner, Func<object, T> wrap) { _owner = owner; _wrap = wrap; }

        public T this[int index] { get => _items[index]; set => throw new NotSupportedException(); }
        object IList.this[int index] { get => _items[index]; set => throw new NotSupportedException(); }
        public int Count => _items.Count;
        public bool IsReadOnly => false;
        bool IList.IsFixedSize => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;

        public void Add(T item) => Insert(_items.Count, item);
        int IList.Add(object value) { Add(value as T ?? _wrap(value)); return _items.Count - 1; }
        public void Insert(int index, T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            _items.Insert(index, item);
            _owner.AddLogicalChild(item);
            Added?.Invoke(item);
        }
        void IList.Insert(int index, object value) => Insert(index, value as T ?? _wrap(value));
        public bool Remove(T item) { if (!_items.Remove(item)) return false; _owner.RemoveLogicalChild(item); return true; }
        void IList.Remove(object value) { if (value is T t) Remove(t); }
        public void RemoveAt(int index) => Remove(_items[index]);
        public void Clear() { foreach (var i in _items.ToList()) Remove(i); }
        public bool Contains(T item) => _items.Contains(item);
        bool IList.Contains(object value) => value is T t && Contains(t);
        public int IndexOf(T item) => _items.IndexOf(item);
        int IList.IndexOf(object value) => value is T t ? IndexOf(t) : -1;
        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
        void ICollection.CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class BaseShellItem : Element
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BaseShellItem), null);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(BaseShellItem), null);
        public static readonly BindableProperty FlyoutIconProperty = BindableProperty.Create(nameof(FlyoutIcon), typeof(ImageSource), typeof(BaseShellItem), null);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(BaseShellItem), true);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BaseShellItem), true);
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(BaseShellItem), false);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public ImageSource FlyoutIcon { get => (ImageSource)GetValue(FlyoutIconProperty); set => SetValue(FlyoutIconProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsChecked => (bool)GetValue(IsCheckedProperty);

        /// <summary>The route of this element (a generated implicit one when none was given).</summary>
        public string Route
        {
            get { var r = Routing.GetRoute(this); if (r == null) { r = Routing.GenerateDefault(this); Routing.SetRoute(this, r); } return r; }
            set => Routing.SetRoute(this, value);
        }
        public IList<Style> StyleClass { get; set; }

        internal Shell Shell { get { for (Element e = Parent; e != null; e = e.Parent) if (e is Shell s) return s; return null; } }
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
        public MenuItemCollection MenuItems { get; } = new MenuItemCollection();

        void ContentChanged(object old, object now)
        {
            if (old is Page op && ReferenceEquals(op.Parent, this)) RemoveLogicalChild(op);
            _page = now as Page;
            if (_page != null) AddLogicalChild(_page);
        }

        /// <summary>The page of this content, built from ContentTemplate the first time it is needed.</summary>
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

    public class MenuItemCollection : ObservableCollection<MenuItem> { }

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
        public static readonly BindableProperty NavBarHasShadowProperty = BindableProperty.CreateAttached("NavBarHasShadow", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty TabBarIsVisibleProperty = BindableProperty.CreateAttached("TabBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(Shell), null,
            propertyChanged: (b, o, n) => { if (b is Element owner) { if (o is View ov && ReferenceEquals(ov.Parent, owner)) owner.RemoveLogicalChild(ov); if (n is View nv) { nv.Parent?.RemoveLogicalChild(nv); owner.AddLogicalChild(nv); } } });
        public static readonly BindableProperty FlyoutBehaviorProperty = BindableProperty.CreateAttached("FlyoutBehavior", typeof(FlyoutBehavior), typeof(Shell), FlyoutBehavior.Flyout);
        public static readonly BindableProperty PresentationModeProperty = BindableProperty.CreateAttached("PresentationMode", typeof(PresentationMode), typeof(Shell), PresentationMode.Animated);
        public static readonly BindableProperty BackButtonBehaviorProperty = BindableProperty.CreateAttached("BackButtonBehavior", typeof(BackButtonBehavior), typeof(Shell), null);
        public static readonly BindableProperty FlyoutItemIsVisibleProperty = BindableProperty.CreateAttached("FlyoutItemIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty SetPaddingInsetsProperty = BindableProperty.CreateAttached("SetPaddingInsets", typeof(bool), typeof(Shell), false);
        public static readonly new BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty ForegroundColorProperty = BindableProperty.CreateAttached("ForegroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TitleColorProperty = BindableProperty.CreateAttached("TitleColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.CreateAttached("DisabledColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty UnselectedColorProperty = BindableProperty.CreateAttached("UnselectedColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarBackgroundColorProperty = BindableProperty.CreateAttached("TabBarBackgroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarForegroundColorProperty = BindableProperty.CreateAttached("TabBarForegroundColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarDisabledColorProperty = BindableProperty.CreateAttached("TabBarDisabledColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarTitleColorProperty = BindableProperty.CreateAttached("TabBarTitleColor", typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty TabBarUnselectedColorProperty = BindableProperty.CreateAttached("TabBarUnselectedColor", typeof(Color), typeof(Shell), Color.Default);

        public static bool GetNavBarIsVisible(BindableObject obj) => (bool)obj.GetValue(NavBarIsVisibleProperty);
        public static void SetNavBarIsVisible(BindableObject obj, bool value) => obj.SetValue(NavBarIsVisibleProperty, value);
        public static bool GetNavBarHasShadow(BindableObject obj) => (bool)obj.GetValue(NavBarHasShadowProperty);
        public static void SetNavBarHasShadow(BindableObject obj, bool value) => obj.SetValue(NavBarHasShadowProperty, value);
        public static bool GetTabBarIsVisible(BindableObject obj) => (bool)obj.GetValue(TabBarIsVisibleProperty);
        public static void SetTabBarIsVisible(BindableObject obj, bool value) => obj.SetValue(TabBarIsVisibleProperty, value);
        public static View GetTitleView(BindableObject obj) => (View)obj.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject obj, View value) => obj.SetValue(TitleViewProperty, value);
        public static FlyoutBehavior GetFlyoutBehavior(BindableObject obj) => (FlyoutBehavior)obj.GetValue(FlyoutBehaviorProperty);
        public static void SetFlyoutBehavior(BindableObject obj, FlyoutBehavior value) => obj.SetValue(FlyoutBehaviorProperty, value);
        public static PresentationMode GetPresentationMode(BindableObject obj) => (PresentationMode)obj.GetValue(PresentationModeProperty);
        public static void SetPresentationMode(BindableObject obj, PresentationMode value) => obj.SetValue(PresentationModeProperty, value);
        public static BackButtonBehavior GetBackButtonBehavior(BindableObject obj) => (BackButtonBehavior)obj.GetValue(BackButtonBehaviorProperty);
        public static void SetBackButtonBehavior(BindableObject obj, BackButtonBehavior value) => obj.SetValue(BackButtonBehaviorProperty, value);
        public static bool GetFlyoutItemIsVisible(BindableObject obj) => (bool)obj.GetValue(FlyoutItemIsVisibleProperty);
        public static void SetFlyoutItemIsVisible(BindableObject obj, bool value) => obj.SetValue(FlyoutItemIsVisibleProperty, value);
        public static Color GetBackgroundColor(BindableObject obj) => (Color)obj.GetValue(BackgroundColorProperty);
        public static void SetBackgroundColor(BindableObject obj, Color value) => obj.SetValue(BackgroundColorProperty, value);
        public static Color GetForegroundColor(BindableObject obj) => (Color)obj.GetValue(ForegroundColorProperty);
        public static void SetForegroundColor(BindableObject obj, Color value) => obj.SetValue(ForegroundColorProperty, value);
        public static Color GetTitleColor(BindableObject obj) => (Color)obj.GetValue(TitleColorProperty);
        public static void SetTitleColor(BindableObject obj, Color value) => obj.SetValue(TitleColorProperty, value);
        public static Color GetDisabledColor(BindableObject obj) => (Color)obj.GetValue(DisabledColorProperty);
        public static void SetDisabledColor(BindableObject obj, Color value) => obj.SetValue(DisabledColorProperty, value);
        public static Color GetUnselectedColor(BindableObject obj) => (Color)obj.GetValue(UnselectedColorProperty);
        public static void SetUnselectedColor(BindableObject obj, Color value) => obj.SetValue(UnselectedColorProperty, value);
        public static Color GetTabBarBackgroundColor(BindableObject obj) => (Color)obj.GetValue(TabBarBackgroundColorProperty);
        public static void SetTabBarBackgroundColor(BindableObject obj, Color value) => obj.SetValue(TabBarBackgroundColorProperty, value);
        public static Color GetTabBarForegroundColor(BindableObject obj) => (Color)obj.GetValue(TabBarForegroundColorProperty);
        public static void SetTabBarForegroundColor(BindableObject obj, Color value) => obj.SetValue(TabBarForegroundColorProperty, value);
        public static Color GetTabBarTitleColor(BindableObject obj) => (Color)obj.GetValue(TabBarTitleColorProperty);
        public static void SetTabBarTitleColor(BindableObject obj, Color value) => obj.SetValue(TabBarTitleColorProperty, value);
        public static Color GetTabBarUnselectedColor(BindableObject obj) => (Color)obj.GetValue(TabBarUnselectedColorProperty);
        public static void SetTabBarUnselectedColor(BindableObject obj, Color value) => obj.SetValue(TabBarUnselectedColorProperty, value);

        // own properties
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(ShellItem), typeof(Shell), null, BindingMode.TwoWay);
        public static readonly BindableProperty FlyoutHeaderProperty = BindableProperty.Create(nameof(FlyoutHeader), typeof(object), typeof(Shell), null,
            propertyChanged: (b, o, n) => ((Shell)b).Attach(o, n));
        public static readonly BindableProperty FlyoutFooterProperty = BindableProperty.Create(nameof(FlyoutFooter), typeof(object), typeof(Shell), null,
            propertyChanged: (b, o, n) => ((Shell)b).Attach(o, n));
        public static readonly BindableProperty FlyoutHeaderTemplateProperty = BindableProperty.Create(nameof(FlyoutHeaderTemplate), typeof(DataTemplate), typeof(Shell), null);
        public static readonly BindableProperty FlyoutFooterTemplateProperty = BindableProperty.Create(nameof(FlyoutFooterTemplate), typeof(DataTemplate), typeof(Shell), null);
        public static readonly BindableProperty FlyoutHeaderBehaviorProperty = BindableProperty.Create(nameof(FlyoutHeaderBehavior), typeof(FlyoutHeaderBehavior), typeof(Shell), FlyoutHeaderBehavior.Default);
        public static readonly BindableProperty FlyoutBackgroundColorProperty = BindableProperty.Create(nameof(FlyoutBackgroundColor), typeof(Color), typeof(Shell), Color.Default);
        public static readonly BindableProperty FlyoutBackgroundImageProperty = BindableProperty.Create(nameof(FlyoutBackgroundImage), typeof(ImageSource), typeof(Shell), null);
        public static readonly BindableProperty FlyoutIsPresentedProperty = BindableProperty.Create(nameof(FlyoutIsPresented), typeof(bool), typeof(Shell), false, BindingMode.TwoWay);
        public static readonly BindableProperty FlyoutIconProperty = BindableProperty.Create(nameof(FlyoutIcon), typeof(ImageSource), typeof(Shell), null);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Shell), null);
        public static readonly BindableProperty MenuItemTemplateProperty = BindableProperty.Create(nameof(MenuItemTemplate), typeof(DataTemplate), typeof(Shell), null);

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
        public ShellItem CurrentItem { get => (ShellItem)GetValue(CurrentItemProperty); set => Switch(() => SetValue(CurrentItemProperty, value), ShellNavigationSource.ShellItemChanged); }
        public object FlyoutHeader { get => GetValue(FlyoutHeaderProperty); set => SetValue(FlyoutHeaderProperty, value); }
        public object FlyoutFooter { get => GetValue(FlyoutFooterProperty); set => SetValue(FlyoutFooterProperty, value); }
        public DataTemplate FlyoutHeaderTemplate { get => (DataTemplate)GetValue(FlyoutHeaderTemplateProperty); set => SetValue(FlyoutHeaderTemplateProperty, value); }
        public DataTemplate FlyoutFooterTemplate { get => (DataTemplate)GetValue(FlyoutFooterTemplateProperty); set => SetValue(FlyoutFooterTemplateProperty, value); }
        public FlyoutHeaderBehavior FlyoutHeaderBehavior { get => (FlyoutHeaderBehavior)GetValue(FlyoutHeaderBehaviorProperty); set => SetValue(FlyoutHeaderBehaviorProperty, value); }
        public Color FlyoutBackgroundColor { get => (Color)GetValue(FlyoutBackgroundColorProperty); set => SetValue(FlyoutBackgroundColorProperty, value); }
        public ImageSource FlyoutBackgroundImage { get => (ImageSource)GetValue(FlyoutBackgroundImageProperty); set => SetValue(FlyoutBackgroundImageProperty, value); }
        public bool FlyoutIsPresented { get => (bool)GetValue(FlyoutIsPresentedProperty); set => SetValue(FlyoutIsPresentedProperty, value); }
        public ImageSource FlyoutIcon { get => (ImageSource)GetValue(FlyoutIconProperty); set => SetValue(FlyoutIconProperty, value); }
        public FlyoutBehavior FlyoutBehavior { get => GetFlyoutBehavior(this); set => SetFlyoutBehavior(this, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate MenuItemTemplate { get => (DataTemplate)GetValue(MenuItemTemplateProperty); set => SetValue(MenuItemTemplateProperty, value); }
        public new Color BackgroundColor { get => GetBackgroundColor(this); set => SetBackgroundColor(this, value); }

        /// <summary>The page shown inside the shell: the current section's top page.</summary>
        public Page CurrentPage => CurrentItem?.CurrentItem?.DisplayedPage;

        public ShellNavigationState CurrentState => new ShellNavigationState(Location());

        public new INavigation Navigation => _navigation;
        internal INavigation ShellNavigationImpl => _navigation;

        public event EventHandler<ShellNavigatingEventArgs> Navigating;
        public event EventHandler<ShellNavigatedEventArgs> Navigated;
        protected virtual void OnNavigating(ShellNavigatingEventArgs args) { }
        protected virtual void OnNavigated(ShellNavigatedEventArgs args) { }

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
        void Switch(Action change, ShellNavigationSource source)
        {
            var before = HasAppeared ? CurrentPage : null;
            var from = CurrentState;
            change();
            var after = CurrentPage;
            if (HasAppeared && !ReferenceEquals(before, after)) { before?.SendDisappearing(); after?.SendAppearing(); }
            var args = new ShellNavigatedEventArgs(from, CurrentState, source);
            OnNavigated(args);
            Navigated?.Invoke(this, args);
        }

        bool RaiseNavigating(ShellNavigationState target, ShellNavigationSource source)
        {
            var args = new ShellNavigatingEventArgs(CurrentState, target, source, true);
            OnNavigating(args);
            Navigating?.Invoke(this, args);
            return !args.Cancelled;
        }

        public Task GoToAsync(ShellNavigationState state) => GoToAsync(state, true);

        public async Task GoToAsync(ShellNavigationState state, bool animate)
        {
            var text = state?.Location?.OriginalString ?? throw new ArgumentNullException(nameof(state));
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
            if (!RaiseNavigating(state, absolute ? ShellNavigationSource.ShellItemChanged : ShellNavigationSource.Push)) return;

            if (absolute)
            {
                var (item, section, content, used) = Resolve(segments) ?? throw new ArgumentException($"unable to figure out route for: {state.Location.OriginalString}", nameof(state));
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
                }, ShellNavigationSource.ShellItemChanged);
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
                    throw new ArgumentException($"unable to figure out route for: {state.Location.OriginalString}", nameof(state));
                }
                pages.Add(CreateRoutePage(seg));
            }
            for (int i = 0; i < pops; i++)
            {
                var app = Application.Current;
                var top = app?.ModalStackInternal.LastOrDefault();
                if (top != null && _routeModals.Remove(top)) { await app.PopModal(); continue; }
                Switch(() => sec.Pop(), ShellNavigationSource.Pop);
            }
            var last = pages.LastOrDefault();
            if (last != null && !IsModal(last)) ApplyQuery(last, query);
            var stackPages = pages.Where(p => !IsModal(p)).ToList();
            if (stackPages.Count > 0) Switch(() => { foreach (var p in stackPages) sec.Push(p); }, ShellNavigationSource.Push);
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

        /// <summary>Hands the query's values to the page and to its BindingContext: [QueryProperty] properties, or IQueryAttributable.</summary>
        internal static void ApplyQuery(Page page, IDictionary<string, string> query)
        {
            if (page == null || query.Count == 0) return;
            foreach (var target in new object[] { page, page.BindingContext }.Where(t => t != null).Distinct())
            {
                if (target is IQueryAttributable qa) qa.ApplyQueryAttributes(query.ToDictionary(k => k.Key, v => Uri.UnescapeDataString(v.Value)));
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
            if (sec != null && sec.PushedStack.Count > 0) { Switch(() => sec.Pop(), ShellNavigationSource.Pop); return true; }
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
                _shell.Switch(() => Section.Push(page), ShellNavigationSource.Push);
                return Task.CompletedTask;
            }
            protected override Task<Page> OnPopAsync(bool animated)
            {
                Page popped = null;
                _shell.Switch(() => popped = Section.Pop(), ShellNavigationSource.Pop);
                return Task.FromResult(popped);
            }
            protected override Task OnPopToRootAsync(bool animated) { _shell.Switch(() => Section.PopToRoot(), ShellNavigationSource.PopToRoot); return Task.CompletedTask; }
            protected override void OnInsertPageBefore(Page page, Page before)
            {
                var s = Section; int i = s.PushedStack.IndexOf(before);
                if (i < 0) throw new ArgumentException("before must be in the navigation stack", nameof(before));
                s.PushedStack.Insert(i, page); s.AddLogicalChild(page);
            }
            protected override void OnRemovePage(Page page)
            {
                var s = Section;
                if (ReferenceEquals(s.PushedStack.LastOrDefault(), page)) { _shell.Switch(() => s.Pop(), ShellNavigationSource.Remove); return; }
                if (s.PushedStack.Remove(page)) s.RemoveLogicalChild(page);
            }
        }
    }
}
