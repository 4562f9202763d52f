// Stand-in for Prism's page navigation (the work behind Prism.Navigation.PageNavigationService and
// the view-model wiring of Prism.Mvvm.ViewModelLocator): builds pages from a path, gives each its
// registered view model, places them (MainPage, Detail, a NavigationPage, the modal stack), and
// tells the view models (OnNavigatedTo/OnNavigatedFrom, Destroy, IsActive).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Xamarin.Forms;

namespace Prism.Navigation
{
    internal sealed class NavigationEngine
    {
        readonly Application app;
        readonly UnityContainerAdapter container;

        // The view model this stand-in gave each page (an inherited BindingContext is not one).
        readonly ConditionalWeakTable<Page, object> viewModels = new ConditionalWeakTable<Page, object>();

        public NavigationEngine(Application app, UnityContainerAdapter container)
        {
            this.app = app;
            this.container = container;
        }

        public INavigationService CreateService(Page page)
        {
            return new PageNavigationService(this, page);
        }

        /// <summary>Runs one navigation; an exception becomes a failed result (and a line on stderr).</summary>
        public async Task<INavigationResult> RunAsync(Func<Task<INavigationResult>> work)
        {
            INavigationResult result;
            try
            {
                result = await work();
            }
            catch (Exception ex)
            {
                result = NavigationResult.Failed(ex);
            }
            if (!result.Success)
                Console.Error.WriteLine("[navigation] " + result.Exception);
            return result;
        }

        /// <summary>
        /// reset: start anew even for a single page (an absolute Uri object). Otherwise a multi-segment
        /// "/A/B" or the application's own relative path starts anew, "/A" covers the screen, and a
        /// relative path pushes (from the menu page's view model: replaces Detail).
        /// </summary>
        public async Task<INavigationResult> NavigateAsync(Page origin, string path, INavigationParameters parameters, bool modal, bool animated, bool reset)
        {
            var segments = Parse(path, out bool absolute);
            if (segments == null)
                return NavigationResult.Failed("Cannot navigate to \"" + path + "\": unknown page name or empty path.");

            var from = ScreenViewModel();
            var fresh = new List<Created>();
            var modals = new List<Page>();
            var removed = new List<Page>();
            if (app.MainPage == null || reset || (absolute && segments.Count > 1) || (!absolute && origin == null))
            {
                // A new start (app start, login, logout, the app's own relative paths): everything goes.
                removed.AddRange(await PopAllModalsAsync());
                if (app.MainPage != null)
                    removed.Add(app.MainPage);
                app.MainPage = await BuildAsync(segments, null, parameters, fresh, modals);
            }
            else if (absolute || modal)
            {
                // "/X" covers the screen over the page that opened it; GoBackAsync returns there.
                modals.Insert(0, await BuildAsync(segments, null, parameters, fresh, modals));
            }
            else
            {
                if (!PageUtilities.IsAttached(origin))
                    return NavigationResult.Failed("Cannot navigate to \"" + path + "\": the page that navigates is no longer shown.");
                var menuOwner = PageUtilities.GetMenuOwner(origin);
                var navigation = PageUtilities.GetEnclosingNavigationPage(origin);
                if (menuOwner != null)
                {
                    // From the menu: the new page(s) replace the Detail.
                    var detail = PageUtilities.GetVisibleChild(menuOwner);
                    if (detail != null)
                        removed.Add(detail);
                    PageUtilities.SetDetail(menuOwner, await BuildAsync(segments, null, parameters, fresh, modals));
                }
                else if (navigation == null || typeof(NavigationPage).IsAssignableFrom(segments[0].View))
                    modals.Insert(0, await BuildAsync(segments, null, parameters, fresh, modals));
                else
                    await BuildAsync(segments, navigation, parameters, fresh, modals);
            }
            foreach (var page in modals)
                await app.MainPage.Navigation.PushModalAsync(page, animated);

            Finish(from, parameters, NavigationMode.New, fresh, removed);
            return NavigationResult.Succeeded;
        }

        public async Task<INavigationResult> GoBackAsync(Page origin, INavigationParameters parameters)
        {
            var page = origin ?? PageUtilities.GetCurrentPage(app.MainPage);
            if (page == null || !PageUtilities.IsAttached(page))
                return NavigationResult.Failed("Nothing to go back from.");

            // The nearest NavigationPage above the page with something under it; else the modal it is in.
            var from = ScreenViewModel();
            var child = page;
            while (child.Parent is Page parent)
            {
                if (parent is NavigationPage navigation && navigation.CurrentPage == child && navigation.Navigation.NavigationStack.Count > 1)
                {
                    await navigation.PopAsync();
                    Finish(from, parameters, NavigationMode.Back, null, new List<Page> { child });
                    return NavigationResult.Succeeded;
                }
                child = parent;
            }
            var modals = app.MainPage.Navigation.ModalStack;
            if (modals.Count == 0 || modals[modals.Count - 1] != child)
                return NavigationResult.Failed("Nothing to go back to.");
            await app.MainPage.Navigation.PopModalAsync();
            Finish(from, parameters, NavigationMode.Back, null, new List<Page> { child });
            return NavigationResult.Succeeded;
        }

