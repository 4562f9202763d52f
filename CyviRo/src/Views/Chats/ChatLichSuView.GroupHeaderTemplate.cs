/*
 * Builds the header cell for grouped list sections: a grey two-column grid that shows the group's
 * Key and, in red, the count of its DanhBas items in parentheses. Styles and colors are found by
 * key, first in this page's resources and then in the application's.
 */
using Xamarin.Forms;
using CyviRo.Models.Chats;
using CyviRo.ViewModels.Chats;

namespace CyviRo.Views.Chats
{
    public partial class ChatLichSuView : ContentPage
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs once for each header cell, so every header gets its own grid and
            // labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = Color.FromHex("#E3E3E3"),
                    Padding = new Thickness(5)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });

                var keyLabel = new Label
                {
                    TextColor = Color.FromHex("#1976D2"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)FindStaticResource("LabelBold")
                };
                keyLabel.SetBinding(Label.TextProperty, "Key");
                grid.Children.Add(keyLabel);

                var countLabel = new Label
                {
                    TextColor = (Color)FindStaticResource("ColorRed"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)FindStaticResource("LabelBold")
                };
                // The path is resolved on the group object, so a group holding 3 DanhBas items
                // shows "(3)".
                countLabel.SetBinding(Label.TextProperty, "DanhBas.Count", stringFormat: "({0})");
                Grid.SetColumn(countLabel, 1);
                grid.Children.Add(countLabel);

                return new ViewCell { View = grid };
            });
        }

        private object FindStaticResource(string key)
        {
            object value;
            // A key defined on the page takes precedence over the same key defined
            // application-wide.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Returns null when neither dictionary holds the key.
            return null;
        }
    }
}
