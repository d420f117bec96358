// Stands in for Xamarin.Forms (no rendering): Element, NameScope, VisualElement and View: the logical tree,
// BindingContext flowing down it, names, resources and the inert look properties.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public abstract class Element : BindableObject
    {
        readonly List<Element> _logicalChildren = new List<Element>();
        Element _parent;

        public Guid Id { get; } = Guid.NewGuid();
        public string StyleId { get; set; }

        public Element Parent
        {
            get => _parent;
            set
            {
                if (ReferenceEquals(_parent, value)) return;
                OnPropertyChanging();
                _parent = value;
                if (value != null) SetInheritedBindingContext(this, value.BindingContext);
                OnParentSet();
                ReapplyAncestorBindings(this);
                OnPropertyChanged();
                if (value != null && value.HasRenderer) AttachRenderers(this);
                else if (value == null && HasRenderer) DetachRenderers(this);
            }
        }

        /// <summary>The element whose ControlTemplate produced this element (source of {TemplateBinding}).</summary>
        public Element TemplatedParent { get; internal set; }

        /// <summary>The logical children, in order (a layout's Children, a ContentView's Content, a page's content...).</summary>
        public ReadOnlyCollection<Element> LogicalChildren => _logicalChildren.AsReadOnly();

        /// <summary>Every element below this one, depth first.</summary>
        public IEnumerable<Element> Descendants()
        {
            foreach (var c in _logicalChildren.ToList())
            {
                yield return c;
                foreach (var d in c.Descendants()) yield return d;
            }
        }

        /// <summary>Adds <paramref name="child"/> to the logical tree (sets its Parent, hands down the BindingContext).</summary>
        protected internal void AddLogicalChild(Element child)
        {
            if (child == null || _logicalChildren.Contains(child)) return;
            _logicalChildren.Add(child);
            child.Parent = this;
        }

        protected internal void InsertLogicalChild(int index, Element child)
        {
            if (child == null || _logicalChildren.Contains(child)) return;
            _logicalChildren.Insert(Math.Min(index, _logicalChildren.Count), child);
            child.Parent = this;
        }

        protected internal void RemoveLogicalChild(Element child)
        {
            if (child == null || !_logicalChildren.Remove(child)) return;
            if (ReferenceEquals(child.Parent, this)) child.Parent = null;
        }

        protected virtual void OnParentSet() { }

        protected override void OnBindingContextChanged()
        {
            foreach (var c in _logicalChildren.ToList())
            {
                SetInheritedBindingContext(c, BindingContext);
                if (c.IsSet(BindingContextProperty)) ReapplyAncestorBindings(c);   // RelativeSource bindings below may read this context
            }
            base.OnBindingContextChanged();
        }

        static void ReapplyAncestorBindings(Element e)
        {
            e.ReapplyBindings(b => b.NeedsAncestor);
            foreach (var c in e._logicalChildren.ToList()) ReapplyAncestorBindings(c);
        }

        // ---- the platform's renderer: set when the element is first shown, cleared when its page is taken away ----

        /// <summary>True while a (virtual) platform renderer exists for this element; each change raises PropertyChanged("Renderer"),
        /// as Xamarin.Forms does when a view joins or leaves the visual tree.</summary>
        public bool HasRenderer { get; private set; }

        internal static void AttachRenderers(Element e)
        {
            if (!e.HasRenderer) { e.HasRenderer = true; e.OnPropertyChanged("Renderer"); }
            foreach (var c in e._logicalChildren.ToList()) AttachRenderers(c);
        }

        internal static void DetachRenderers(Element e)
        {
            foreach (var c in e._logicalChildren.ToList()) DetachRenderers(c);
            if (e.HasRenderer) { e.HasRenderer = false; e.OnPropertyChanged("Renderer"); }
        }

        // ---- names (x:Name / x:Reference) ----

        /// <summary>The NameScope that holds this element's name: its own, or the nearest ancestor's.</summary>
        public INameScope GetNameScopeOrNearest()
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var ns = NameScope.GetNameScope(e);
                if (ns != null) return ns;
            }
            return null;
        }

        public object FindByName(string name) => GetNameScopeOrNearest()?.FindByName(name);

        // ---- resources ----

        /// <summary>Loader hook ({StaticResource}/{DynamicResource}): looks the key up in this element's Resources, then up the
        /// tree, then in Application.Current.Resources.</summary>
        public bool TryGetResource(string key, out object value)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                var rd = (e as VisualElement)?.ResourcesIfCreated ?? (e as Application)?.ResourcesIfCreated;
                if (rd != null && rd.TryGetValue(key, out value)) return true;
            }
            var app = Application.Current;
            if (app != null && !IsInTree(app) && app.ResourcesIfCreated != null && app.ResourcesIfCreated.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        bool IsInTree(Element e) { for (Element x = this; x != null; x = x.Parent) if (ReferenceEquals(x, e)) return true; return false; }

    }

    public enum FlowDirection { MatchParent, LeftToRight, RightToLeft }

    public class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        /// <summary>
        /// No coercion is attached here, so an Opacity below 0 or above 1 is stored as set;
        /// Xamarin.Forms clamps Opacity into the range 0 to 1.
        /// </summary>
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null);
        public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create(nameof(FlowDirection), typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent);

        ResourceDictionary _resources;

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
        public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public FlowDirection FlowDirection { get => (FlowDirection)GetValue(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }
        public IList<string> StyleClass { get; set; } = new List<string>();
        public IVisual Visual { get; set; }

        /// <summary>Nothing is laid out: Width and Height are the requested sizes (-1 when none).</summary>
        public double Width => WidthRequest;
        /// <summary>
        /// Xamarin.Forms fills Width and Height from its layout pass, so they can differ from the
        /// requests. Here they mirror the requests: a view with WidthRequest 120 and no
        /// HeightRequest reports Width 120 and Height -1 at once.
        /// </summary>
        public double Height => HeightRequest;

        public IList<Behavior> Behaviors => _behaviors ??= new AttachedCollection<Behavior>(this, (b, o) => b.AttachTo(o), (b, o) => b.DetachFrom(o));
        public IList<TriggerBase> Triggers => _triggers ??= new AttachedCollection<TriggerBase>(this, (t, o) => t.AttachTo(o), (t, o) => t.DetachFrom(o));
        AttachedCollection<Behavior> _behaviors;
        AttachedCollection<TriggerBase> _triggers;

        public ResourceDictionary Resources
        {
            get => _resources ??= new ResourceDictionary();
            set { _resources = value; OnPropertyChanged(); }
        }
        internal ResourceDictionary ResourcesIfCreated => _resources;

        /// <summary>False when this element or one of its ancestors is disabled: taps and clicks are then ignored.</summary>
        public bool IsEnabledInTree
        {
            get { for (Element e = this; e != null; e = e.Parent) if (e is VisualElement v && !v.IsEnabled) return false; return true; }
        }

        /// <summary>False when this element or one of its ancestors is hidden (what the user would not see).</summary>
        public bool IsVisibleInTree
        {
            get { for (Element e = this; e != null; e = e.Parent) if (e is VisualElement v && !v.IsVisible) return false; return true; }
        }

        /// <summary>The navigation of the page this element is on (see <see cref="Page.Navigation"/>).</summary>
        public INavigation Navigation
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                    if (e is Page p) return p.PageNavigation;
                return NavigationProxy.Global;
            }
        }

    }

    [TypeConverter(typeof(VisualTypeConverter))]
    public interface IVisual { }

    /// <summary>
    /// Only Default and Material are offered here. Xamarin.Forms also has VisualMarker.MatchParent,
    /// which is absent from this stub.
    /// </summary>
    public static class VisualMarker
    {
        public static IVisual Default { get; } = new Marker();
        public static IVisual Material { get; } = new Marker();
        sealed class Marker : IVisual { }
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        readonly GestureCollection _gestures;

        public View() { _gestures = new GestureCollection(this); }

        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers => _gestures;

        /// <summary>A collection whose elements join the owner's logical tree (so bindings on them see its BindingContext).</summary>
        sealed class GestureCollection : ObservableCollection<IGestureRecognizer>
        {
            readonly View _owner;
            public GestureCollection(View owner) { _owner = owner; }
            protected override void InsertItem(int index, IGestureRecognizer item) { base.InsertItem(index, item); if (item is Element e) _owner.AddLogicalChild(e); }
            protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); if (item is Element e) _owner.RemoveLogicalChild(e); }
            protected override void ClearItems() { foreach (var i in this.ToList()) if (i is Element e) _owner.RemoveLogicalChild(e); base.ClearItems(); }
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    /// <summary>Loader hook: the names (x:Name) of one XAML document; x:Reference and FindByName read them.</summary>
    public class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);
        readonly Dictionary<string, object> _names = new Dictionary<string, object>();

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value) => bindable.SetValue(NameScopeProperty, value);

        public object FindByName(string name) => _names.TryGetValue(name, out var o) ? o : null;
        public void RegisterName(string name, object scopedElement)
        {
            if (_names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope", nameof(name));
            _names[name] = scopedElement;
        }
        public void UnregisterName(string name) => _names.Remove(name);
    }
}
