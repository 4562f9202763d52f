/*
 * Builds, in code, the view for one attached-file row: a three-column Grid holding an icon, a thin
 * vertical divider and a file-name label. The label shows the current item's FileName. Tapping the
 * label runs the TapTinDinhKiem command from the binding context of the page element named
 * ListFile, passing the row's own item as the parameter.
 */
using Xamarin.Forms;

namespace CyviRo.Views.Dashboard.DanhSachChiDao
{
    public partial class ChiTietVanBan_ChiDaoView : ContentPage
    {
        /// <summary>
        /// Each call creates a fresh Grid and its children and returns the Grid typed as object.
        /// </summary>
        private object LoadDataTemplate()
        {
            var view = new Grid();
            view.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(10, 0, 0, 0));
            // The columns are a fixed 30 units for the icon, Auto sized to the 1-unit divider, and
            // star taking the remaining width for the file name.
            view.ColumnDefinitions.Add(new ColumnDefinition {
                Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30")
            });
            view.ColumnDefinitions.Add(new ColumnDefinition {
                Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto")
            });
            view.ColumnDefinitions.Add(new ColumnDefinition {
                Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*")
            });

            // No Grid.Column is set, so the icon stays in column 0. The font and colour casts
            // throw if those resource keys are missing or hold other types.
            var icon = new Label();
            icon.SetValue(Xamarin.Forms.Label.TextProperty, "attach_file");
            icon.FontFamily = (OnPlatform<string>)global::Xamarin.Forms.Application.Current.Resources["MaterialIcons"];
            icon.TextColor = (Color)global::Xamarin.Forms.Application.Current.Resources["ColorPrimary"];
            icon.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
            icon.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
            icon.FontSize = 24;
            view.Children.Add(icon);

            var divider = new BoxView();
            divider.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
            divider.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 1.0);
            divider.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            // Equal RGB components give a light grey, and alpha 1 makes it opaque.
            divider.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, new Xamarin.Forms.Color(0.8666666746139526, 0.8666666746139526, 0.8666666746139526, 1));
            view.Children.Add(divider);

            var fileName = new Label();
            fileName.SetValue(Xamarin.Forms.Grid.ColumnProperty, 2);
            fileName.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
            fileName.Style = (Style)global::Xamarin.Forms.Application.Current.Resources["LabelNormal"];
            fileName.SetValue(Xamarin.Forms.Label.TextDecorationsProperty, new global::Xamarin.Forms.TextDecorationConverter().ConvertFromInvariantString("Underline"));
            fileName.SetValue(Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Italic"));
            // This binding has no Source, so it resolves against the row's BindingContext, which
            // is the item.
            var LoadDataTemplateBindable1 = new Binding {
                Path = "FileName"
            };
            fileName.SetBinding(Xamarin.Forms.Label.TextProperty, LoadDataTemplateBindable1);

            var tap = new TapGestureRecognizer();
            // The command is read from ListFile's BindingContext rather than the item. ListFile is
            // looked up by name when this method runs.
            var LoadDataTemplateBindable2 = new Binding {
                Path = "BindingContext.TapTinDinhKiem",
                Source = this.FindByName<BindableObject>("ListFile")
            };
            tap.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, LoadDataTemplateBindable2);
            // The "." path passes the whole bound item as the command parameter.
            var LoadDataTemplateBindable3 = new Binding {
                Path = "."
            };
            tap.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, LoadDataTemplateBindable3);
            // Only the file-name label responds to taps; the icon and divider do not.
            fileName.GestureRecognizers.Add(tap);
            view.Children.Add(fileName);

            return view;
        }
    }
}
