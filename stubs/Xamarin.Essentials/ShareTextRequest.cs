// Stand-in for Xamarin.Essentials.ShareTextRequest and ShareRequestBase: the text to share and the
// title of the share sheet.
namespace Xamarin.Essentials
{
    public abstract class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareTextRequest : ShareRequestBase
    {
        public string Text { get; set; }
    }
}