        public async Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters)
        {
            if (app.MainPage == null)
                return NavigationResult.Failed("No page yet.");
            var from = ScreenViewModel();
            var removed = await PopAllModalsAsync();

            // Down the visible path, every NavigationPage goes back to its root.
            for (var page = app.MainPage; page != null; page = PageUtilities.GetVisibleChild(page))
            {
                if (page is NavigationPage navigation && navigation.Navigation.NavigationStack.Count > 1)
                {
                    removed.AddRange(navigation.Navigation.NavigationStack.Skip(1));
                    await navigation.PopToRootAsync();
                }
            }
            if (removed.Count == 0)
                return NavigationResult.Failed("Already at the root.");
            Finish(from, parameters, NavigationMode.Back, null, removed);
            return NavigationResult.Succeeded;
        }

        /// <summary>
        /// Tells the view models, in this order: the one left OnNavigatedFrom; the new pages' (New)
        /// or the now visible one's (Back) OnNavigatedTo; the tabs' IsActive; the removed pages' Destroy.
        /// </summary>
        void Finish(object from, INavigationParameters parameters, NavigationMode mode, List<Created> fresh, List<Page> removed)
        {
            var destroyed = new List<object>();
            foreach (var page in removed)
                CollectViewModels(page, destroyed);

            (from as INavigationAware)?.OnNavigatedFrom(NavigationParameters.For(parameters, mode));
            if (fresh == null)
            {
                (ScreenViewModel() as INavigationAware)?.OnNavigatedTo(NavigationParameters.For(parameters, mode));
            }
            else
            {
                foreach (var created in fresh)
                    (ViewModelOf(created.Page) as INavigationAware)?.OnNavigatedTo(created.Parameters);
                foreach (var created in fresh)
                {
                    if (created.Page is TabbedPage tabs)
                        WatchTabs(tabs);
                }
            }
            foreach (var viewModel in destroyed.Distinct())
                (viewModel as IDestructible)?.Destroy();
        }

        /// <summary>
        /// Creates the pages of the path in order. The first becomes the root (returned), or is pushed on
        /// startNavigation when given; each next one goes where the previous page leads: a NavigationPage
        /// takes it on its stack, a MasterDetailPage as its Detail, anything else pushes it on the
        /// NavigationPage around (a TabbedPage: its selected tab's NavigationPage first), or modally.
        /// </summary>
        async Task<Page> BuildAsync(List<Segment> segments, NavigationPage startNavigation, INavigationParameters parameters, List<Created> fresh, List<Page> modals)
        {
            Page root = null;
            var navigation = startNavigation;
            Func<Page, Task> place = null;
            if (startNavigation != null)
                place = page => startNavigation.PushAsync(page);
            foreach (var segment in segments)
            {
                var page = CreatePage(segment, NavigationParameters.For(parameters, NavigationMode.New, segment.Query), fresh);
                if (place == null)
                    root = page;
                else
                    await place(page);

                var menuOwner = page is NavigationPage ? null : PageUtilities.GetMenuOwner(page);
                if (page is NavigationPage pageNavigation)
                    navigation = pageNavigation;
                else if (page is TabbedPage tabs && tabs.CurrentPage is NavigationPage tabNavigation)
                    navigation = tabNavigation;

                var target = navigation;
                if (menuOwner != null)
                    place = next => { PageUtilities.SetDetail(menuOwner, next); return Task.CompletedTask; };
                else if (target != null)
                    place = next => target.PushAsync(next);
                else
                    place = next => { modals.Add(next); return Task.CompletedTask; };
            }
            return root;
        }

        Page CreatePage(Segment segment, NavigationParameters parameters, List<Created> fresh)
        {
            var page = (Page)Activator.CreateInstance(segment.View, true);
            Wire(page, segment.ViewModel, parameters, fresh);
            if (page is TabbedPage tabs)
            {
                var selected = segment.Query.FirstOrDefault(pair => pair.Key == "selectedTab").Value;
                var tab = tabs.Children.FirstOrDefault(child =>
                    (child is NavigationPage tabNavigation ? tabNavigation.RootPage : child)?.GetType().Name == selected);
                if (tab != null)
                    tabs.CurrentPage = tab;
            }
            return page;
        }

