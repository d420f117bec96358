// Stands in for Xamarin.Forms (no rendering): Binding, TemplateBinding, RelativeSource, IValueConverter and the
// value conversions a binding or the XAML loader needs. Bindings follow the source's PropertyChanged along the path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }

        internal abstract void Apply(BindableObject target, BindableProperty property);
        internal abstract void Unapply(BindableObject target);
        internal virtual void TargetChanged(BindableObject target, BindableProperty property, object value) { }
        internal virtual bool NeedsAncestor => false;

        internal BindingMode ModeFor(BindableProperty p) => Mode == BindingMode.Default ? p.DefaultBindingMode : Mode;
    }

    public enum RelativeBindingSourceMode { TemplatedParent, Self, FindAncestor, FindAncestorBindingContext }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        { Mode = mode; AncestorType = ancestorType; AncestorLevel = ancestorLevel; }
        public RelativeBindingSourceMode Mode { get; }
        public Type AncestorType { get; }
        public int AncestorLevel { get; }
        public static RelativeBindingSource Self { get; } = new RelativeBindingSource(RelativeBindingSourceMode.Self);
        public static RelativeBindingSource TemplatedParent { get; } = new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent);
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";

        public Binding() { }
        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            object converterParameter = null, string stringFormat = null, object source = null)
        { Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source; }

        public string Path { get; set; } = SelfPath;
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        /// <summary>An object, or a <see cref="RelativeBindingSource"/>.</summary>
        public object Source { get; set; }
        /// <summary>
        /// The name is only stored and nothing shown reads it. Xamarin.Forms uses it on bindings to
        /// native views to choose the event that pushes a value back to the source.
        /// </summary>
        public string UpdateSourceEventName { get; set; }

        sealed class State
        {
            public BindableProperty Property;
            public readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> Hooks = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
            public object LastHolder; public PathStep LastStep; public bool Resolved;
            public bool Writing;
        }
        readonly Dictionary<BindableObject, State> _states = new Dictionary<BindableObject, State>();

        internal override bool NeedsAncestor => Source is RelativeBindingSource r && r.Mode != RelativeBindingSourceMode.Self;

        internal object ResolveSource(BindableObject target, BindableProperty property)
        {
            if (Source is RelativeBindingSource rel)
            {
                switch (rel.Mode)
                {
                    case RelativeBindingSourceMode.Self: return target;
                    case RelativeBindingSourceMode.TemplatedParent: return (target as Element)?.TemplatedParent;
                    default:
                        int level = 0;
                        for (var e = (target as Element)?.Parent; e != null; e = e.Parent)
                        {
                            bool match = rel.Mode == RelativeBindingSourceMode.FindAncestor
                                ? rel.AncestorType.IsInstanceOfType(e)
                                : e.BindingContext != null && rel.AncestorType.IsInstanceOfType(e.BindingContext);
                            if (match && ++level >= rel.AncestorLevel)
                                return rel.Mode == RelativeBindingSourceMode.FindAncestor ? e : e.BindingContext;
                        }
                        return null;
                }
            }
            return Source ?? target.ContextFor(property);
        }

        internal override void Apply(BindableObject target, BindableProperty property)
        {
            if (!_states.TryGetValue(target, out var st)) _states[target] = st = new State();
            Unhook(st);
            st.Property = property;
            var mode = ModeFor(property);
            var source = ResolveSource(target, property);
            var steps = PathStep.Parse(Path);

            object current = source;
            st.Resolved = source != null || (Source != null && !(Source is RelativeBindingSource));
            st.LastHolder = null; st.LastStep = null;
            for (int i = 0; i < steps.Count && st.Resolved; i++)
            {
                if (current == null) { st.Resolved = false; break; }
                var step = steps[i];
                if (mode != BindingMode.OneTime && current is INotifyPropertyChanged npc)
                {
                    PropertyChangedEventHandler h = (s, e) =>
                    {
                        if (st.Writing) return;
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == step.Name
                            || (step.Index != null && (e.PropertyName == "Item[]" || e.PropertyName == "Item" || e.PropertyName == "Item[" + step.Index + "]")))
                            Apply(target, property);
                    };
                    npc.PropertyChanged += h;
                    st.Hooks.Add((npc, h));
                }
                if (i == steps.Count - 1) { st.LastHolder = current; st.LastStep = step; }
                if (!step.TryGet(current, out current)) { st.Resolved = false; break; }
            }

            if (mode == BindingMode.OneWayToSource)
            {
                if (st.Resolved) WriteBack(target, st, target.GetValue(property));
                return;
            }

            object value;
            if (!st.Resolved) value = FallbackValue ?? property.GetDefault(target);
            else
            {
                value = current;
                if (Converter != null) value = Converter.Convert(value, property.ReturnType, ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == BindableProperty.UnsetValue) value = FallbackValue ?? property.GetDefault(target);
                if (value == null && TargetNullValue != null) value = TargetNullValue;
                if (StringFormat != null && value != null) value = string.Format(CultureInfo.CurrentUICulture, StringFormat, value);
            }
            if (!TypeConversion.TryConvertTo(value, property.ReturnType, out var converted)) return;
            target.SetValueCore(property, converted, fromBinding: true);
        }

        internal override void TargetChanged(BindableObject target, BindableProperty property, object value)
        {
            var mode = ModeFor(property);
            if (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource) return;
            if (_states.TryGetValue(target, out var st) && st.Resolved) WriteBack(target, st, value);
        }

        void WriteBack(BindableObject target, State st, object value)
        {
            if (st.LastHolder == null || st.LastStep == null || st.Writing) return;
            st.Writing = true;
            try
            {
                var type = st.LastStep.ValueType(st.LastHolder);
                if (Converter != null) value = Converter.ConvertBack(value, type ?? typeof(object), ConverterParameter, CultureInfo.CurrentUICulture);
                if (value == BindableProperty.UnsetValue) return;
                if (type != null && !TypeConversion.TryConvertTo(value, type, out value)) return;
                st.LastStep.TrySet(st.LastHolder, value);
            }
            finally { st.Writing = false; }
        }

        internal override void Unapply(BindableObject target)
        {
            if (_states.TryGetValue(target, out var st)) { Unhook(st); _states.Remove(target); }
        }

        static void Unhook(State st)
        {
            foreach (var (o, h) in st.Hooks) o.PropertyChanged -= h;
            st.Hooks.Clear();
        }
    }

    /// <summary>{TemplateBinding Path}: a binding whose source is the templated parent of a ControlTemplate's content.</summary>
    public sealed class TemplateBinding : BindingBase
    {
        readonly Binding _inner = new Binding { Source = RelativeBindingSource.TemplatedParent };
        public TemplateBinding() { }
        public TemplateBinding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            object converterParameter = null, string stringFormat = null) { Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; }

        public string Path { get => _inner.Path; set => _inner.Path = value; }
        public IValueConverter Converter { get => _inner.Converter; set => _inner.Converter = value; }
        public object ConverterParameter { get => _inner.ConverterParameter; set => _inner.ConverterParameter = value; }

        void Sync() { _inner.Mode = Mode; _inner.StringFormat = StringFormat; _inner.FallbackValue = FallbackValue; _inner.TargetNullValue = TargetNullValue; }
        internal override bool NeedsAncestor => true;
        internal override void Apply(BindableObject target, BindableProperty property) { Sync(); _inner.Apply(target, property); }
        internal override void Unapply(BindableObject target) => _inner.Unapply(target);
        internal override void TargetChanged(BindableObject target, BindableProperty property, object value) => _inner.TargetChanged(target, property, value);
    }

    /// <summary>One step of a binding path: "Name", "Name[index]" or "[index]".</summary>
    internal sealed class PathStep
    {
        public string Name;   // null for a bare indexer
        public string Index;  // null when no indexer

        public static List<PathStep> Parse(string path)
        {
            var steps = new List<PathStep>();
            if (string.IsNullOrWhiteSpace(path) || path.Trim() == Binding.SelfPath) return steps;
            foreach (var raw in Split(path.Trim()))
            {
                var part = raw.Trim();
                if (part.Length == 0 || part == ".") continue;
                int b = part.IndexOf('[');
                if (b < 0) { steps.Add(new PathStep { Name = part }); continue; }
                if (b > 0) steps.Add(new PathStep { Name = part.Substring(0, b) });
                while (b >= 0)
                {
                    int e = part.IndexOf(']', b);
                    steps.Add(new PathStep { Index = part.Substring(b + 1, e - b - 1).Trim() });
                    b = part.IndexOf('[', e);
                }
            }
            return steps;
        }

        static IEnumerable<string> Split(string path)
        {
            int depth = 0, start = 0;
            for (int i = 0; i < path.Length; i++)
            {
                if (path[i] == '[') depth++;
                else if (path[i] == ']') depth--;
                else if (path[i] == '.' && depth == 0) { yield return path.Substring(start, i - start); start = i + 1; }
            }
            yield return path.Substring(start);
        }

        static PropertyInfo Prop(Type t, string name)
        {
            for (var x = t; x != null; x = x.BaseType)
            {
                var p = x.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            foreach (var i in t.GetInterfaces())
            {
                var p = i.GetProperty(name);
                if (p != null) return p;
            }
            return null;
        }

        PropertyInfo Indexer(Type t, out object key, object holder)
        {
            key = null;
            if (holder is IList && int.TryParse(Index, out var n) && !(holder is IDictionary)) { key = n; return null; }
            foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var ps = p.GetIndexParameters();
                if (ps.Length != 1) continue;
                if (TypeConversion.TryConvertTo(Index, ps[0].ParameterType, out key)) return p;
            }
            key = Index;
            return null;
        }

        public bool TryGet(object holder, out object value)
        {
            value = null;
            if (Name != null && Index == null)
            {
                var p = Prop(holder.GetType(), Name);
                if (p == null || !p.CanRead) return false;
                value = p.GetValue(holder);
                return true;
            }
            var list = holder;
            var ip = Indexer(list.GetType(), out var key, list);
            try
            {
                if (ip != null) { value = ip.GetValue(list, new[] { key }); return true; }
                if (list is IList l && key is int i) { if (i < 0 || i >= l.Count) return false; value = l[i]; return true; }
                if (list is IDictionary d) { if (!d.Contains(key)) return false; value = d[key]; return true; }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is KeyNotFoundException || ex.InnerException is KeyNotFoundException || ex.InnerException is ArgumentOutOfRangeException) { return false; }
            return false;
        }

        public Type ValueType(object holder)
        {
            if (Index == null) return Prop(holder.GetType(), Name)?.PropertyType;
            var ip = Indexer(holder.GetType(), out _, holder);
            return ip?.PropertyType;
        }

        public void TrySet(object holder, object value)
        {
            if (Index == null)
            {
                var p = Prop(holder.GetType(), Name);
                if (p != null && p.CanWrite && p.SetMethod.IsPublic) p.SetValue(holder, value);
                return;
            }
            var ip = Indexer(holder.GetType(), out var key, holder);
            if (ip != null && ip.CanWrite) ip.SetValue(holder, value, new[] { key });
            else if (holder is IList l && key is int i) l[i] = value;
            else if (holder is IDictionary d) d[key] = value;
        }
    }
}

