/*
 * Supplies a per-item template that builds a ListThongKe_DashBoardView, binding its counts and
 * title to the item and its two tap commands to LstVBDi's binding context.
 */
using PanCardView.EventArgs;
using CyviRo.Extensions.DashBoard;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace CyviRo.Views.Dashboard 
{ 
	public partial class Dashboard_MainView : ContentPage
	{
		/// <summary>
		/// Expression-bodied, so each read returns a new DataTemplate instance.
		/// </summary>
		private DataTemplate VanBanDiThongKeTemplate => new DataTemplate(() =>
		{
			var view = new ListThongKe_DashBoardView();
			view.SetBinding(ListThongKe_DashBoardView.intQuaHanProperty, "DaPhatHanh");
			view.SetBinding(ListThongKe_DashBoardView.intConHanProperty, "ChoPhatHanh");
			view.SetBinding(ListThongKe_DashBoardView.TitleProperty, "XuLy");
			// Set directly rather than bound, so every item gets false.
			view.SetValue(ListThongKe_DashBoardView.isKhongHanProperty, false);
			// The explicit source makes this path resolve on LstVBDi rather than on the item, so
			// the commands come from the list's context.
			view.SetBinding(ListThongKe_DashBoardView.QuaHan_TappedProperty,
				new Binding("BindingContext.goVanBanDiList_lst_DPH", source: LstVBDi));
			view.SetBinding(ListThongKe_DashBoardView.ConHan_TappedProperty,
				new Binding("BindingContext.goVanBanDiList_lst_CPH", source: LstVBDi));
			// "." passes the whole item as the command parameter.
			view.SetBinding(ListThongKe_DashBoardView.TappedCommandParamProperty, ".");
			return view;
		});
	}
}
