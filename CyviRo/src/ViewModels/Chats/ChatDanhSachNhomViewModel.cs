/*
 * Lists the chat groups fetched for the signed-in user and unit, along with the units from which a
 * unit group chat can be created; ChonLoaiNhom switches between the two views. On a forward
 * navigation OnNavigatedTo loads both lists from the API, while coming back keeps what is already
 * shown. Opening an existing group and creating a unit group both hand a LichSuModel with
 * groupCode "2" to the ChatNhomCaNhan page as "infoGroup".
 */
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Models.Chats;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats
{
    public class ChatDanhSachNhomViewModel : ViewModelBase
    {
        /// <summary>
        /// _isCN and _loaiCaNhan start in the personal-group state ("1"), which matches what
        /// ChonLoaiNhom sets for that id.
        /// </summary>
        bool _isCN = true;
        bool _isDV;
        /// <summary>
        /// The user and unit ids are read from App._appSetting once, when the view model is
        /// created, and are reused for every fetch.
        /// </summary>
        long IDCrrrent = App._appSetting.UserID;
        long donviID = App._appSetting.DonViID;
        ObservableCollection<resultDanhSachNhom> _item;
        ObservableCollection<ListDonVi> _itemdv;
        string _loaiCaNhan = "1";
        public bool IsDV
        {
            get => _isDV;
            set
            {
                _isDV = value;
                OnPropertyChanged("IsDV");
            }
        }
        public bool IsCN
        {
            get => _isCN;
            set
            {
                _isCN = value;
                OnPropertyChanged("IsCN");
            }
        }
        public ObservableCollection<resultDanhSachNhom> ListGroup
        {
            get => _item;
            set
            {
                _item = value;
                OnPropertyChanged("ListGroup");
            }
        }
        public ObservableCollection<ListDonVi> ListDonVi
        {
            get => _itemdv;
            set
            {
                _itemdv = value;
                OnPropertyChanged("ListDonVi");
            }
        }
        public string LoaiCaNhan
        {
            get => _loaiCaNhan;
            set => SetProperty(ref _loaiCaNhan, value);
        }

        public ChatDanhSachNhomViewModel(INavigationService navigationService) : base(navigationService)
        {
            // IsLoading stays true until getDanhSachNhom finishes, even if that call returns no
            // groups.
            IsLoading = true;
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.GetNavigationMode() == NavigationMode.Back)
                return;
            getDanhSachNhom();
            Task.Run(() =>
            {
                getDanhSachDonVi();
            });
        }
        async void getDanhSachDonVi()
        {
            var Data = await App._connectAPI.GetListdonVi();
            if (Data != null && Data.Count > 0)
            {
                ListDonVi = new ObservableCollection<ListDonVi>(Data);
            }
        }
        async void getDanhSachNhom()
        {
            var Data = await App._connectAPI.GetListGroup(IDCrrrent, donviID);
            if (Data != null && Data.Count > 0)
            {
                foreach (var item in Data)
                {
                    // Groups whose CreatedUserID equals the current user get isCreate set.
                    // ListGroup is replaced only when the result is non-empty.
                    if (item.CreatedUserID == IDCrrrent)
                    {
                        item.isCreate = true;
                    }
                }
                ListGroup = new ObservableCollection<resultDanhSachNhom>(Data);
            }
            IsLoading = false;
        }
        public Command SelectedGroup => new Command<resultDanhSachNhom>(async (resultDanhSachNhom item) =>
        {
            // Taps made while busy are ignored, and IsBusy is cleared only after navigation
            // completes.
            if (!IsBusy)
            {
                IsBusy = true;
                var model = new Models.Chats.Lichsu.LichSuModel();

                model.groupId = item.groupId;
                model.FullName = item.groupName;
                model.groupName = item.groupName;

                model.groupCode = "2";


                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("infoGroup", model);

                await NavigationService.NavigateAsync(new Uri("/ChatNhomCaNhan", UriKind.Relative), navigationParameters);
                IsBusy = false;
            }
        });
        public Command SelectedGroupDV => new Command<ListDonVi>(async (ListDonVi item) =>
        {
            ICommon _common = new Common();
            if (!IsBusy)
            {
                _common.ShowLoading("Đang xử lý");
                IsBusy = true;
                // The new group is named after the unit, with the user's full name in parentheses,
                // so unit "A" and user "B" give "A(B)".
                var tennhom = item.TenDonVi + "(" + App._appSetting.FullName + ")";
                var ress = await App._connectAPI.CreateGroupDonVi(tennhom, item.intPhongBan, item.DonViID.ToString(), App._appSetting.UserID, App._appSetting.DonViID);

                // If the API returns null, nothing navigates, but the busy flag and the loading
                // overlay are still cleared.
                if (ress != null)
                {
                    var model = new Models.Chats.Lichsu.LichSuModel();

                    model.groupId = ress.groupId;
                    model.FullName = ress.groupName;
                    model.groupName = ress.groupName;
                    // Only groups created here carry FlagIDGroup, which is taken from the created
                    // record's ID.
                    model.FlagIDGroup = ress.ID;
                    model.groupCode = "2";


                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("infoGroup", model);

                    await NavigationService.NavigateAsync(new Uri("/ChatNhomCaNhan", UriKind.Relative), navigationParameters);
                }
                IsBusy = false;
                _common.HideLoading();
            }
        });
        public Command ChonLoaiNhom => new Command<string>((string id) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            LoaiCaNhan = id;
            // Keeps IsCN and IsDV mutually exclusive: "1" selects the personal view, and any other
            // value, including null, selects the unit view.
            if (id == "1")
            {
                IsCN = true;
                IsDV = false;
            }
            else
            {
                IsCN = false;
                IsDV = true;
            }
            IsBusy = false;
        });
    }
}
