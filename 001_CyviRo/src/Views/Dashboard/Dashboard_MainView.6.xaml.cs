using CyviRo.Extensions.DashBoard;
using Xamarin.Forms;

namespace CyviRo.Views.Dashboard
{
    public partial class Dashboard_MainView : ContentPage
    {
        /// <summary>
        /// Builds the item template for the ChiDao list: overdue, in-time and no-deadline counts,
        /// with every tap routed to the same page command.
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
                // Bound through LstCD_PXL's BindingContext, because each item's own context is the
                // row data, not the page view model.
                view.SetBinding(ListThongKe_DashBoardView.QuaHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser_CuaToi", source: LstCD_PXL));
                view.SetBinding(ListThongKe_DashBoardView.ConHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser_CuaToi", source: LstCD_PXL));
                view.SetBinding(ListThongKe_DashBoardView.KhongHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser_CuaToi", source: LstCD_PXL));
                // "." passes the whole row object as the command parameter, so one command can
                // tell which row was tapped.
                view.SetBinding(ListThongKe_DashBoardView.TappedCommandParamProperty, ".");
                return view;
            });
        }

        private DataTemplate CreateVanBanDenTemplate()
        {
            return new DataTemplate(() =>
            {
                var view = new ListThongKe_DashBoardView();
                // Property paths here are lower-case, unlike the ChiDao template, so they must
                // match this list's row type exactly.
                view.SetBinding(ListThongKe_DashBoardView.intQuaHanProperty, "chuaXuLyQuaHan");
                view.SetBinding(ListThongKe_DashBoardView.intConHanProperty, "chuaXuLyConHan");
                view.SetBinding(ListThongKe_DashBoardView.TitleProperty, "xuLy");
                // This list has no no-deadline count, so that part is switched off instead of
                // bound.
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
