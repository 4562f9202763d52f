// Stand-in for Prism.Unity.Forms (Prism.Unity.PrismApplication): the application base that builds
// the container, takes the registrations and starts the app.
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            var container = new UnityContainerAdapter();
            Container = container;
            NavigationService = new NavigationEngine(this, container).CreateService(null);
            container.RegisterInstance<INavigationService>(NavigationService);
            RegisterTypes(container);
            initializer?.RegisterTypes(container);
            OnInitialized();
        }

        protected IContainerProvider Container { get; }

        /// <summary>The application's own service: it belongs to no page; with no MainPage yet, navigating sets it.</summary>
        protected INavigationService NavigationService { get; }

        /// <summary>The app's registrations: pages with their view models, and the services they take.</summary>
        protected virtual void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        protected abstract void OnInitialized();
    }
}
