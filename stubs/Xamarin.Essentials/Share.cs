// Stand-in for Xamarin.Essentials.Share: there is no share sheet here, so a request is recorded and
// completes at once; the host or a test reads it from LastRequest.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Share
    {
        private static volatile ShareTextRequest _lastRequest;

        /// <summary>
        /// The last request the app made, or null when none was made.
        /// </summary>
        public static ShareTextRequest LastRequest
        {
            get { return _lastRequest; }
        }

        public static Task RequestAsync(ShareTextRequest request)
        {
            _lastRequest = request;
            return Task.CompletedTask;
        }
    }
}
