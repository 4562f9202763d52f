// Stand-in for Prism (Prism.Navigation.NavigationParametersExtensions): the mode of the current OnNavigatedTo.
namespace Prism.Navigation
{
    public static class NavigationParametersExtensions
    {
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters)
        {
            return parameters is NavigationParameters navigationParameters ? navigationParameters.Mode : NavigationMode.New;
        }
    }
}
