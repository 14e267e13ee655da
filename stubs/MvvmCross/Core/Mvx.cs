// Stand-in for MvvmCross's IoC container (MvvmCross.Platform.Mvx), written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Platform
{
    public static class Mvx
    {
        static readonly Dictionary<Type, Func<object>> _Factories = new Dictionary<Type, Func<object>>();

        /// <summary>Forgets every registration; an app start begins with an empty container.</summary>
        public static void Reset()
        {
            lock (_Factories) _Factories.Clear();
        }

        public static void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            RegisterSingleton(typeof(TInterface), () => instance);
        }

        public static void RegisterSingleton(Type interfaceType, Func<object> constructor)
        {
            var lazy = new Lazy<object>(constructor);
            lock (_Factories) _Factories[interfaceType] = () => lazy.Value;
        }

        public static T Resolve<T>() where T : class
        {
            Func<object> factory;
            lock (_Factories)
                if (!_Factories.TryGetValue(typeof(T), out factory))
                    throw new InvalidOperationException("Nothing registered for " + typeof(T).FullName);
            return (T)factory();
        }

        /// <summary>Builds a type through its public constructor with the most parameters it can resolve.</summary>
        public static object IocConstruct(Type type)
        {
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = ctor.GetParameters();
                var args = new object[parameters.Length];
                bool resolved = true;
                for (int i = 0; i < parameters.Length && resolved; i++)
                {
                    Func<object> factory;
                    lock (_Factories) resolved = _Factories.TryGetValue(parameters[i].ParameterType, out factory);
                    if (resolved) args[i] = factory();
                }
                if (resolved) return ctor.Invoke(args);
            }
            throw new InvalidOperationException("Cannot construct " + type.FullName);
        }
    }
}