        /// <summary>
        /// Gives the page a new view model (when one is registered), then does the same for the pages
        /// that XAML made inside it (tabs, Master), looked up by their type.
        /// </summary>
        void Wire(Page page, Type viewModelType, NavigationParameters parameters, List<Created> fresh)
        {
            if (viewModelType != null)
            {
                var viewModel = CreateViewModel(viewModelType, page);
                viewModels.Add(page, viewModel);
                page.BindingContext = viewModel;
            }
            fresh.Add(new Created(page, parameters));
            foreach (var child in PageUtilities.GetChildPages(page).ToList())
            {
                if (ViewModelOf(child) == null)
                    Wire(child, container.Views.ViewModelFor(child.GetType()), parameters, fresh);
            }
        }

        /// <summary>
        /// Creates the view model by reflection (internal classes too) with its longest constructor:
        /// an INavigationService parameter gets a service bound to the page, the rest come from the container.
        /// </summary>
        object CreateViewModel(Type viewModelType, Page page)
        {
            var constructor = viewModelType
                .GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderByDescending(candidate => candidate.GetParameters().Length)
                .First();
            var arguments = constructor.GetParameters()
                .Select(parameter => parameter.ParameterType == typeof(INavigationService) ? CreateService(page)
                    : parameter.ParameterType == typeof(IContainerProvider) ? container
                    : container.Resolve(parameter.ParameterType))
                .ToArray();
            try
            {
                return constructor.Invoke(arguments);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>IsActive follows the selected tab: true on the initial one, then on each change.</summary>
        void WatchTabs(TabbedPage tabs)
        {
            var selected = tabs.CurrentPage;
            SetActive(selected, true);
            tabs.CurrentPageChanged += (sender, e) =>
            {
                SetActive(selected, false);
                selected = tabs.CurrentPage;
                SetActive(selected, true);
            };
        }

        void SetActive(Page tab, bool active)
        {
            var page = tab is NavigationPage tabNavigation ? tabNavigation.RootPage : tab;
            if (ViewModelOf(page) is IActiveAware activeAware)
                activeAware.IsActive = active;
        }

        async Task<List<Page>> PopAllModalsAsync()
        {
            var popped = new List<Page>();
            while (app.MainPage != null && app.MainPage.Navigation.ModalStack.Count > 0)
                popped.Add(await app.MainPage.Navigation.PopModalAsync(false));
            return popped;
        }

        void CollectViewModels(Page page, List<object> into)
        {
            var viewModel = ViewModelOf(page);
            if (viewModel != null)
                into.Add(viewModel);
            foreach (var child in PageUtilities.GetChildPages(page))
                CollectViewModels(child, into);
        }

        object ViewModelOf(Page page)
        {
            return page != null && viewModels.TryGetValue(page, out var viewModel) ? viewModel : null;
        }

        object ScreenViewModel()
        {
            return ViewModelOf(PageUtilities.GetCurrentPage(app.MainPage));
        }

        /// <summary>"/A/B?key=value/C" into segments; null when empty, a name is unknown, or it ends in a bare NavigationPage.</summary>
        List<Segment> Parse(string path, out bool absolute)
        {
            path = path?.Trim() ?? string.Empty;
            absolute = path.StartsWith("/", StringComparison.Ordinal);
            var segments = new List<Segment>();
            foreach (var part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int question = part.IndexOf('?');
                var name = question < 0 ? part : part.Substring(0, question);
                if (!container.Views.TryGet(name, out var view, out var viewModel))
                    return null;
                var query = new List<KeyValuePair<string, string>>();
                if (question >= 0)
                {
                    foreach (var pair in part.Substring(question + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int equals = pair.IndexOf('=');
                        var key = equals < 0 ? pair : pair.Substring(0, equals);
                        var value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
                        query.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(key), Uri.UnescapeDataString(value)));
                    }
                }
                segments.Add(new Segment { View = view, ViewModel = viewModel, Query = query });
            }
            if (segments.Count == 0 || typeof(NavigationPage).IsAssignableFrom(segments[segments.Count - 1].View))
                return null;
            return segments;
        }

        sealed class Segment
        {
            public Type View;
            public Type ViewModel;
            public List<KeyValuePair<string, string>> Query;
        }

        /// <summary>A page made by this navigation, with the parameters its OnNavigatedTo gets.</summary>
        sealed class Created
        {
            public Created(Page page, NavigationParameters parameters)
            {
                Page = page;
                Parameters = parameters;
            }

            public Page Page { get; }

            public NavigationParameters Parameters { get; }
        }
    }
}
