// Stand-in for Prism (Prism.Navigation.INavigationService): navigation as a view model sees it.
using System;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    /// <summary>
    /// Each view model gets one bound to its own page. A path is "A/B/C", each segment "Name?key=value";
    /// a leading "/" is absolute. The Task completes once the new pages exist and OnNavigatedTo ran;
    /// failures (an unknown name, nothing to go back to) come back as a failed result, never as an exception.
    /// </summary>
    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null);

        Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null);
    }
}
