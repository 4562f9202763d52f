/*
 * Backs a filter modal with two checkable lists, ListDonVi and ListChucVu, which arrive as
 * navigation parameters. ChonLoaiNhom switches which list is visible. The two Checked commands
 * flip an item's IsSelected and mirror the choice by id into the static App.listSearches and
 * App.listSearches_CV. GoFilter only navigates back, so the selection leaves this screen through
 * those static lists and the items' IsSelected flags.
 */
using System;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using Prism.Navigation;
using CyviRo.Commons;
using Prism.AppModel;
using Xamarin.Essentials;
using System.Net.Http;
using Xamarin.Forms;
using CyviRo.Models.SQLite.DanhBa;
using CyviRo.Models.Chats;

namespace CyviRo.ViewModels.Chats.Modal
{
    public class Chat_SearchDonVi_ChucVuViewModel : ViewModelBase
    {
        private ObservableCollection<ListDonVi> _listDV;
        private ObservableCollection<ListChucVu> _listCV;
        public ObservableCollection<ListDonVi> ListDonVi
        {
            get { return _listDV; }
            set { SetProperty(ref _listDV, value); }
        }
        public ObservableCollection<ListChucVu> ListChucVu
        {
            get { return _listCV; }
            set { SetProperty(ref _listCV, value); }
        }

        /// <summary>
        /// The first list is shown at start: LoaiDV begins at "1", with IsDV true and IsCV false.
        /// </summary>
        string _loaiDV = "1";
        bool _isDV = true;
        bool _isCV = false;
        public string LoaiDV
        {
            get { return _loaiDV; }
            set { SetProperty(ref _loaiDV, value); }
        }
        public bool IsDV
        {
            get { return _isDV; }
            set
            {
                _isDV = value;
                OnPropertyChanged("IsDV");
            }
        }
        public bool IsCV
        {
            get { return _isCV; }
            set
            {
                _isCV = value;
                OnPropertyChanged("IsCV");
            }
        }
        public Command ChonLoaiNhom => new Command<string>((id) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            IsLoadingInit = true;
            LoaiDV = id;
            // Only "1" selects the ListDonVi view; any other id, including null, shows ListChucVu.
            if (id == "1")
            {
                IsCV = false;
                IsDV = true;
            }
            else
            {
                IsCV = true;
                IsDV = false;
            }
            IsLoadingInit = false;
            IsBusy = false;
        });

        public Command CheckedItemDV => new Command<ListDonVi>(async (item) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            // The item is toggled first, and then its id string is added or removed so the static
            // list matches the new state. A double tap adds and then removes the same id.
            item.IsSelected = !item.IsSelected;

            if (item.IsSelected)
            {
                App.listSearches.Add(item.DonViID.ToString());
            }
            else
            {
                App.listSearches.Remove(item.DonViID.ToString());
            }
            IsBusy = false;
        });

        public Command CheckedItemCV => new Command<ListChucVu>((item) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            item.IsSelected = !item.IsSelected;

            if (item.IsSelected)
            {
                App.listSearches_CV.Add(item.id.ToString());
            }
            else
            {
                App.listSearches_CV.Remove(item.id.ToString());
            }

            IsBusy = false;
        });

        public Chat_SearchDonVi_ChucVuViewModel(INavigationService navigationService)
            : base(navigationService)
        {
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            IsLoadingInit = true;
            // The lists are assigned, and IsLoadingInit cleared, on a worker thread, so
            // OnNavigatedTo returns before they are set. A missing key leaves that list as it was.
            Task.Run(() =>
            {
                if (parameters.ContainsKey("ListDV"))
                {
                    ListDonVi = (ObservableCollection<ListDonVi>)parameters["ListDV"];
                }
                if (parameters.ContainsKey("ListCV"))
                {
                    ListChucVu = (ObservableCollection<ListChucVu>)parameters["ListCV"];
                }
                IsLoadingInit = false;
            });
        }

        /// <summary>
        /// Navigates back without passing parameters; the caller reads the selection from
        /// App.listSearches and App.listSearches_CV.
        /// </summary>
        public Command GoFilter => new Command(async () =>
        {
            if (IsBusy) return;
            IsBusy = true;
            await NavigationService.GoBackAsync();
            IsBusy = false;
        });
    }
}
