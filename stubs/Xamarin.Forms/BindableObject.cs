// Stands in for Xamarin.Forms (no rendering): BindableObject and BindableProperty, with a real value store,
// defaults, property-changed callbacks, bindings and an inherited BindingContext.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

        public static readonly object UnsetValue = new object();

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        public bool IsReadOnly { get; }
        public bool IsAttached { get; }
        internal BindingPropertyChangedDelegate PropertyChanged;
        internal BindingPropertyChangingDelegate PropertyChanging;
        internal CoerceValueDelegate CoerceValue;
        internal ValidateValueDelegate ValidateValue;
        internal CreateDefaultValueDelegate DefaultValueCreator;

        BindableProperty(string name, Type returnType, Type declaringType, object defaultValue, BindingMode mode,
            ValidateValueDelegate validate, BindingPropertyChangedDelegate changed, BindingPropertyChangingDelegate changing,
            CoerceValueDelegate coerce, CreateDefaultValueDelegate creator, bool readOnly, bool attached)
        {
            PropertyName = name ?? throw new ArgumentNullException(nameof(name));
            ReturnType = returnType ?? throw new ArgumentNullException(nameof(returnType));
            // This stub accepts a null declaring type, and ToString then prints an empty type
            // name; Xamarin.Forms throws ArgumentNullException for it.
            DeclaringType = declaringType;
            if (defaultValue == null && returnType.IsValueType) defaultValue = Activator.CreateInstance(returnType);
            // A default value whose type does not match the return type is kept here as given;
            // Xamarin.Forms throws ArgumentException for it when the property is created.
            DefaultValue = defaultValue;
            DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode;
            ValidateValue = validate; PropertyChanged = changed; PropertyChanging = changing;
            CoerceValue = coerce; DefaultValueCreator = creator; IsReadOnly = readOnly; IsAttached = attached;
        }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false, false);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue,
                propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false, true);

        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWayToSource, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
            => new BindablePropertyKey(new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode,
                validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true, false));

        /// <summary>Loader hook: the BindableProperty stored in the public static field "{name}Property" of
        /// <paramref name="type"/> or one of its base types (attached properties are found the same way on their owner type).</summary>
        public static BindableProperty Find(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    var v = f.GetValue(null);
                    if (v is BindableProperty bp) return bp;
                    if (v is BindablePropertyKey key) return key.BindableProperty;
                }
            }
            return null;
        }

        internal object GetDefault(BindableObject bindable) => DefaultValueCreator != null ? DefaultValueCreator(bindable) : DefaultValue;

        public override string ToString() => (DeclaringType?.Name ?? "") + "." + PropertyName;
    }

    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property) { BindableProperty = property; }
        public BindableProperty BindableProperty { get; }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object),
            typeof(BindableObject), null, propertyChanged: (b, o, n) => b.BindingContextPropertyChanged());

        internal sealed class Slot
        {
            public object Value;
            public bool IsSet;
            public BindingBase Binding;
        }

        readonly Dictionary<BindableProperty, Slot> _slots = new Dictionary<BindableProperty, Slot>();
        bool _contextSetExplicitly;
        object _inheritedContext;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        Slot GetSlot(BindableProperty p, bool create)
        {
            if (!_slots.TryGetValue(p, out var s) && create)
            {
                _slots[p] = s = new Slot();
                if (p.DefaultValueCreator != null) { s.Value = p.DefaultValueCreator(this); s.IsSet = false; }
                else s.Value = p.DefaultValue;
            }
            return s;
        }

        public object GetValue(BindableProperty property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (property == BindingContextProperty && !_contextSetExplicitly) return _inheritedContext;
            if (_slots.TryGetValue(property, out var s)) return s.Value;
            if (property.DefaultValueCreator != null) return GetSlot(property, true).Value;
            return property.DefaultValue;
        }

        public bool IsSet(BindableProperty property) => _slots.TryGetValue(property, out var s) && s.IsSet;

        public void SetValue(BindableProperty property, object value)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (property.IsReadOnly) throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            SetValueCore(property, value, fromBinding: false);
        }

        public void SetValue(BindablePropertyKey propertyKey, object value)
        {
            if (propertyKey == null) throw new ArgumentNullException(nameof(propertyKey));
            SetValueCore(propertyKey.BindableProperty, value, fromBinding: false);
        }

        /// <summary>Sets the value; a value coming from a binding does not flow back to the source.</summary>
        internal void SetValueCore(BindableProperty property, object value, bool fromBinding)
        {
            if (!Internals.TypeConversion.TryConvertTo(value, property.ReturnType, out var converted))
                throw new ArgumentException($"Value of type {value?.GetType().Name} is an invalid value for {property.PropertyName}", nameof(value));
            value = converted;
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
                throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
            if (property.CoerceValue != null) value = property.CoerceValue(this, value);

            // Setting BindingContext here skips the PropertyChanging callback and the
            // PropertyChanging event, and raises only the change that follows; Xamarin.Forms
            // raises PropertyChanging for BindingContext as it does for any other property.
            if (property == BindingContextProperty)
            {
                var before = GetValue(property);
                _contextSetExplicitly = true;
                var slot0 = GetSlot(property, true);
                slot0.Value = value; slot0.IsSet = true;
                if (!ReferenceEquals(before, value)) Changed(property, before, value);
                return;
            }

            var slot = GetSlot(property, true);
            var old = slot.Value;
            bool same = Equals(old, value);
            slot.IsSet = true;
            if (!same)
            {
                property.PropertyChanging?.Invoke(this, old, value);
                OnPropertyChanging(property.PropertyName);
                slot.Value = value;
            }
            // as Xamarin.Forms does, a two-way binding updates its source before the change is announced
            if (!fromBinding && slot.Binding != null) slot.Binding.TargetChanged(this, property, value);
            if (!same) Changed(property, old, value);
        }

        void Changed(BindableProperty property, object old, object value)
        {
            property.PropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        /// <summary>Sets the context a parent hands down; a context set on this object itself wins.</summary>
        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable._contextSetExplicitly && !(bindable._slots.TryGetValue(BindingContextProperty, out var s) && s.Binding != null))
                return;
            if (bindable._slots.TryGetValue(BindingContextProperty, out var bs) && bs.Binding != null)
            {   // BindingContext="{Binding X}": the binding reads the inherited context
                bindable._inheritedContext = value;
                bs.Binding.Apply(bindable, BindingContextProperty);
                return;
            }
            if (ReferenceEquals(bindable._inheritedContext, value)) return;
            var old = bindable._inheritedContext;
            bindable._inheritedContext = value;
            bindable.Changed(BindingContextProperty, old, value);
        }

        /// <summary>The context a binding on this object reads from (for a binding of BindingContext itself, the inherited one).</summary>
        internal object ContextFor(BindableProperty targetProperty)
            => targetProperty == BindingContextProperty ? _inheritedContext : BindingContext;

        void BindingContextPropertyChanged()
        {
            foreach (var kv in _slots.ToList())
                if (kv.Value.Binding != null && kv.Key != BindingContextProperty) kv.Value.Binding.Apply(this, kv.Key);
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
            => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (targetProperty == null) throw new ArgumentNullException(nameof(targetProperty));
            if (binding == null) throw new ArgumentNullException(nameof(binding));
            RemoveBinding(targetProperty);
            var slot = GetSlot(targetProperty, true);
            slot.Binding = binding;
            binding.Apply(this, targetProperty);
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var s) && s.Binding != null) { s.Binding.Unapply(this); s.Binding = null; }
        }

        /// <summary>Loader/test hook: the binding set on a property, if any.</summary>
        public BindingBase GetBinding(BindableProperty property) => _slots.TryGetValue(property, out var s) ? s.Binding : null;

        internal void ReapplyBindings(Func<BindingBase, bool> which)
        {
            foreach (var kv in _slots.ToList())
                if (kv.Value.Binding != null && which(kv.Value.Binding)) kv.Value.Binding.Apply(this, kv.Key);
        }

    }
}
