// Stand-in for Prism (Prism.IPlatformInitializer): the platform head's registrations.
using Prism.Ioc;

namespace Prism
{
    /// <summary>Passed to PrismApplication by the platform head; registers what only the platform has.</summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
