/*
 * Sets up the app's main tabbed screen. The window title follows the selected tab, a "SetHome"
 * message jumps back to the first tab, and on Android the tabs sit at the bottom without swipe
 * paging.
 */
using CyviRo.Views.Chats;
using CyviRo.Views.Dashboard;
using CyviRo.Views.DanhBa;
using CyviRo.Views.LichCongTac;
using CyviRo.Views.TimKiem;

using System;


using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainTabbedPageView : Xamarin.Forms.TabbedPage
    {
        public MainTabbedPageView()
        {
            InitializeComponent();
            Title = "Trang chủ";
            // The title is chosen by the selected tab's icon file name; a tab whose icon matches
            // none of these keeps the previous title.
            CurrentPageChanged += (sender, e) =>
            {
                if ((string)CurrentPage.Icon == "ic_home_primary.png") Title = "Trang chủ";

                if ((string)CurrentPage.Icon == "ic_LichLamViec_primary.png") Title = "Lịch công tác";

                if ((string)CurrentPage.Icon == "ic_TraoDoi_primary.png") Title = "Trao đổi";

                if ((string)CurrentPage.Icon == "ic_DanhBa_primary.png") Title = "Danh bạ";

                if ((string)CurrentPage.Icon == "ic_TimKiem_primary.png") Title = "Tìm kiếm";
            };
            // The message payload is ignored; whichever child comes first in Children becomes
            // current.
            MessagingCenter.Subscribe<string>(this, "SetHome", (listItem) =>
            {
                var page = this.Children.GetEnumerator(); page.MoveNext();
                CurrentPage = page.Current;
            });
            this.On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            // Horizontal swipes therefore do not switch tabs.
            On<Android>().SetIsSwipePagingEnabled(false);
        }
    }
}
