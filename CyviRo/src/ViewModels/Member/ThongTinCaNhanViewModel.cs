/*
 * Backs a profile screen for the signed-in user. OnNavigatedTo calls InitData, which finds the
 * user's record in the downloaded list and then calls GetChucVu to load the ChucVu entries and
 * preselect the user's own entry. ShowActionSheet lets the user pick an image from the camera or
 * the album into ImgFile, and CapNhatCommand reads it later. CapNhatCommand checks an optional
 * password change, uploads the image, saves the profile, refreshes the stored settings and the
 * local login record, and may navigate on when App.loginStart is set.
 */
using Plugin.Media.Abstractions;
using Prism.Common;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.HttpConnect;
using CyviRo.Models.Chats;
using CyviRo.Models.Login;
using CyviRo.Models.Member;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Member
{
    class ThongTinCaNhanViewModel : ViewModelBase
    {
        ObservableCollection<ListChucVu> _listCV;
        ListChucVu _listCV_item;
        private string _matKhau;
        private string _matKhauMoi;
        private string _nhapLaiMatKhauMoi;
        private string _messageDoiMK;
        private string _strChucVu;
        /// <summary>
        /// Local store whose login record CapNhatCommand rewrites after a successful save.
        /// </summary>
        Ilogin _ilogin;
        ICommon _common;
        public ObservableCollection<ListChucVu> lstChucVU
        {
            get { return _listCV; }
            set { SetProperty(ref _listCV, value); }
        }
        public ListChucVu lstChucVU_Item
        {
            get { return _listCV_item; }
            set { SetProperty(ref _listCV_item, value); }
        }
        public string MatKhau { get => _matKhau; set => SetProperty(ref _matKhau, value); }
        public string MatKhauMoi { get => _matKhauMoi; set => SetProperty(ref _matKhauMoi, value); }
        public string NhapLaiMatKhauMoi { get => _nhapLaiMatKhauMoi; set => SetProperty(ref _nhapLaiMatKhauMoi, value); }
        public string MessageDoiMK { get => _messageDoiMK; set => SetProperty(ref _messageDoiMK, value); }
        public string strChucVu { get => _strChucVu; set => SetProperty(ref _strChucVu, value); }
        /// <summary>
        /// Each read of the getter builds a new Command around the same shared state, so the IsBusy
        /// flag is what keeps two saves from running at once.
        /// </summary>
        public Command CapNhatCommand
        {
            get
            {
                return new Command(async () =>
                 {
                     _common.ShowLoading("Đang xử lý");
                     try
                     {
                         if (IsBusy) return;
                         IsBusy = true;
                         if (!string.IsNullOrEmpty(MatKhau))
                         {
                             // The stored password is base64 of a fixed prefix plus the password,
                             // so it is decoded and the prefix is removed before comparing. For
                             // example, if the stored value decodes to the prefix followed by
                             // "abc", MatKhau must be "abc".
                             if (MatKhau != App._common.DecodeFrom64(App._appSetting.Password).Replace("IXVITEC_", ""))
                             {
                                 _common.Alert("Thông báo", "Mật khẩu cũ không chính xác.", "Chấp nhận");
                                 _common.HideLoading();
                                 IsBusy = false;
                                 return;
                             }
                             else if (MatKhauMoi != NhapLaiMatKhauMoi)
                             {
                                 _common.Alert("Thông báo", "Mật khẩu mới và mật khẩu xác nhận không giống nhau.", "Chấp nhận");
                                 _common.HideLoading();
                                 IsBusy = false;
                                 return;
                             }
                             else
                             {
                                 // User name, old password and new password all go to the server
                                 // base64-encoded.
                                 var isOke = await App._connectAPI.DoiMatKhau(_common.EncodeTo64(App._appSetting.UserName),
                                 _common.EncodeTo64(MatKhau), _common.EncodeTo64(MatKhauMoi));
                                 if (isOke)
                                 {
                                     await App._connectAPI.LuuLichSuDoiMatKhau(App._appSetting.UserID.ToString());
                                     // The new password is stored in the same prefixed base64
                                     // form, so the comparison above matches it on the next
                                     // change.
                                     App._appSetting.Password = _common.EncodeTo64("IXVITEC_" + MatKhauMoi);
                                 }
                                 else
                                 {
                                     _common.Alert("Thông báo", "Cập nhật không thành công.", "Chấp nhận");
                                     _common.HideLoading();
                                     IsBusy = false;
                                     return;
                                 }
                             }
                         }
                         else
                         {
                             // With MatKhau empty the password step is skipped, except in the
                             // first-login flow, where saving is refused until a password is
                             // changed.
                             if (App.loginStart)
                             {
                                 _common.Alert("Thông báo", "Cập nhật không thành công. vui lòng đổi mật khẩu trước khi lưu", "Chấp nhận");
                                 IsEdit = false;
                                 _common.HideLoading();
                                 IsBusy = false;
                                 return;
                             }
                         }
                         // DuongDan stays empty when no image was chosen or the upload returned
                         // nothing. A failed upload only alerts, and the profile is still saved
                         // without a new avatar.
                         string DuongDan = "";
                         if (ImgFile != null)
                         {
                             DuongDan = await App._connectAPI.UploadFile(ImgFile.Path, "UserImg_", false);
                             if (string.IsNullOrEmpty(DuongDan))
                             {
                                 _common.Alert("Thông báo", "Kiểm tra đường truyền hình ảnh không được tải lên.", "Đồng ý.");
                             }
                         }
                         // The full avatar URL is Url_Web followed by the ReplaceImg result. It is
                         // empty when there was no upload.
                         string URL = !string.IsNullOrEmpty(DuongDan) && DuongDan != ""
                             ? App._connectAPI.Url_Web + _common.ReplaceImg(DuongDan) : "";

                         // The save counts as successful only when the result is greater than
                         // zero. With no lstChucVU_Item selected, the ChucVu argument is null.
                         if (await App._connectAPI.CapNhatThongTinUser(UserInfo.FullName, UserInfo.Email, UserInfo.SDT, lstChucVU_Item?.id.ToString(), UserInfo.PhongBanID.ToString(), URL) > 0)
                         {
                             await App._connectAPI.LuuLichSuDoiThongTinCaNhan(App._appSetting.UserID.ToString());
                             App._appSetting.FullName = UserInfo.FullName;
                             // Avatar settings change only when a new image was uploaded;
                             // otherwise the previous avatar is kept.
                             if (URL != "")
                             {
                                 App._appSetting.Base64Avatar = _common.ConvertURLToBase64(URL);
                                 App._appSetting.URLAvatar = URL;
                             }
                             // Built after the settings above, so it carries the new password and
                             // avatar when they changed.
                             LoginObject j = new LoginObject()
                             {
                                 UseName = App._appSetting.UserName
                                ,
                                 AvataBase64 = App._appSetting.Base64Avatar
                                ,
                                 PassWord = App._appSetting.Password
                             };
                             await _ilogin.UpdateItemAsync(j);
                             // Tells any MessagingCenter subscribers that the user's info changed.
                             Xamarin.Forms.MessagingCenter.Send("DoiThongTin", "sendInfoUser");
                             _common.Alert("Thông báo", "Cập nhật thành công.", "Chấp nhận");
                             // In the first-login flow, clears loginStart and passes the LoginObj
                             // received in OnNavigatedTo on to the activation-code view.
                             if (App.loginStart)
                             {
                                 NavigationParameters param = new NavigationParameters();
                                 param.Add("UserInfo", LoginObj);
                                 App.loginStart = false;
                                 await NavigationService.NavigateAsync(new Uri("/Login_CodeKichHoatView", UriKind.Relative), param);
                             }
                         }
                         else
                         {
                             _common.Alert("Thông báo", "Cập nhật không thành công.", "Chấp nhận");
                         }
                         // Reached after both a successful and a failed profile update.
                         IsEdit = false;
                         _common.HideLoading();
                         IsBusy = false;
                     }
                     catch (Exception ex)
                     {
                         _common.HideLoading();
                         IsBusy = false;
                         Console.WriteLine(ex);
                     }
                 });
            }
        }
        private bool _isEdit;
        public bool IsEdit { get => _isEdit; set => SetProperty(ref _isEdit, value); }

        DanhBaObject _userInfo;
        public DanhBaObject UserInfo
        {
            get { return _userInfo; }
            set { SetProperty(ref _userInfo, value); }
        }
        /// <summary>
        /// Set in OnNavigatedTo and forwarded during first-login navigation.
        /// </summary>
        CheckLoginObj LoginObj;

        /// <summary>
        /// ImgShow starts from the stored base64 avatar. UserInfo starts as an empty object so
        /// bindings have a value until InitData replaces it.
        /// </summary>
        public ThongTinCaNhanViewModel(INavigationService navigationService, ICommon common, Ilogin ilogin)
           : base(navigationService)
        {
            ImgShow = App._appSetting.Base64Avatar;
            _ilogin = ilogin;
            _common = common;
            UserInfo = new DanhBaObject();
            ClickShowAction = new Command(ShowActionSheet);
        }

        /// <summary>
        /// LoginObj is reset on every navigation. When a "UserInfo" parameter arrives, its Avatar
        /// replaces the image shown, even if that Avatar is null.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            LoginObj = new CheckLoginObj();
            if (parameters.ContainsKey("UserInfo"))
            {
                LoginObj = (CheckLoginObj)parameters["UserInfo"];
                ImgShow = LoginObj?.Avatar;
            }

            InitData();
        }
        /// <summary>
        /// Runs as async void, so OnNavigatedTo does not wait for it. If several entries match
        /// UserID, the last one wins. If none match, UserInfo keeps its previous value.
        /// </summary>
        private async void InitData()
        {
            try
            {
                List<DanhBaObject> listDanhBa = await App._connectAPI.DownLoadDanhBa();
                if (listDanhBa != null)
                {
                    foreach (DanhBaObject item in listDanhBa)
                    {
                        if (item.UserID == App._appSetting.UserID)
                        {
                            UserInfo = item;
                        }
                    }
                }
                // Called after UserInfo is filled so that the ChucVuID comparison uses the
                // downloaded record.
                GetChucVu();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Scans the whole list, so the last entry whose id equals UserInfo.ChucVuID becomes the
        /// selection and sets strChucVu. The full list is then exposed for binding.
        /// </summary>
        private async void GetChucVu()
        {
            try
            {
                List<ListChucVu> danhSachRaw = await App._connectAPI.GetListChucVu();
                if (danhSachRaw != null && danhSachRaw.Count > 0)
                {
                    foreach (ListChucVu item in danhSachRaw)
                    {
                        if (item.id == UserInfo.ChucVuID)
                        {
                            // Writes the backing field rather than the lstChucVU_Item property, so
                            // no change notification is raised for this selection.
                            this._listCV_item = item;
                            this.strChucVu = item.tenChucVu;
                        }
                    }
                }
                lstChucVU = new ObservableCollection<ListChucVu>(danhSachRaw);
            }
            catch (Exception)
            {
                // Any failure while loading stops in an attached debugger; otherwise it is
                // ignored.
                System.Diagnostics.Debugger.Break();
            }
        }
        /// <summary>
        /// Set once in the constructor to open the image-source action sheet.
        /// </summary>
        public Command ClickShowAction { get; private set; }

        string _imgShow;
        /// <summary>
        /// Holds either a base64 avatar string or a local file path, depending on the last source
        /// that set it.
        /// </summary>
        public string ImgShow
        {
            get { return _imgShow; }
            set { SetProperty(ref _imgShow, value); }
        }
        /// <summary>
        /// Only the two source buttons act. Cancel, or any other result, leaves the image
        /// unchanged.
        /// </summary>
        private async void ShowActionSheet()
        {
            string[] buttons = new string[] { "Chụp hình", "Album" };
            var result = await _common.ActionSheet("Chọn chức năng", "Hủy", null, buttons);
            switch (result)
            {
                case "Chụp hình":
                    TakePhoto();
                    break;
                case "Album":
                    PhotoAlbum();
                    break;
                case "Hủy":
                    break;
            }
        }
        /// <summary>
        /// ImgFile takes the returned value even when it is null, while ImgShow changes only for a
        /// non-null result.
        /// </summary>
        private async void TakePhoto()
        {
            ImgFile = await _common.TakePhoto();
            if (ImgFile != null)
            {
                ImgShow = ImgFile.Path;
            }
        }
        /// <summary>
        /// Same flow as TakePhoto, but picks from the album.
        /// </summary>
        private async void PhotoAlbum()
        {
            ImgFile = await _common.PickPhoto();
            if (ImgFile != null)
            {
                ImgShow = ImgFile.Path;
            }
        }
        /// <summary>
        /// Written by TakePhoto and PhotoAlbum, and read by CapNhatCommand to decide whether to
        /// upload.
        /// </summary>
        MediaFile ImgFile;
    }
}
