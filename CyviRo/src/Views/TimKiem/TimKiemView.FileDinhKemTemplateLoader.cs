/*
 * Builds in code the item template for one attachment row: a grid with an icon, a thin vertical
 * divider and an underlined, italic file name. CreateFileDinhKemView makes a Loader whose parent
 * value and root are both the page, then calls LoadDataTemplate. That method looks up fonts,
 * colours and styles through FindResource, binds the name to the row's item, and links a tap on
 * the name to a command found on the page's "listVBDi" element.
 */
namespace CyviRo.Views.TimKiem
{
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public partial class TimKiemView : ContentPage
    {
        /// <summary>
        /// One attachment row of a result (the item template of Lst_FileDinhKem).
        /// </summary>
        private object CreateFileDinhKemView()
        {
            // A new Loader and a new grid are made on every call, so rows share no view objects.
            return new FileDinhKemTemplate.Loader { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        }

        private sealed partial class FileDinhKemTemplate
        {
            internal sealed class Loader
            {
                internal object[] parentValues;

                internal TimKiemView root;

                internal object LoadDataTemplate()
                {
                    Grid grid = new Grid
                    {
                        Margin = new Thickness(10.0, 0.0, 0.0, 0.0)
                    };
                    // Gives each row its own name scope, apart from the page's scope.
                    NameScope.SetNameScope(grid, new NameScope());

                    // Column 0 is a fixed 30 units for the icon, column 1 sizes to the 1-unit
                    // divider, and column 2 takes all the remaining width for the name.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                    Label iconLabel = new Label
                    {
                        Text = "attach_file",
                        FontFamily = (OnPlatform<string>)FindResource("MaterialIcons"),
                        TextColor = (Color)FindResource("ColorPrimary"),
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        FontSize = 24
                    };
                    grid.Children.Add(iconLabel);

                    BoxView separator = new BoxView
                    {
                        WidthRequest = 1.0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.FromRgb(221, 221, 221)
                    };
                    Grid.SetColumn(separator, 1);
                    grid.Children.Add(separator);

                    Label fileLabel = new Label
                    {
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Style = (Style)FindResource("LabelNormal"),
                        TextDecorations = TextDecorations.Underline,
                        FontAttributes = FontAttributes.Italic
                    };
                    Grid.SetColumn(fileLabel, 2);
                    // The row's binding context is its attachment item, so "FileName" is read from
                    // that item.
                    fileLabel.SetBinding(Label.TextProperty, new Binding("FileName"));

                    TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                    // The command comes from the BindingContext of the page's "listVBDi" element,
                    // not from the row's item. That element is looked up once each time a row is
                    // built.
                    tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapTinDinhKiem", source: root.FindByName<object>("listVBDi")));
                    // "." passes the row's whole item as the command parameter.
                    tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    fileLabel.GestureRecognizers.Add(tapGesture);
                    grid.Children.Add(fileLabel);

                    return grid;
                }

                /// <summary>
                /// Checks each parent's own Resources in order and returns the first match. If none
                /// has the key, it falls back to the application dictionary, whose indexer throws
                /// when the key is absent there too.
                /// </summary>
                private object FindResource(string key)
                {
                    foreach (object parent in parentValues)
                    {
                        VisualElement element = parent as VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        {
                            return value;
                        }
                    }

                    return Application.Current.Resources[key];
                }
            }
        }
    }
}
