using System.Collections;
using Prism.Navigation;

namespace CyviRo.ViewModels
{
    /// <summary>
    /// The home page's lists as Dashboard_MainView's code-behind reads them from its BindingContext;
    /// Dashboard_MainViewModel is this view model and gives them from what it loads.
    /// </summary>
    public abstract class DashboardViewModel : ViewModelBase
    {
        protected DashboardViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        public abstract IEnumerable LstVBDenHome { get; }
        public abstract IEnumerable LstVBDiHome { get; }
        public abstract IEnumerable lstCongViecPhoiHopHome { get; }
        public abstract IEnumerable lstCongViecChinhHome { get; }
        public abstract IEnumerable ListCongViecNhacHome { get; }
    }
}
