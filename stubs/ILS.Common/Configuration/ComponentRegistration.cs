// Stand-in for the outside ILS.Common library: registers the component types, named as
// "Namespace.Type, Assembly" strings, for the interfaces that the licence client needs, and creates them
// with their constructor arguments resolved from the registered types (Microsoft.Extensions.DependencyInjection).
using System;
using Microsoft.Extensions.DependencyInjection;

namespace ILS.Common.Configuration
{
    public static class ComponentRegistration
    {
        private static IServiceCollection _services = new ServiceCollection();
        private static ServiceProvider _provider;

        public static bool Registered => _provider != null;

        public static void Reset()
        {
            _provider?.Dispose();
            _provider = null;
            _services = new ServiceCollection();
        }

        public static void RegisterComponent<T>(string typeName)
        {
            _services.AddTransient(typeof(T), Type.GetType(typeName, true));
        }

        public static void Build()
        {
            _provider = _services.BuildServiceProvider();
        }

        public static T CreateInstance<T>(string typeName)
        {
            return (T)ActivatorUtilities.CreateInstance(_provider, Type.GetType(typeName, true));
        }
    }
}
