/*
 * Builds three item templates for dashboard lists, each creating a ListThongKe_DashBoardView per
 * row whose counts and title are bound to the row item. Tap targets are bound through the
 * BindingContext of the named elements LstCD_PXL or LstVBDen, not through the row. Each template
 * differs only in property paths, the command used, and whether the third count is shown.
 */
using CyviRo.Extensions.DashBoard;
using Xamarin.Forms;

namespace CyviRo.Views.Dashboard
{
    public partial class Dashboard_MainView : ContentPage
    {
        /// <summary>
        /// Each call to the template's factory creates a new view, so bindings are set per row and
        /// the row item becomes the view's BindingContext.
        /// </summary>
        private DataTemplate CreateThongKeChiDaoTemplate()
        {
            return new DataTemplate(() =>
            {
                var view = new ListThongKe_DashBoardView();
                view.SetBinding(ListThongKe_DashBoardView.intQuaHanProperty, "ChuaXuLyQuaHan");
                view.SetBinding(ListThongKe_DashBoardView.intConHanProperty, "ChuaXuLyConHan");
                view.SetBinding(ListThongKe_DashBoardView.intKhongHanProperty, "ChuaXuLyKhongCoHan");
                view.SetBinding(ListThongKe_DashBoardView.TitleProperty, "XuLy");
                // The row's own context is the item, so the command is reached via the
                // BindingContext of LstCD_PXL. All three tap targets share one command, and they
                // are told apart only by the parameter bound below.
                view.SetBinding(ListThongKe_DashBoardView.QuaHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser", source: LstCD_PXL));
                view.SetBinding(ListThongKe_DashBoardView.ConHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser", source: LstCD_PXL));
                view.SetBinding(ListThongKe_DashBoardView.KhongHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser", source: LstCD_PXL));
                // The "." path passes the whole row item as the parameter to whichever tap command
                // fires.
                view.SetBinding(ListThongKe_DashBoardView.TappedCommandParamProperty, ".");
                return view;
            });
        }

        /// <summary>
        /// Same layout as the template above, but all three taps go to
        /// goThongKeChiDao_LstUser_CuaToi.
        /// </summary>
        private DataTemplate CreateChiDaoTemplate()
        {
            return new DataTemplate(() =>
            {
                var view = new ListThongKe_DashBoardView();
                view.SetBinding(ListThongKe_DashBoardView.intQuaHanProperty, "ChuaXuLyQuaHan");
                view.SetBinding(ListThongKe_DashBoardView.intConHanProperty, "ChuaXuLyConHan");
                view.SetBinding(ListThongKe_DashBoardView.intKhongHanProperty, "ChuaXuLyKhongCoHan");
                view.SetBinding(ListThongKe_DashBoardView.TitleProperty, "XuLy");
                view.SetBinding(ListThongKe_DashBoardView.QuaHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser_CuaToi", source: LstCD_PXL));
                view.SetBinding(ListThongKe_DashBoardView.ConHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser_CuaToi", source: LstCD_PXL));
                view.SetBinding(ListThongKe_DashBoardView.KhongHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser_CuaToi", source: LstCD_PXL));
                view.SetBinding(ListThongKe_DashBoardView.TappedCommandParamProperty, ".");
                return view;
            });
        }

        private DataTemplate CreateVanBanDenTemplate()
        {
            return new DataTemplate(() =>
            {
                var view = new ListThongKe_DashBoardView();
                // These paths are lower-case, unlike the first two templates. A path that matches
                // no property on the item leaves the count at its default.
                view.SetBinding(ListThongKe_DashBoardView.intQuaHanProperty, "chuaXuLyQuaHan");
                view.SetBinding(ListThongKe_DashBoardView.intConHanProperty, "chuaXuLyConHan");
                view.SetBinding(ListThongKe_DashBoardView.TitleProperty, "xuLy");
                // This is a fixed value, not a binding. It turns off the third count, so that
                // count and its tap target are not bound here.
                view.SetValue(ListThongKe_DashBoardView.isKhongHanProperty, false);
                view.SetBinding(ListThongKe_DashBoardView.QuaHan_TappedProperty,
                    new Binding("BindingContext.goVanBanDenList_lst", source: LstVBDen));
                view.SetBinding(ListThongKe_DashBoardView.ConHan_TappedProperty,
                    new Binding("BindingContext.goVanBanDenList_lst", source: LstVBDen));
                view.SetBinding(ListThongKe_DashBoardView.TappedCommandParamProperty, ".");
                return view;
            });
        }
    }
}
