using System;
using System.Collections.Concurrent;

namespace RennoVik.App.Services
{
    // Contenedor de los servicios de notificaciones push: el head nativo (BoostrapHelper) los registra,
    // App y el head los resuelven; cada tipo se crea una sola vez.
    public static class ServiceContainer
    {
        private static readonly ConcurrentDictionary<Type, Lazy<object>> Services = new ConcurrentDictionary<Type, Lazy<object>>();

        public static void Register<T>(Func<T> factory)
        {
            Services[typeof(T)] = new Lazy<object>(() => factory());
        }

        public static T Resolve<T>()
        {
            if (!Services.TryGetValue(typeof(T), out var service))
            {
                throw new InvalidOperationException($"No hay ningún servicio registrado para {typeof(T).Name}.");
            }
            return (T)service.Value;
        }
    }
}
