/*
 * Receives a URL and a title by navigation and exposes them for a web view page to bind to.
 * Nothing else changes them after navigation.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using CyviRo.Models;

namespace CyviRo.ViewModels.Modal
{
    public  class WebView_ThongKeViewModel : ViewModelBase
    {
        string _urlWebView;

        public string UrlWebView
        {
            get { return _urlWebView; }
            set
            {
                SetProperty(ref _urlWebView, value);
            }
        }


        public WebView_ThongKeViewModel(INavigationService navigationService)
             : base(navigationService)
        {           
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Title is read only when "UrlWeb" is present. Otherwise neither the URL nor the title
            // changes.
            if (parameters.ContainsKey("UrlWeb"))
            {

                UrlWebView = (string)parameters["UrlWeb"];
                Title = (string)parameters["Title"];

            }
        }
    }
}
