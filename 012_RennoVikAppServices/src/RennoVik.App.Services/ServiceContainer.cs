using System;
using Xamarin.Forms;

namespace RennoVik.App.Services
{
    // Contenedor de los servicios de notificaciones push: el head nativo (BoostrapHelper) los registra,
    // App y el head los resuelven; cada tipo se crea una sola vez y queda en el DependencyService, donde el head
    // también lo busca.
    public static class ServiceContainer
    {
        public static void Register<T>(Func<T> factory) where T : class
        {
            DependencyService.RegisterSingleton(factory());
        }

        public static T Resolve<T>() where T : class
        {
            return DependencyService.Get<T>()
                ?? throw new InvalidOperationException($"No hay ningún servicio registrado para {typeof(T).Name}.");
        }
    }
}
