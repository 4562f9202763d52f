/*
 * Both templates are fields built once per selector and shared by every slide, so each item only
 * rebinds its views. Any change to a slide's layout goes inside the factory lambdas.
 */
using CyviRo.ViewModels.Modal;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace CyviRo.DataTemplates.MediaView
{
    /// <summary>
    /// A slide of the media viewer: an image (LoaiFile "1") as it is, a video as its thumbnail,
    /// which opens the video (the page's XemFileCommand) when tapped.
    /// </summary>
    public class MediaViewTemplate : DataTemplateSelector
    {
        readonly DataTemplate image = new DataTemplate(() =>
        {
            var view = new CachedImage { Aspect = Aspect.AspectFit };
            view.SetBinding(CachedImage.SourceProperty, nameof(ArrayImage.ImageURL));
            return view;
        });

        readonly DataTemplate video = new DataTemplate(() =>
        {
            var thumb = new Image { Aspect = Aspect.AspectFit };
            thumb.SetBinding(Image.SourceProperty, nameof(ArrayImage.VideoThumb));
            var tap = new TapGestureRecognizer();
            // The command lives on the page's BindingContext, not on the item, so the binding
            // climbs to the nearest ContentPage ancestor.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.XemFileCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage))));
            // The parameter comes from the item, so the command gets the video's ImageURL, not its
            // thumbnail.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(ArrayImage.ImageURL));
            // The play mark sits centred over the thumbnail in one grid cell, and the tap is on
            // the grid, so touching either opens the video.
            var grid = new Grid { Children = { thumb, new Label { Text = "▶", FontSize = 40, TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center } } };
            grid.GestureRecognizers.Add(tap);
            return grid;
        });

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A non-ArrayImage item, or any LoaiFile other than "1", gets the video template.
            return (item as ArrayImage)?.LoaiFile == "1" ? image : video;
        }
    }
}
