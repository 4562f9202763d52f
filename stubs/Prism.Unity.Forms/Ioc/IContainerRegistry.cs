// Stand-in for Prism (Prism.Ioc.IContainerRegistry): the registrations App and the platform head make.
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        /// <summary>Every resolve of TFrom creates a new TTo, its constructor arguments resolved from the container.</summary>
        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;

        /// <summary>Every resolve of T returns this same instance.</summary>
        IContainerRegistry RegisterInstance<T>(T instance);

        /// <summary>Makes TView reachable by name (the view's class name unless given), with a new TViewModel as its BindingContext.</summary>
        IContainerRegistry RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page where TViewModel : class;

        /// <summary>Makes TView reachable by name (the view's class name unless given), without a view model.</summary>
        IContainerRegistry RegisterForNavigation<TView>(string name = null) where TView : Page;
    }
}
