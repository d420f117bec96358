// Stands in for Xamarin.Forms (no rendering): MessagingCenter, Device and DependencyService, working in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public interface IMessagingCenter
    {
        void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;
        void Send<TSender>(TSender sender, string message) where TSender : class;
        void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;
        void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;
        void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class;
        void Unsubscribe<TSender>(object subscriber, string message) where TSender : class;
    }

    /// <summary>Delivers messages to subscribers keyed by message, sender type and argument type (as Xamarin.Forms does:
    /// a message sent with an argument of one type does not reach a subscriber of another type).</summary>
    public class MessagingCenter : IMessagingCenter
    {
        public static IMessagingCenter Instance { get; } = new MessagingCenter();

        class Subscription
        {
            public WeakReference Subscriber;
            public object Source;
            public Action<object, object> Callback;
        }

        readonly Dictionary<(string, Type, Type), List<Subscription>> _subs = new Dictionary<(string, Type, Type), List<Subscription>>();

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => Instance.Send(sender, message, args);
        public static void Send<TSender>(TSender sender, string message) where TSender : class
            => Instance.Send(sender, message);
        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Instance.Subscribe(subscriber, message, callback, source);
        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Instance.Subscribe(subscriber, message, callback, source);
        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
            => Instance.Unsubscribe<TSender, TArgs>(subscriber, message);
        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
            => Instance.Unsubscribe<TSender>(subscriber, message);

        void IMessagingCenter.Send<TSender, TArgs>(TSender sender, string message, TArgs args) => Deliver(message, typeof(TSender), typeof(TArgs), sender, args);
        void IMessagingCenter.Send<TSender>(TSender sender, string message) => Deliver(message, typeof(TSender), null, sender, null);

        void IMessagingCenter.Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source)
            => Add(subscriber, message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));
        void IMessagingCenter.Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source)
            => Add(subscriber, message, typeof(TSender), null, source, (s, a) => callback((TSender)s));

        void IMessagingCenter.Unsubscribe<TSender, TArgs>(object subscriber, string message) => Remove(subscriber, message, typeof(TSender), typeof(TArgs));
        void IMessagingCenter.Unsubscribe<TSender>(object subscriber, string message) => Remove(subscriber, message, typeof(TSender), null);

        void Add(object subscriber, string message, Type sender, Type args, object source, Action<object, object> callback)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (callback == null) throw new ArgumentNullException("callback");
            lock (_subs)
            {
                var key = (message, sender, args);
                if (!_subs.TryGetValue(key, out var list)) _subs[key] = list = new List<Subscription>();
                list.Add(new Subscription { Subscriber = new WeakReference(subscriber), Source = source, Callback = callback });
            }
        }

        void Remove(object subscriber, string message, Type sender, Type args)
        {
            lock (_subs)
                if (_subs.TryGetValue((message, sender, args), out var list))
                    list.RemoveAll(s => !s.Subscriber.IsAlive || ReferenceEquals(s.Subscriber.Target, subscriber));
        }

        void Deliver(string message, Type senderType, Type argType, object sender, object args)
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            List<Subscription> copy;
            lock (_subs)
            {
                if (!_subs.TryGetValue((message, senderType, argType), out var list)) return;
                list.RemoveAll(s => !s.Subscriber.IsAlive);
                copy = list.ToList();
            }
            foreach (var s in copy)
            {
                // a subscriber removed by an earlier callback of this same send is not called
                lock (_subs) if (!_subs.TryGetValue((message, senderType, argType), out var now) || !now.Contains(s)) continue;
                if (s.Source == null || ReferenceEquals(s.Source, sender))
                    s.Callback(sender, args);
            }
        }

        /// <summary>Drops every subscription (for tests that start the app again in one process).</summary>
        public static void ClearSubscribers() { lock (((MessagingCenter)Instance)._subs) ((MessagingCenter)Instance)._subs.Clear(); }
    }

    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }

    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }

    /// <summary>The device is an Android phone; work meant for the main thread runs at once on the caller's thread.</summary>
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";

        public static string RuntimePlatform { get; set; } = Android;
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;
        public static bool IsInvokeRequired => false;

        public static void BeginInvokeOnMainThread(Action action) => action();

        public static Task InvokeOnMainThreadAsync(Action action) { action(); return Task.CompletedTask; }
        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func) => Task.FromResult(func());
        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => funcTask();
        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask) => funcTask();

        /// <summary>Android's default sizes (in device-independent units) for the named sizes.</summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Header => 96,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 16,
            NamedSize.Caption => 12,
            _ => 14,
        };
        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Run(async () => { do await Task.Delay(interval); while (callback()); });
        }
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        public Type Implementor { get; }
    }

    /// <summary>Resolves registered implementations (Register, RegisterSingleton, or [assembly: Dependency]).</summary>
    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> _types = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();
        static bool _scanned;

        public static void Register<T>() where T : class => Register<T, T>();
        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        { lock (_types) { _types[typeof(T)] = typeof(TImpl); _instances.Remove(typeof(T)); } }
        public static void RegisterSingleton<T>(T instance) where T : class
        { lock (_types) { _types[typeof(T)] = instance.GetType(); _instances[typeof(T)] = instance; } }

        public static T Resolve<T>(DependencyFetchTarget fallbackFetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
            => Get<T>(fallbackFetchTarget);

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (_types)
            {
                Scan();
                var impl = _types.TryGetValue(typeof(T), out var t) ? t
                         : _types.Values.FirstOrDefault(x => typeof(T).IsAssignableFrom(x));
                if (impl == null) return null;
                if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(impl);
                if (!_instances.TryGetValue(typeof(T), out var o)) _instances[typeof(T)] = o = Activator.CreateInstance(impl);
                return (T)o;
            }
        }

        static void Scan()
        {
            if (_scanned) return;
            _scanned = true;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                foreach (var d in a.GetCustomAttributes<DependencyAttribute>())
                    foreach (var i in d.Implementor.GetInterfaces().Append(d.Implementor))
                        if (!_types.ContainsKey(i)) _types[i] = d.Implementor;
            }
        }
    }
}
