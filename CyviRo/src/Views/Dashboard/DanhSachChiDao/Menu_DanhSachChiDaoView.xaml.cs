/*
 * Code-behind for a list page: a switch shows or hides a search panel, and a change on either date
 * picker runs the view model's DateChange command.
 */
using CyviRo.ViewModels.Dashboard.DanhSachChiDao;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Menu_DanhSachChiDaoView : ContentPage
    {
        Menu_DanhSachChiDaoViewModel vm;
        public Menu_DanhSachChiDaoView()
        {
            InitializeComponent();
            // Item cells are built in code, after InitializeComponent has created the named list.
            list.ItemTemplate = new DataTemplate(BuildItemTemplateViewCell);
        }

        private void TKNC_Toggled(object sender, ToggledEventArgs e)
        {
            Switch i = (Switch)sender;
            tknc.IsVisible = (bool)i.IsToggled;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both date handlers use vm, so they depend on it being set here when the page
            // appears.
            vm = this.BindingContext as Menu_DanhSachChiDaoViewModel;
        }

        void Tungay_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            vm.DateChange.Execute(null);
        }

        void Denngay_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            vm.DateChange.Execute(null);
        }
    }
}
