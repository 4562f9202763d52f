// Stand-in for Prism.Unity's container extension: hands registrations and resolves on to the
// Unity package and keeps the navigation registrations (name -> view, view -> view model).
using System;
using Prism.Navigation;
using Unity;
using Xamarin.Forms;

namespace Prism.Ioc
{
    internal sealed class UnityContainerAdapter : IContainerRegistry, IContainerProvider
    {
        readonly IUnityContainer unity = new UnityContainer();

        public ViewRegistry Views { get; } = new ViewRegistry();

        public IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom
        {
            unity.RegisterType<TFrom, TTo>();
            return this;
        }

        public IContainerRegistry RegisterInstance<T>(T instance)
        {
            unity.RegisterInstance<T>(instance);
            return this;
        }

        public IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page where TViewModel : class
        {
            // Kept in Views only; Prism instead registers the view in the container by name and
            // the view model with ViewModelLocationProvider.
            Views.Add(name, typeof(TView), typeof(TViewModel));
            return this;
        }

        public IContainerRegistry RegisterForNavigation<TView>(string name = null) where TView : Page
        {
            Views.Add(name, typeof(TView), null);
            return this;
        }

        public T Resolve<T>()
        {
            return unity.Resolve<T>();
        }

        public object Resolve(Type type)
        {
            return unity.Resolve(type);
        }
    }
}
