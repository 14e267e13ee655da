// Stand-in for MvvmCross's application and app start (MvvmCross.Core.ViewModels), written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.Views;
using MvvmCross.Platform;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public void Start(object hint = null)
        {
            Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(TViewModel), hint));
        }
    }

    public class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        /// <summary>The concrete classes of the application's own assembly.</summary>
        protected IEnumerable<Type> CreatableTypes()
        {
            return GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetConstructors().Any());
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
        }
    }
}

namespace MvvmCross.Platform.IoC
{
    using MvvmCross.Core.ViewModels;

    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
        {
            return types.Where(t => t.Name.EndsWith(endingWith));
        }

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        /// <summary>One instance per implementation, built on first resolve, shared by all its interfaces.</summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var implementationType = pair.ImplementationType;
                var instance = new Lazy<object>(() => Mvx.IocConstruct(implementationType));
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.RegisterSingleton(serviceType, () => instance.Value);
            }
        }
    }
}
