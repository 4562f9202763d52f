using Prism.Mvvm;
using Prism.Navigation;

namespace CyviRo.ViewModels
{
    /// <summary>
    /// Base of every view model: Prism's navigation callbacks and the busy/loading flags that the
    /// pages bind.
    /// </summary>
    public class ViewModelBase : BindableBase, INavigationAware, IDestructible
    {
        protected INavigationService NavigationService { get; private set; }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Re-entrancy guard of the commands; nothing binds it.
        /// </summary>
        public bool IsBusy { get; set; }

        /// <summary>
        /// Set while the next page of a paged list may still come.
        /// </summary>
        public bool IsPhanTrang { get; set; }

        private bool _isHaveData;
        public bool IsHaveData
        {
            get { return _isHaveData; }
            set { SetProperty(ref _isHaveData, value); }
        }

        private bool _isLoadingInit;
        public bool IsLoadingInit
        {
            get { return _isLoadingInit; }
            set { SetProperty(ref _isLoadingInit, value); }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        /// <summary>
        /// Whether the copy popup offers "Sao chép": on by default (the document and directive
        /// pages never set it); the chat pages set it per message.
        /// </summary>
        private bool _isOption_Coppy = true;
        public bool IsOption_Coppy
        {
            get { return _isOption_Coppy; }
            set { SetProperty(ref _isOption_Coppy, value); }
        }

        private bool _isOption_Replay;
        public bool IsOption_Replay
        {
            get { return _isOption_Replay; }
            set { SetProperty(ref _isOption_Replay, value); }
        }

        public ViewModelBase(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void Destroy()
        {
        }
    }
}
