// Stands in for Xamarin.Forms (no rendering): Layout, StackLayout, Grid, AbsoluteLayout, RelativeLayout, FlexLayout,
// ScrollView and Frame. Children join the logical tree; positions are kept as attached values (nothing is measured).
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));
        public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout), false);
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
    }

    /// <summary>Children of a layout: adding one makes it a logical child of the layout.</summary>
    public class ElementCollection<T> : ObservableCollection<T> where T : Element
    {
        readonly Element _owner;
        public ElementCollection(Element owner) { _owner = owner; }
        protected override void InsertItem(int index, T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            item.Parent?.RemoveLogicalChild(item);
            base.InsertItem(index, item);
            int li = index + 1 < Count ? _owner.LogicalChildren.IndexOf(this[index + 1]) : -1;
            if (li < 0) _owner.AddLogicalChild(item); else _owner.InsertLogicalChild(li, item);
        }
        protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); _owner.RemoveLogicalChild(item); }
        protected override void SetItem(int index, T item) { var old = this[index]; _owner.RemoveLogicalChild(old); base.SetItem(index, item); _owner.AddLogicalChild(item); }
        protected override void ClearItems() { foreach (var i in this.ToList()) _owner.RemoveLogicalChild(i); base.ClearItems(); }
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout() { Children = new ElementCollection<T>(this); }
        public virtual IList<T> Children { get; }
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6d);
        public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
    }

    public sealed class RowDefinition : BindableObject
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star);
        public RowDefinition() { }
        public RowDefinition(GridLength height) { Height = height; }
        public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star);
        public ColumnDefinition() { }
        public ColumnDefinition(GridLength width) { Width = width; }
        public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    }

    public sealed class RowDefinitionCollection : ObservableCollection<RowDefinition> { }
    public sealed class ColumnDefinitionCollection : ObservableCollection<ColumnDefinition> { }

    /// <summary>
    /// Children here is a plain IList&lt;View&gt;. Xamarin.Forms types Grid.Children as
    /// IGridList&lt;View&gt;, whose Add(view, left, top) overloads do not exist in this stub.
    /// </summary>
    public class Grid : Layout<View>
    {
        /// <summary>
        /// Row and Column accept any int here, negatives included. Xamarin.Forms validates them and
        /// throws an ArgumentException when a value below 0 is set.
        /// </summary>
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        /// <summary>
        /// Spans are not checked either. Xamarin.Forms rejects a RowSpan or ColumnSpan below 1,
        /// while this stub stores 0 or a negative value as given.
        /// </summary>
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
            propertyChanged: (b, o, n) => ((Grid)b).Follow((IList)n), defaultValueCreator: b => ((Grid)b).Follow(new RowDefinitionCollection()));
        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
            propertyChanged: (b, o, n) => ((Grid)b).Follow((IList)n), defaultValueCreator: b => ((Grid)b).Follow(new ColumnDefinitionCollection()));

        public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }
        public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }
        public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }
        public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }

        /// <summary>Row and column definitions share the grid's BindingContext (their sizes can be bound).</summary>
        T Follow<T>(T definitions) where T : IList
        {
            if (definitions is INotifyCollectionChanged ncc)
                ncc.CollectionChanged += (s, e) => { if (e.NewItems != null) foreach (BindableObject d in e.NewItems) SetInheritedBindingContext(d, BindingContext); };
            if (definitions != null) foreach (BindableObject d in definitions) SetInheritedBindingContext(d, BindingContext);
            return definitions;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (BindableObject d in RowDefinitions) SetInheritedBindingContext(d, BindingContext);
            foreach (BindableObject d in ColumnDefinitions) SetInheritedBindingContext(d, BindingContext);
        }

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);
    }


    [Flags]
    public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = -1 }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, AutoSize, AutoSize));
        public static double AutoSize => -1;
        public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
        public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
    }

    public sealed class Constraint
    {
        readonly Func<RelativeLayout, double> _measure;
        Constraint(Func<RelativeLayout, double> measure) { _measure = measure; }
        public static Constraint Constant(double size) => new Constraint(_ => size);
        public static Constraint RelativeToParent(Func<RelativeLayout, double> measure) => new Constraint(measure);
        internal double Compute(RelativeLayout parent) => _measure(parent);
    }

    public enum ConstraintType { RelativeToParent, RelativeToView, Constant }

    /// <summary>{ConstraintExpression Type=RelativeToParent, Property=Width, Factor=0.5, Constant=0}.</summary>
    public sealed class ConstraintExpression : IMarkupExtension<Constraint>
    {
        public double Constant { get; set; }
        public string ElementName { get; set; }
        public double Factor { get; set; }
        public string Property { get; set; }
        public ConstraintType Type { get; set; }

        /// <summary>
        /// Width and Height read by reflection in this stub are the requested sizes (see
        /// VisualElement), not laid-out ones as in Xamarin.Forms. For example,
        /// Type=RelativeToParent, Property=Width, Factor=0.5, Constant=0 on a parent with no
        /// WidthRequest gives -1 × 0.5 + 0 = -0.5.
        /// </summary>
        public Constraint ProvideValue(IServiceProvider serviceProvider)
        {
            switch (Type)
            {
                case ConstraintType.Constant: return Constraint.Constant(Constant);
                case ConstraintType.RelativeToParent:
                    return Constraint.RelativeToParent(p => Read(p) * Factor + Constant);
                default:
                    return Constraint.RelativeToParent(p => Read(p.FindByName(ElementName) as VisualElement) * Factor + Constant);
            }
        }
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        double Read(VisualElement e)
        {
            if (e == null || Property == null) return 0;
            var p = e.GetType().GetProperty(Property);
            return p == null ? 0 : Convert.ToDouble(p.GetValue(e));
        }
    }

    /// <summary>
    /// Only width and height constraints are attached here. Xamarin.Forms also has XConstraint,
    /// YConstraint and BoundsConstraint, and its Children list has an Add that takes constraints.
    /// </summary>
    public class RelativeLayout : Layout<View>
    {
        public static readonly BindableProperty WidthConstraintProperty = BindableProperty.CreateAttached("WidthConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty HeightConstraintProperty = BindableProperty.CreateAttached("HeightConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static Constraint GetWidthConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(WidthConstraintProperty);
        public static void SetWidthConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(WidthConstraintProperty, value);
        public static Constraint GetHeightConstraint(BindableObject bindable) => (Constraint)bindable.GetValue(HeightConstraintProperty);
        public static void SetHeightConstraint(BindableObject bindable, Constraint value) => bindable.SetValue(HeightConstraintProperty, value);
    }

    public enum FlexDirection { Row, RowReverse, Column, ColumnReverse }
    public class FlexLayout : Layout<View>
    {
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(FlexDirection), typeof(FlexLayout), FlexDirection.Row);
        public FlexDirection Direction { get => (FlexDirection)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
    }

    [ContentProperty(nameof(Content))]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
            propertyChanged: (b, o, n) => { var s = (ScrollView)b; if (o != null) s.RemoveLogicalChild((View)o); if (n != null) { ((View)n).Parent?.RemoveLogicalChild((View)n); s.AddLogicalChild((View)n); } });
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1.0f);
        public Frame() { Padding = new Thickness(20); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
        public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}
