// Stands in for Xamarin.Forms (no rendering): MessagingCenter, Device and DependencyService, working in-process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>Delivers messages to subscribers keyed by message, sender type and argument type (as Xamarin.Forms does:
    /// a message sent with an argument of one type does not reach a subscriber of another type).</summary>
    public static class MessagingCenter
    {
        sealed class Subscription
        {
            public WeakReference Subscriber;
            public object Source;
            public Action<object, object> Callback;
        }

        static readonly Dictionary<(string, Type, Type), List<Subscription>> s_subs = new Dictionary<(string, Type, Type), List<Subscription>>();

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => Deliver(message, typeof(TSender), typeof(TArgs), sender, args);
        public static void Send<TSender>(TSender sender, string message) where TSender : class
            => Deliver(message, typeof(TSender), null, sender, null);
        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), typeof(TArgs), source, callback == null ? null : (s, a) => callback((TSender)s, (TArgs)a));
        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(subscriber, message, typeof(TSender), null, source, callback == null ? null : (s, a) => callback((TSender)s));
        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
            => Remove(subscriber, message, typeof(TSender), typeof(TArgs));
        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
            => Remove(subscriber, message, typeof(TSender), null);

        static void Add(object subscriber, string message, Type sender, Type args, object source, Action<object, object> callback)
        {
            if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            lock (s_subs)
            {
                if (!s_subs.TryGetValue((message, sender, args), out var list)) s_subs[(message, sender, args)] = list = new List<Subscription>();
                list.Add(new Subscription { Subscriber = new WeakReference(subscriber), Source = source, Callback = callback });
            }
        }

        static void Remove(object subscriber, string message, Type sender, Type args)
        {
            lock (s_subs)
                if (s_subs.TryGetValue((message, sender, args), out var list))
                    list.RemoveAll(s => !s.Subscriber.IsAlive || ReferenceEquals(s.Subscriber.Target, subscriber));
        }

        static void Deliver(string message, Type senderType, Type argType, object sender, object args)
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender));
            var key = (message, senderType, argType);
            List<Subscription> copy;
            lock (s_subs)
            {
                if (!s_subs.TryGetValue(key, out var list)) return;
                list.RemoveAll(s => !s.Subscriber.IsAlive);
                copy = list.ToList();
            }
            foreach (var s in copy)
            {
                // a subscription an earlier callback of this same send removed is not called
                lock (s_subs) if (!s_subs[key].Contains(s)) continue;
                if (s.Source == null || ReferenceEquals(s.Source, sender)) s.Callback(sender, args);
            }
        }

        /// <summary>Drops every subscription (for tests that start the app again in one process).</summary>
        public static void ClearSubscribers() { lock (s_subs) s_subs.Clear(); }
    }

    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }

    /// <summary>The device is an Android phone; work meant for the main thread runs at once on the caller's thread.</summary>
    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";

        /// <summary>
        /// This can be set here and is Android unless changed. In Xamarin.Forms it is read-only and
        /// reports the platform the app runs on.
        /// </summary>
        public static string RuntimePlatform { get; set; } = Android;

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
    }

    /// <summary>Resolves the implementations the platform registered (Register or RegisterSingleton); one instance each.</summary>
    public static class DependencyService
    {
        static readonly Dictionary<Type, Func<object>> s_types = new Dictionary<Type, Func<object>>();
        static readonly Dictionary<Type, object> s_instances = new Dictionary<Type, object>();

        public static void Register<T>() where T : class => Register<T, T>();
        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        { lock (s_types) { s_types[typeof(T)] = () => Activator.CreateInstance<TImpl>(); s_instances.Remove(typeof(T)); } }
        public static void RegisterSingleton<T>(T instance) where T : class
        { lock (s_types) { s_types[typeof(T)] = () => instance; s_instances[typeof(T)] = instance; } }

        /// <summary>
        /// Here this only calls Get. In Xamarin.Forms, Resolve first asks a resolver installed with
        /// DependencyResolver.ResolveUsing and falls back to Get when that gives null.
        /// </summary>
        public static T Resolve<T>() where T : class => Get<T>();

        /// <summary>The registered implementation of <typeparamref name="T"/>, or null when none is registered.</summary>
        public static T Get<T>() where T : class
        {
            // No fetch target is taken, so every call returns the one cached instance.
            // Xamarin.Forms can instead hand out a new instance per call when asked with
            // DependencyFetchTarget.NewInstance.
            lock (s_types)
            {
                if (s_instances.TryGetValue(typeof(T), out var o)) return (T)o;
                if (!s_types.TryGetValue(typeof(T), out var make)) return null;
                return (T)(s_instances[typeof(T)] = make());
            }
        }
    }
}
