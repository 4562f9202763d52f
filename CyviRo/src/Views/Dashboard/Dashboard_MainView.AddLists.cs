using System.Collections;
using Xamarin.Forms;

namespace CyviRo.Views.Dashboard
{
    public partial class Dashboard_MainView : ContentPage
    {
        // The lists take their rows from their bindings in the XAML; these give each list its row
        // template. The view model's lists the constructor hands in are those same bindings' sources
        // (null while the page has no view model yet), so they are not set a second time here.

        private void AddStacklayoutVanBanDen(IEnumerable lstVBDenHome)
        {
            BindableLayout.SetItemTemplate(LstVBDen, CreateVanBanDenTemplate());
        }

        private void AddStacklayoutVanBanDi(IEnumerable lstVBDiHome)
        {
            BindableLayout.SetItemTemplate(LstVBDi, VanBanDiThongKeTemplate);
        }

        private void AddStackCongViecPhoi(IEnumerable lstCongViecPhoiHopHome)
        {
            BindableLayout.SetItemTemplate(LstCD_PXL, CreateThongKeChiDaoTemplate());
        }

        private void AddStackCongViec(IEnumerable lstCongViecChinhHome)
        {
            BindableLayout.SetItemTemplate(listCDN, new DataTemplate(LoadThongKeTemplate));
            BindableLayout.SetItemTemplate(LstCD_CuaToi, CreateChiDaoTemplate());
        }

        private void AddNhacViec(IEnumerable listCongViecNhacHome)
        {
            // csel_DanhSachNhacViec binds DanhSachNhacViec; its template is set before this call.
        }
    }
}
