// Stand-in for Prism (Prism.Navigation.PageNavigationService): the navigation service of one page's
// view model (or, with no page, the application's own); the work is done by NavigationEngine.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Navigation
{
    internal sealed class PageNavigationService : INavigationService
    {
        readonly NavigationEngine engine;
        readonly Page page;

        public PageNavigationService(NavigationEngine engine, Page page)
        {
            this.engine = engine;
            this.page = page;
        }

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return engine.RunAsync(() => engine.NavigateAsync(page, name, parameters, useModalNavigation == true, animated, false));
        }

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            // OriginalString for both kinds: a relative Uri offers nothing else, and an absolute
            // "/X" reads file:///X on Linux. An absolute Uri (the app's logout) always starts anew. A
            // relative "/A/B" is relative navigation, as in Prism (from the menu it replaces Detail);
            // a relative "/X" covers the screen as a string "/X" does.
            bool reset = uri != null && uri.IsAbsoluteUri;
            string path = uri?.OriginalString;
            if (!reset && path != null && path.Trim('/').Contains("/"))
                path = path.TrimStart('/');
            return engine.RunAsync(() => engine.NavigateAsync(page, path, parameters, useModalNavigation == true, animated, reset));
        }

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null)
        {
            return engine.RunAsync(() => engine.GoBackAsync(page, parameters));
        }

        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null)
        {
            return engine.RunAsync(() => engine.GoBackToRootAsync(parameters));
        }
    }
}
