/*
 * Shows the details of one NhacViecModel passed in by navigation and closes itself through
 * ClosePage. The model is bound only through CTNhacViec, which OnNavigatedTo fills.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using CyviRo.Models.DashBoard.NhacViec;
using System;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Modal
{
    public  class Model_CTNhacViecViewModel : ViewModelBase
    {
        NhacViecModel _ctNhacViec;
        public Model_CTNhacViecViewModel(INavigationService navigationService)
             : base(navigationService)
        {           
        }

        public NhacViecModel CTNhacViec
        {
            get { return _ctNhacViec; }
            set
            {
                SetProperty(ref _ctNhacViec, value);
            }
        }

        public Command ClosePage
        {
            get
            {
                return new Command(async () =>
                {
                    if (IsBusy)
                        return;
                    IsBusy = true;
                    // IsBusy blocks a second tap until the back navigation has finished.
                    await NavigationService.GoBackAsync();
                    IsBusy = false;
                });
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Without "NhacViecObj" the model stays null. A value of another type throws on the
            // cast.
            if (parameters.ContainsKey("NhacViecObj"))
            {
                CTNhacViec = (NhacViecModel)parameters["NhacViecObj"];
            }
        }
    }
}
