/*
 * Builds the row template for a list: each row is a two-column grid with a circular avatar on the
 * left, a name and position block on the right, and a thin divider underneath. A tap anywhere on
 * the row runs ItemTappedCommand from lstView's binding context and passes the row's item to it.
 * Each row binds to the item properties Avatar, FullName, isCreate and TenChucVu.
 */
using Xamarin.Forms;

namespace CyviRo.Views.Chats
{
    public partial class ChatLichSuView : ContentPage
    {
        private DataTemplate CreateItemTemplate()
        {
            // The factory lambda runs once for each cell the list creates, so every row gets its
            // own control instances; a single view can have only one parent.
            return new DataTemplate(() =>
            {
                TapGestureRecognizer tap = new TapGestureRecognizer();
                // The row's binding context is its item, so the command has to be reached through
                // lstView's BindingContext. The source is captured when the lambda runs, so
                // lstView must already be assigned by then.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemTappedCommand", source: lstView));
                // The "." path passes the whole row item as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // With no row or column set, the avatar sits in column 0, row 0: its 35 width plus
                // the 10 left margin is 45, which fits the 50-wide column.
                var avatar = new FFImageLoading.Forms.CachedImage()
                {
                    WidthRequest = 35,
                    HeightRequest = 35,
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DownsampleToViewSize = true,
                    CacheType = FFImageLoading.Cache.CacheType.Memory,
                    LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("profile.png"),
                    ErrorPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("profile.png"),
                    Transformations =
                    {
                        new FFImageLoading.Transformations.CircleTransformation()
                        {
                            BorderSize = 3,
                            BorderHexColor = "#FFFFFF"
                        }
                    }
                };
                // profile.png shows while the bound image loads and again if loading fails.
                avatar.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Avatar");

                var fullName = new Label
                {
                    FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                };
                fullName.SetBinding(Label.TextProperty, "FullName");
                // A dynamic resource makes the color follow later replacement of the "ColorBlack"
                // entry.
                fullName.SetDynamicResource(Label.TextColorProperty, "ColorBlack");

                // The font family and style are read from application resources once, when the row
                // is built, so later changes to those entries do not reach rows that already
                // exist.
                var creatorIcon = new Label
                {
                    FontFamily = (string)Application.Current.Resources["Themify"],
                    Text = "\uE631",
                    FontSize = 20,
                    Style = (Style)Application.Current.Resources["LabelBold"],
                };
                creatorIcon.SetDynamicResource(Label.TextColorProperty, "ColorRed");
                // Column 1 is auto width, so the icon takes only its own width and the star column
                // 0 gives the name the rest.
                Grid.SetColumn(creatorIcon, 1);
                // When isCreate is false, the icon is hidden and the auto column shrinks, giving
                // its space to the name.
                creatorIcon.SetBinding(VisualElement.IsVisibleProperty, "isCreate");

                var position = new Label
                {
                    TextColor = Color.FromRgba(139, 139, 139, 255),
                };
                position.SetBinding(Label.TextProperty, "TenChucVu");
                // Row 1 spans both columns, so the position text can use the full width under the
                // name and icon.
                Grid.SetRow(position, 1);
                Grid.SetColumnSpan(position, 2);

                // CenterAndExpand centers the two-line block vertically in the 70-high row.
                var info = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        new Grid()
                        {
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                            },
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            },
                            Children =
                            {
                                fullName,
                                creatorIcon,
                                position,
                            }
                        },
                    }
                };
                // Column 1 is star-sized, so the info block takes the row width minus the 50
                // avatar column.
                Grid.SetColumn(info, 1);

                var separator = new BoxView
                {
                    BackgroundColor = Color.FromRgba(216, 212, 212, 255)
                };
                // The separator fills the 1-high second row across both columns, drawing a
                // full-width divider line.
                Grid.SetColumnSpan(separator, 2);
                Grid.SetRow(separator, 1);

                // Each row is 71 high in total (70 plus 1). The tap recognizer sits on the outer
                // grid, so a tap on any part of the row fires it.
                return new ViewCell
                {
                    View = new Grid
                    {
                        GestureRecognizers = { tap },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(50) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        },
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(70) },
                            new RowDefinition { Height = new GridLength(1) }
                        },
                        Children =
                        {
                            avatar,
                            info,
                            separator,
                        }
                    }
                };
            });
        }
    }
}
