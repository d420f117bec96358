// Stands in for Xamarin.Forms (no rendering): ResourceDictionary; Style and visual states kept as inert holders (look
// is not applied). Behaviors attach for real; triggers on an element apply their setters while their condition holds,
// and an EventTrigger runs its actions when its event fires.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _inner = new Dictionary<string, object>();

        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

        /// <summary>
        /// Only stored: nothing is loaded from it here, whereas in Xamarin.Forms a Source brings in
        /// the resources of the dictionary it names.
        /// </summary>
        public Uri Source { get; set; }

        /// <summary>Implicit styles (Style without x:Key) are stored under their target type's full name.</summary>
        public void Add(Style style) => _inner[style.Class ?? style.TargetType?.FullName ?? Guid.NewGuid().ToString()] = style;
        public void Add(ResourceDictionary mergedResourceDictionary) => MergedDictionaries.Add(mergedResourceDictionary);
        public void Add(string key, object value)
        {
            if (_inner.ContainsKey(key)) throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            _inner.Add(key, value);
        }

        public bool TryGetValue(string key, out object value)
        {
            if (_inner.TryGetValue(key, out value)) return true;
            foreach (var m in MergedDictionaries.Reverse()) if (m.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        public object this[string key]
        {
            get => TryGetValue(key, out var v) ? v : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set => _inner[key] = value;
        }

        public bool ContainsKey(string key) => TryGetValue(key, out _);
        public bool Remove(string key) => _inner.Remove(key);
        public ICollection<string> Keys => _inner.Keys;
        public ICollection<object> Values => _inner.Values;
        public int Count => _inner.Count;
        public bool IsReadOnly => false;
        public void Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
        public void Clear() => _inner.Clear();
        public bool Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, arrayIndex);
        public bool Remove(KeyValuePair<string, object> item) => _inner.Remove(item.Key);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public string Class { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();
    }

    public class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }
    }

    public abstract class TriggerBase : BindableObject
    {
        protected TriggerBase(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public IList<TriggerAction> EnterActions { get; } = new List<TriggerAction>();
        public IList<TriggerAction> ExitActions { get; } = new List<TriggerAction>();
        public IList<Setter> Setters { get; } = new List<Setter>();
        internal virtual void AttachTo(BindableObject bindable) { }
        internal virtual void DetachFrom(BindableObject bindable) { }
    }

    /// <summary>A trigger on an element (not in a Style): while its condition holds, its Setters apply (the values they
    /// replaced come back when it stops holding) and its Enter/ExitActions run.</summary>
    public abstract class ConditionTrigger : TriggerBase
    {
        static int s_ids;
        readonly BindableProperty _watch;
        readonly Dictionary<BindableObject, List<(BindableObject, BindableProperty, object)>> _applied = new Dictionary<BindableObject, List<(BindableObject, BindableProperty, object)>>();

        protected ConditionTrigger(Type targetType) : base(targetType)
        {
            _watch = BindableProperty.CreateAttached("TriggerValue" + s_ids++, typeof(object), typeof(ConditionTrigger), null,
                propertyChanged: (b, o, n) => Evaluate(b, n));
        }

        public object Value { get; set; }
        internal abstract BindingBase Watch { get; }

        internal override void AttachTo(BindableObject bindable) { var w = Watch; if (w == null) return; bindable.SetBinding(_watch, w); Evaluate(bindable, bindable.GetValue(_watch)); }
        internal override void DetachFrom(BindableObject bindable) { bindable.RemoveBinding(_watch); Leave(bindable); }

        void Evaluate(BindableObject bindable, object current)
        {
            object expected = Value;
            if (current != null && expected != null && !current.GetType().IsInstanceOfType(expected)
                && Internals.TypeConversion.TryConvertTo(expected, current.GetType(), out var c)) expected = c;
            bool holds = Equals(current, expected);
            if (holds && !_applied.ContainsKey(bindable)) Enter(bindable);
            else if (!holds && _applied.ContainsKey(bindable)) Leave(bindable);
        }

        void Enter(BindableObject bindable)
        {
            var list = new List<(BindableObject, BindableProperty, object)>();
            _applied[bindable] = list;
            foreach (var s in Setters)
            {
                var target = s.TargetName == null ? bindable : (bindable as Element)?.FindByName(s.TargetName) as BindableObject;
                if (target == null || s.Property == null) continue;
                list.Add((target, s.Property, target.GetValue(s.Property)));
                if (s.Value is BindingBase b) target.SetBinding(s.Property, b);
                else target.SetValue(s.Property, Internals.TypeConversion.ConvertTo(s.Value, s.Property.ReturnType));
            }
            foreach (var a in EnterActions) a.DoInvoke(bindable);
        }

        void Leave(BindableObject bindable)
        {
            if (!_applied.TryGetValue(bindable, out var list)) return;
            _applied.Remove(bindable);
            for (int i = list.Count - 1; i >= 0; i--)
            {
                var (target, property, old) = list[i];
                target.RemoveBinding(property);
                target.SetValue(property, old);
            }
            foreach (var a in ExitActions) a.DoInvoke(bindable);
        }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Trigger : ConditionTrigger
    {
        public Trigger(Type targetType) : base(targetType) { }
        public BindableProperty Property { get; set; }
        internal override BindingBase Watch => Property == null ? null : new Binding(Property.PropertyName, source: RelativeBindingSource.Self);
    }

    [ContentProperty(nameof(Setters))]
    public sealed class DataTrigger : ConditionTrigger
    {
        public DataTrigger(Type targetType) : base(targetType) { }
        public BindingBase Binding { get; set; }
        internal override BindingBase Watch => Binding is Binding b
            ? new Binding(b.Path, b.Mode == BindingMode.TwoWay ? BindingMode.OneWay : b.Mode, b.Converter, b.ConverterParameter, b.StringFormat, b.Source)
            : Binding;
    }

    /// <summary>Runs its Actions when the named event of the element it is attached to fires.</summary>
    [ContentProperty(nameof(Actions))]
    public sealed class EventTrigger : TriggerBase
    {
        readonly Dictionary<BindableObject, (EventInfo, Delegate)> _hooks = new Dictionary<BindableObject, (EventInfo, Delegate)>();
        public EventTrigger() : base(typeof(BindableObject)) { }
        public string Event { get; set; }
        public IList<TriggerAction> Actions { get; } = new List<TriggerAction>();

        internal override void AttachTo(BindableObject bindable)
        {
            var ev = bindable.GetType().GetEvent(Event ?? "", BindingFlags.Public | BindingFlags.Instance);
            if (ev == null) throw new InvalidOperationException($"No event named {Event} on {bindable.GetType().Name}");
            var invoke = ev.EventHandlerType.GetMethod("Invoke");
            var ps = invoke.GetParameters().Select(p => System.Linq.Expressions.Expression.Parameter(p.ParameterType)).ToArray();
            Action run = () => { foreach (var a in Actions) a.DoInvoke(bindable); };
            var body = System.Linq.Expressions.Expression.Invoke(System.Linq.Expressions.Expression.Constant(run));
            var d = System.Linq.Expressions.Expression.Lambda(ev.EventHandlerType, body, ps).Compile();
            ev.AddEventHandler(bindable, d);
            _hooks[bindable] = (ev, d);
        }

        internal override void DetachFrom(BindableObject bindable)
        {
            if (_hooks.TryGetValue(bindable, out var h)) { h.Item1.RemoveEventHandler(bindable, h.Item2); _hooks.Remove(bindable); }
        }
    }

    public abstract class TriggerAction
    {
        protected TriggerAction(Type associatedType) { AssociatedType = associatedType; }
        protected Type AssociatedType { get; }
        protected abstract void Invoke(object sender);
        internal void DoInvoke(object sender) => Invoke(sender);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : BindableObject
    {
        protected TriggerAction() : base(typeof(T)) { }
        protected override void Invoke(object sender) => Invoke((T)sender);
        protected abstract void Invoke(T sender);
    }

    public abstract class Behavior : BindableObject
    {
        protected Behavior() : this(typeof(BindableObject)) { }
        internal Behavior(Type associatedType) { AssociatedType = associatedType; }
        protected Type AssociatedType { get; }
        /// <summary>
        /// No type check here: Xamarin.Forms throws InvalidOperationException when the element is
        /// not an instance of AssociatedType, while in this stub a wrong element reaches
        /// OnAttachedTo, and in Behavior&lt;T&gt; it fails only at the cast.
        /// </summary>
        internal void AttachTo(BindableObject bindable) => OnAttachedTo(bindable);
        internal void DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);
        protected virtual void OnAttachedTo(BindableObject bindable) { }
        protected virtual void OnDetachingFrom(BindableObject bindable) { }
    }

    public abstract class Behavior<T> : Behavior where T : BindableObject
    {
        protected Behavior() : base(typeof(T)) { }
        protected override void OnAttachedTo(BindableObject bindable) { base.OnAttachedTo(bindable); OnAttachedTo((T)bindable); }
        protected virtual void OnAttachedTo(T bindable) { }
        protected override void OnDetachingFrom(BindableObject bindable) { OnDetachingFrom((T)bindable); base.OnDetachingFrom(bindable); }
        protected virtual void OnDetachingFrom(T bindable) { }
    }

    /// <summary>Behaviors/Triggers of an element: each attaches to the element when added and detaches when removed.</summary>
    internal sealed class AttachedCollection<T> : ObservableCollection<T>
    {
        readonly BindableObject _owner;
        readonly Action<T, BindableObject> _attach, _detach;
        public AttachedCollection(BindableObject owner, Action<T, BindableObject> attach, Action<T, BindableObject> detach) { _owner = owner; _attach = attach; _detach = detach; }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); _attach(item, _owner); }
        protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); _detach(item, _owner); }
        protected override void ClearItems() { foreach (var i in this.ToList()) _detach(i, _owner); base.ClearItems(); }
    }

    public static class VisualStateManager
    {
        /// <summary>
        /// Only holds the groups: there is no GoToState, so no state is ever entered and no state's
        /// setters reach the element, unlike Xamarin.Forms' VisualStateManager.
        /// </summary>
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement),
            null, defaultValueCreator: b => new VisualStateGroupList());
        public static IList<VisualStateGroup> GetVisualStateGroups(VisualElement visualElement) => (IList<VisualStateGroup>)visualElement.GetValue(VisualStateGroupsProperty);
    }

    public class VisualStateGroupList : List<VisualStateGroup> { }

    [ContentProperty(nameof(States))]
    public sealed class VisualStateGroup
    {
        public string Name { get; set; }
        public Type TargetType { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
    }

    [ContentProperty(nameof(Setters))]
    public sealed class VisualState
    {
        public string Name { get; set; }
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }
}