namespace Xamarin.Forms.Internals
{
    /// <summary>Loader hook: converts a value (a XAML string, or a bound value) to the type a property expects:
    /// a [TypeConverter] on the member or type, enums, numbers, nullable, string.</summary>
    public static class TypeConversion
    {
        public static object ConvertTo(object value, Type targetType, MemberInfo member = null)
        {
            if (TryConvertTo(value, targetType, out var r, member)) return r;
            throw new InvalidCastException($"Cannot convert \"{value}\" ({value?.GetType().Name}) to {targetType}");
        }

        public static bool TryConvertTo(object value, Type targetType, out object result, MemberInfo member = null)
        {
            result = value;
            if (targetType == null || targetType == typeof(object)) return true;
            if (value == null) { result = targetType.IsValueType && Nullable.GetUnderlyingType(targetType) == null ? Activator.CreateInstance(targetType) : null; return true; }
            if (targetType.IsInstanceOfType(value)) return true;
            var t = Nullable.GetUnderlyingType(targetType) ?? targetType;
            try
            {
                if (value is string s)
                {
                    var conv = (member?.GetCustomAttribute<TypeConverterAttribute>() ?? t.GetCustomAttribute<TypeConverterAttribute>())?.ConverterType;
                    if (conv != null) { result = ((TypeConverter)Activator.CreateInstance(conv)).ConvertFromInvariantString(s); return true; }
                    if (t.IsEnum) { result = Enum.Parse(t, s, true); return true; }
                    if (t == typeof(Uri)) { result = new Uri(s, UriKind.RelativeOrAbsolute); return true; }
                }
                if (t == typeof(string)) { result = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentUICulture) : value.ToString(); return true; }
                if (t.IsEnum) { result = Enum.ToObject(t, value); return true; }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(t))
                { result = System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture); return true; }
                var op = t.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
                    .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (op != null) { result = op.Invoke(null, new[] { value }); return true; }
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException) { }
            result = null;
            return false;
        }
    }
}
