/*
 * Loads the page's XAML markup at runtime and then binds four named elements, a stack layout, two
 * pickers and a list view, to same-named fields so the rest of the partial class can use them.
 */
namespace CyviRo.Views.Dashboard.DanhSachChiDao {
    public partial class Menu_DanhSachChiDaoView : global::Xamarin.Forms.ContentPage {
        
        private void __InitComponentRuntime() {
            // This must run before the lookups below, because the named elements only exist in the
            // page's name scope once the markup is loaded.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::CyviRo.Views.Dashboard.DanhSachChiDao.Menu_DanhSachChiDaoView));
            this.tknc = ((global::Xamarin.Forms.StackLayout)(global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "tknc")));
            this.PhuongPicker = ((global::Xamarin.Forms.Picker)(global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "PhuongPicker")));
            this.DuongPicker = ((global::Xamarin.Forms.Picker)(global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Picker>(this, "DuongPicker")));
            this.list = ((global::Xamarin.Forms.ListView)(global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "list")));
        }
    }
}
