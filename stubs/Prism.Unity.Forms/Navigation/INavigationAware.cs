// Stand-in for Prism (Prism.Navigation.INavigationAware): a view model hears that its page was reached or left.
namespace Prism.Navigation
{
    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }
}
