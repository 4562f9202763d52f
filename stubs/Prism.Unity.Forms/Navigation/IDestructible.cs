// Stand-in for Prism (Prism.Navigation.IDestructible): a view model hears that its page is gone for good.
namespace Prism.Navigation
{
    public interface IDestructible
    {
        void Destroy();
    }
}
