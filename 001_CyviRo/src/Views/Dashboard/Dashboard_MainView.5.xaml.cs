using System.Net.Http;
using System.Runtime.InteropServices.ComTypes;
using Acr.UserDialogs;
using CyviRo.Extensions.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard_MainView : ContentPage
    {
        public Dashboard_MainView()
        {

            InitializeComponent();
        }

        /// <summary>
        /// Builds the row template for the LstCD_PXL list. Each generated row binds its three
        /// counts and title to the item's properties, while all three tap commands point at the one
        /// page-level command.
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
                // The row's own BindingContext is the list item, so the command is fetched through
                // LstCD_PXL's BindingContext. Without the explicit source, the path would resolve
                // against the item and find nothing.
                view.SetBinding(ListThongKe_DashBoardView.QuaHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser", source: LstCD_PXL));
                view.SetBinding(ListThongKe_DashBoardView.ConHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser", source: LstCD_PXL));
                view.SetBinding(ListThongKe_DashBoardView.KhongHan_TappedProperty,
                    new Binding("BindingContext.goThongKeChiDao_LstUser", source: LstCD_PXL));
                // "." passes the whole row item as the command parameter.
                view.SetBinding(ListThongKe_DashBoardView.TappedCommandParamProperty, ".");
                return view;
            });
        }
    }
}
