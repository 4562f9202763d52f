// Stand-in for Prism (Prism.Common.PageUtilities): which page is on screen, and the page-tree
// walks the navigation stand-in shares.
using System.Collections.Generic;
using Xamarin.Forms;

#pragma warning disable CS0618 // MasterDetailPage is obsolete in Xamarin.Forms 5 but the app uses it

namespace Prism.Common
{
    public static class PageUtilities
    {
        /// <summary>
        /// The visible leaf page: the top of the modal stack (else mainPage), then recursively a
        /// MasterDetailPage's Detail, a NavigationPage's or TabbedPage's CurrentPage.
        /// </summary>
        public static Page GetCurrentPage(Page mainPage)
        {
            if (mainPage == null)
                return null;
            var modals = mainPage.Navigation.ModalStack;
            return GetVisibleLeaf(modals.Count > 0 ? modals[modals.Count - 1] : mainPage);
        }

        internal static Page GetVisibleLeaf(Page page)
        {
            for (var child = GetVisibleChild(page); child != null; child = GetVisibleChild(page))
                page = child;
            return page;
        }

        internal static Page GetVisibleChild(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    return navigation.CurrentPage;
                case MultiPage<Page> multi:
                    return multi.CurrentPage;
                case MasterDetailPage masterDetail:
                    return masterDetail.Detail;
                case FlyoutPage flyout:
                    return flyout.Detail;
                default:
                    return null;
            }
        }

        /// <summary>Every page a page holds: its navigation stack, its tabs, its Master and Detail.</summary>
        internal static IEnumerable<Page> GetChildPages(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    return navigation.Navigation.NavigationStack;
                case MultiPage<Page> multi:
                    return multi.Children;
                case MasterDetailPage masterDetail:
                    return NonNull(masterDetail.Master, masterDetail.Detail);
                case FlyoutPage flyout:
                    return NonNull(flyout.Flyout, flyout.Detail);
                default:
                    return new Page[0];
            }
        }

        /// <summary>The MasterDetailPage (or FlyoutPage) that the page is, or whose menu page it is; else null.</summary>
        internal static Page GetMenuOwner(Page page)
        {
            if (page is MasterDetailPage || page is FlyoutPage)
                return page;
            if (page.Parent is MasterDetailPage masterDetail && masterDetail.Master == page)
                return masterDetail;
            if (page.Parent is FlyoutPage flyout && flyout.Flyout == page)
                return flyout;
            return null;
        }

        internal static void SetDetail(Page owner, Page detail)
        {
            if (owner is MasterDetailPage masterDetail)
            {
                masterDetail.Detail = detail;
                if (masterDetail.IsPresented)
                    masterDetail.IsPresented = false;
            }
            else if (owner is FlyoutPage flyout)
            {
                flyout.Detail = detail;
                if (flyout.IsPresented)
                    flyout.IsPresented = false;
            }
        }

        internal static NavigationPage GetEnclosingNavigationPage(Page page)
        {
            for (var parent = page.Parent; parent is Page; parent = parent.Parent)
            {
                if (parent is NavigationPage navigation)
                    return navigation;
            }
            return null;
        }

        /// <summary>True while the page hangs under the application (as MainPage or a modal).</summary>
        internal static bool IsAttached(Page page)
        {
            Element element = page;
            while (element is Page)
                element = element.Parent;
            return element is Application;
        }

        static IEnumerable<Page> NonNull(Page first, Page second)
        {
            if (first != null)
                yield return first;
            if (second != null)
                yield return second;
        }
    }
}
