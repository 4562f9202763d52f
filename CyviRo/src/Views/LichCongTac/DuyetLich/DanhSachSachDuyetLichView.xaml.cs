/*
 * Builds a compiled XAML page and gives its list an item template whose views come from a factory
 * method.
 */
using Prism.Unity;
using CyviRo.Extensions;
using CyviRo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.LichCongTac.DuyetLich
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DanhSachSachDuyetLichView : ContentPage
    {
        public DanhSachSachDuyetLichView()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which assigns listIso.
            listIso.ItemTemplate = new DataTemplate(LoadDataTemplate);
        }
    }
}
