/*
 * Builds the view for one statistics entry: its three counts and title bind to the entry itself,
 * while all three tap targets bind to one command read from listCDN's binding context.
 */
using CyviRo.Extensions.DashBoard;
using Xamarin.Forms;

namespace CyviRo.Views.Dashboard
{
    public partial class Dashboard_MainView : ContentPage
    {
        object LoadThongKeTemplate()
        {
            var view = new ListThongKe_DashBoardView();

            view.SetBinding(ListThongKe_DashBoardView.intQuaHanProperty, "ChuaXuLyQuaHan");

            view.SetBinding(ListThongKe_DashBoardView.intConHanProperty, "ChuaXuLyConHan");

            view.SetBinding(ListThongKe_DashBoardView.intKhongHanProperty, "ChuaXuLyKhongCoHan");

            view.SetBinding(ListThongKe_DashBoardView.TitleProperty, "TenBoSo");

            // The path is resolved against listCDN instead of the entry, so the overdue, in-term
            // and no-deadline taps all reach the same command object.
            view.SetBinding(ListThongKe_DashBoardView.QuaHan_TappedProperty,
                new Binding("BindingContext.goThongKeChiDao_Nguon_DanhSach", source: listCDN));

            view.SetBinding(ListThongKe_DashBoardView.ConHan_TappedProperty,
                new Binding("BindingContext.goThongKeChiDao_Nguon_DanhSach", source: listCDN));

            view.SetBinding(ListThongKe_DashBoardView.KhongHan_TappedProperty,
                new Binding("BindingContext.goThongKeChiDao_Nguon_DanhSach", source: listCDN));

            // Path "." passes the whole bound entry as the command parameter.
            view.SetBinding(ListThongKe_DashBoardView.TappedCommandParamProperty, ".");
            return view;
        }
    }
}
