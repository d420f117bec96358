// Stands in for Xamarin.Forms (no rendering): DataTemplate, ControlTemplate, ContentPresenter,
// TemplatedView and ContentView. A ControlTemplate's content is built for real and the owner's content is placed in
// its ContentPresenter; {TemplateBinding} reads the templated parent.
using System;
using System.Linq;

namespace Xamarin.Forms
{
    public class ElementTemplate
    {
        readonly Func<object> _loadTemplate;
        protected ElementTemplate() { }
        protected ElementTemplate(Type type) : this(() => Activator.CreateInstance(type)) { if (type == null) throw new ArgumentNullException(nameof(type)); }
        protected ElementTemplate(Func<object> loadTemplate) { _loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate)); }

        /// <summary>Loader hook: the XAML loader sets this when the template's content is described in XAML.</summary>
        public Func<object> LoadTemplate { get; set; }

        public object CreateContent()
        {
            var f = LoadTemplate ?? _loadTemplate;
            if (f == null) throw new InvalidOperationException("LoadTemplate should not be null");
            return f();
        }
    }

    public class DataTemplate : ElementTemplate
    {
        public DataTemplate() { }
        public DataTemplate(Type type) : base(type) { }
        public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

        /// <summary>Builds the content for one item; the item becomes its BindingContext.</summary>
        public object CreateContent(object item, BindableObject container)
        {
            var content = CreateContent();
            if (content is BindableObject b && item != null) b.BindingContext = item;
            return content;
        }
    }

    public class ControlTemplate : ElementTemplate
    {
        public ControlTemplate() { }
        public ControlTemplate(Type type) : base(type) { }
        public ControlTemplate(Func<object> loadTemplate) : base(loadTemplate) { }
    }

    [ContentProperty(nameof(Content))]
    public class ContentPresenter : Layout
    {
        /// <summary>
        /// Unlike Xamarin.Forms, which binds a ContentPresenter's Content to its templated parent's
        /// Content with a TemplateBinding, this stub sets up no binding. Content stays null until
        /// TemplateUtilities.Present assigns it.
        /// </summary>
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPresenter), null,
            propertyChanged: (b, o, n) => { var p = (ContentPresenter)b; p.RemoveLogicalChild((View)o); if (n != null) { ((View)n).Parent?.RemoveLogicalChild((View)n); p.AddLogicalChild((View)n); } });
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    internal static class TemplateUtilities
    {
        /// <summary>Builds a ControlTemplate's content for <paramref name="owner"/> and makes it the owner's logical child.</summary>
        public static Element Apply(Element owner, ControlTemplate template, Element oldRoot)
        {
            if (oldRoot != null) owner.RemoveLogicalChild(oldRoot);
            if (template == null) return null;
            var root = template.CreateContent() as Element ?? throw new InvalidOperationException("A ControlTemplate must create an Element");
            root.TemplatedParent = owner;
            foreach (var d in root.Descendants()) d.TemplatedParent = owner;
            owner.AddLogicalChild(root);
            return root;
        }

        /// <summary>Places the owner's content in the template's ContentPresenter (or directly under the owner without a template).</summary>
        public static void Present(Element owner, Element root, View content)
        {
            if (root == null)
            {
                if (content != null && !ReferenceEquals(content.Parent, owner)) { content.Parent?.RemoveLogicalChild(content); owner.InsertLogicalChild(0, content); }
                return;
            }
            var presenter = root as ContentPresenter ?? root.Descendants().OfType<ContentPresenter>().FirstOrDefault();
            if (content != null && ReferenceEquals(content.Parent, owner)) owner.RemoveLogicalChild(content);
            if (presenter != null) presenter.Content = content;
        }
    }

    public class TemplatedView : Layout
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null,
            propertyChanged: (b, o, n) => ((TemplatedView)b).ApplyTemplate((ControlTemplate)n));

        Element _templateRoot;
        public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }

        internal virtual View TemplateContent => null;
        void ApplyTemplate(ControlTemplate template) { _templateRoot = TemplateUtilities.Apply(this, template, _templateRoot); ApplyTemplateContent(); OnApplyTemplate(); }
        internal void ApplyTemplateContent() => TemplateUtilities.Present(this, _templateRoot, TemplateContent);
        protected virtual void OnApplyTemplate() { }
        protected internal object GetTemplateChild(string name) => _templateRoot?.FindByName(name);
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => ((ContentView)b).ContentChanged((View)o));

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        internal override View TemplateContent => Content;

        void ContentChanged(View old)
        {
            if (old != null) old.Parent?.RemoveLogicalChild(old);
            ApplyTemplateContent();
        }
    }
}
