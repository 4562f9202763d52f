/*
 * Builds and sends the form that forwards a document with an annotation. The form holds an
 * opinion, a deadline worked out from a day count, message and mailbox flags, an optional
 * signature image, and three recipient selections. On the first arrival (NavigationMode.New),
 * OnNavigatedTo reads the document IDs and starts init, which loads the current handling step.
 * Other arrivals, such as returning from a pushed page, carry either an image path from the
 * drawing page or a recipient list from the picker. The text_damnhiem tag decides which of the
 * three lists and labels that recipient list updates. goSave turns the checked recipients into
 * dictionaries and sends everything through Save_VanBanDenChuyen, and IsBusy keeps each command
 * from running twice at once.
 */
using Prism.Commands;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Models.DashBoard.VanBan;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CyviRo.ViewModels.Dashboard.DanhSachButPhe
{
    public class ButPheVanBanViewModel :ViewModelBase
    {
        /// <summary>
        /// Set only on New navigation. Both IDs go to Save_VanBanDenChuyen, and QuaTrinhID also
        /// goes to GetYKXL.
        /// </summary>
        private string ButPheVanBanID;
        private string QuaTrinhID;
        /// <summary>
        /// Relative image path returned by the drawing page. goSave sends it unchanged, and a null
        /// or empty value makes goSave ask for confirmation first. ImageButPheView holds the same
        /// path prefixed with Url_Web.
        /// </summary>
        private string url_imageButPhe;
        private ICommon _common;
        private bool _isCheckTinNhan;
        /// <summary>
        /// Sent as the text of the bool, so true becomes "True" and false becomes "False" through
        /// isCheckTinNhan + "".
        /// </summary>
        public bool isCheckTinNhan
        {
            get { return _isCheckTinNhan; }
            set { SetProperty(ref _isCheckTinNhan, value); }
        }
        private bool _isCheckHopThu;
        public bool isCheckHopThu
        {
            get { return _isCheckHopThu; }
            set { SetProperty(ref _isCheckHopThu, value); }
        }
        private string _YKXL;
        public string YKXL
        {
            get { return _YKXL; }
            set { SetProperty(ref _YKXL, value); }
        }
        private string _imageButPheView;
        public string ImageButPheView
        {
            get { return _imageButPheView; }
            set { SetProperty(ref _imageButPheView, value); }
        }
        private string _Noidung;
        public string NoiDung
        {
            get { return _Noidung; }
            set { SetProperty(ref _Noidung, value); }
        }

        private string _txtThammuu;
        public string txtThamMuu
        {
            get { return _txtThammuu; }
            set { SetProperty(ref _txtThammuu, value); }
        }
        private string _txtPhoiHop;
        public string txtPhoiHop
        {
            get { return _txtPhoiHop; }
            set { SetProperty(ref _txtPhoiHop, value); }
        }

        private string _txtTheoDoi;
        public string txtTheoDoi
        {
            get { return _txtTheoDoi; }
            set { SetProperty(ref _txtTheoDoi, value); }
        }

        private string _songay;
        /// <summary>
        /// Setting a day count stores it and then asks the server for the matching date. A null
        /// value skips the request, so Datetime keeps its last value. An empty string is still
        /// sent.
        /// </summary>
        public string SoNgay
        {
            get { return _songay; }
            set {
                SetProperty(ref _songay, value);

                if (value != null)
                {
                    loadDate(value);
                }
            }
        }

        /// <summary>
        /// Because this is async void, the SoNgay setter returns before Datetime changes. Datetime
        /// is replaced whenever autoAddDate completes.
        /// </summary>
        public async void loadDate(string songay)
        {
            Datetime = await App._connectAPI.autoAddDate(songay);
        }
        /// <summary>
        /// Starts at the time the view model is built and is used if no day count is entered.
        /// goSave formats it as "HH:mm MM/dd/yyyy", a 24-hour time followed by month, day and year,
        /// so half past nine in the morning begins with "09:30 ".
        /// </summary>
        private DateTime _dateTime = DateTime.Now;
        public DateTime Datetime
        {
            get { return _dateTime; }
            set { SetProperty(ref _dateTime, value); }
        }
        private QuaTrinhChuyenHienTai _QuaTrinhChuyen;
        public QuaTrinhChuyenHienTai QuaTrinhChuyen
        {
            get { return _QuaTrinhChuyen; }
            set { SetProperty(ref _QuaTrinhChuyen, value); }
        }

        /// <summary>
        /// Each list holds the whole list returned by the picker, unchecked items included, so
        /// reopening the picker shows the earlier choices. A list stays null until the picker
        /// returns a non-empty list for its role.
        /// </summary>
        private ObservableCollection<ObjectNguoiDungPhongBanModel> _lstDanhSachNguoiDung_thammuu;
        private ObservableCollection<ObjectNguoiDungPhongBanModel> _lstDanhSachNguoiDung_theodoi;
        private ObservableCollection<ObjectNguoiDungPhongBanModel> _lstDanhSachNguoiDung_phoihop;
        Models.DashBoard.ChiDao.Vanban vanban;

        /// <summary>
        /// Passes the full image URL under "myUrl". A new Command is built on every read of the
        /// property.
        /// </summary>
        public Xamarin.Forms.Command GoViewImage
        {
            get => new Xamarin.Forms.Command(async () =>
            {
                // Blocks a second tap while navigation is awaited. IsBusy is cleared only after
                // NavigateAsync completes.
                if (IsBusy)
                    return;

                IsBusy = true;

                var Params = new NavigationParameters();
                Params.Add("myUrl", ImageButPheView);

                await NavigationService.NavigateAsync(new Uri("/ChatModalImageView", UriKind.Relative), Params);

                IsBusy = false;
            });
        }
        /// <summary>
        /// Opens the drawing page with no parameters. Its result comes back through the non-New
        /// branch of OnNavigatedTo as "Url_ImageButPhe".
        /// </summary>
        public Xamarin.Forms.Command GoButPhuCommand
        {
            get => new Xamarin.Forms.Command(async () =>
            {
                if (IsBusy)
                    return;

                IsBusy = true;

                await NavigationService.NavigateAsync(new Uri("/CanvesButPheView", UriKind.Relative));

                IsBusy = false;
            });
        }

        /// <summary>
        /// Sets the placeholder labels. OnNavigatedTo restores these same strings when a returned
        /// list has nothing checked.
        /// </summary>
        public ButPheVanBanViewModel(INavigationService navigationService, ICommon common) : base(navigationService)
        {
            _common = common;

            txtThamMuu = "Tham mưu/Xử lý";
            txtPhoiHop = "Chọn phối hợp";
            txtTheoDoi = "Chọn theo dõi";
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {
                // New mode is the first arrival from the document list. Every other mode is
                // treated as a return carrying an image or a recipient list.
                if (parameters.GetNavigationMode() == NavigationMode.New)
                {
                    if (parameters.ContainsKey("Model"))
                    {
                        // "Model" holds a Vanban here but a recipient List on return. The
                        // navigation mode decides which cast is applied.
                        vanban = (Models.DashBoard.ChiDao.Vanban)parameters["Model"];
                    }
                    // ?.ToString() leaves the field null when the parameter value is null.
                    ButPheVanBanID = parameters["ButPheVanBanID"]?.ToString();
                    QuaTrinhID = parameters["QuaTrinhID"]?.ToString();
                    // A missing IsXuLy key gives the same title as false.
                    if (parameters.ContainsKey("IsXuLy"))
                    {
                        bool IsXuLy = (bool)parameters["IsXuLy"];
                        if (IsXuLy)
                        {
                            Title = "Chuyển bổ xung";
                        }
                        else
                        {
                            Title = "Chuyển văn bản";
                        }
                    }
                    else
                    {
                        Title = "Chuyển văn bản";
                    }
                    // Not awaited, so QuaTrinhChuyen fills in later, after OnNavigatedTo has
                    // returned.
                    init();
                }
                else
                {
                    if (parameters.ContainsKey("Url_ImageButPhe"))
                    {
                        // Both the raw path and the URL shown in the preview are refreshed
                        // together.
                        url_imageButPhe = parameters["Url_ImageButPhe"]?.ToString();
                        ImageButPheView = App._connectAPI.Url_Web + url_imageButPhe;
                    }
                    if (parameters.ContainsKey("Model"))
                    {
                        // A null or empty list leaves the labels and the stored lists unchanged. A
                        // list with nothing checked still replaces the stored list but resets the
                        // label.
                        List<ObjectNguoiDungPhongBanModel> Lst = (List<ObjectNguoiDungPhongBanModel>)parameters["Model"];

                        if (Lst?.Count > 0)
                        {
                            string text_damnhiem = parameters["text_damnhiem"]?.ToString();
                            // The tag echoes the one sent by the matching GoDanhSachNguoiDung
                            // command. Any other value, including ": Theo dõi" or null, falls
                            // through to the third role.
                            if (text_damnhiem == ": Tham mưu")
                            {
                                txtThamMuu = "Tham mưu: ";
                                foreach (ObjectNguoiDungPhongBanModel item in Lst)
                                {
                                    if (item.isCheck)
                                    {
                                        // Checked names are appended in list order, so checking A
                                        // and B gives "Tham mưu: A, B, " with the trailing
                                        // separator kept.
                                        txtThamMuu = txtThamMuu + item.TenNguoiDungOrPhongBan + ", ";
                                    }
                                }
                                // The label still equals its bare prefix only when no item was
                                // checked, so the placeholder is restored.
                                if (txtThamMuu == "Tham mưu: ")
                                {
                                    txtThamMuu = "Tham mưu/Xử lý";
                                }
                                // Kept so that goSave can read the checks and the picker can be
                                // reopened with them.
                                _lstDanhSachNguoiDung_thammuu = new ObservableCollection<ObjectNguoiDungPhongBanModel>(Lst);
                            }
                            else if (text_damnhiem == ": Phối hợp")
                            {
                                txtPhoiHop = "Phối hợp: ";
                                foreach (ObjectNguoiDungPhongBanModel item in Lst)
                                {
                                    if (item.isCheck)
                                    {
                                        txtPhoiHop = txtPhoiHop + item.TenNguoiDungOrPhongBan + ", ";
                                    }
                                }
                                if (txtPhoiHop == "Phối hợp: ")
                                {
                                    txtPhoiHop = "Chọn phối hợp";
                                }
                                _lstDanhSachNguoiDung_phoihop = new ObservableCollection<ObjectNguoiDungPhongBanModel>(Lst);
                            }
                            else
                            {
                                txtTheoDoi = "Theo dõi: ";
                                foreach (ObjectNguoiDungPhongBanModel item in Lst)
                                {
                                    if (item.isCheck)
                                    {
                                        txtTheoDoi = txtTheoDoi + item.TenNguoiDungOrPhongBan + ", ";
                                    }
                                }
                                if (txtTheoDoi == "Theo dõi: ")
                                {
                                    txtTheoDoi = "Chọn theo dõi";
                                }
                                _lstDanhSachNguoiDung_theodoi = new ObservableCollection<ObjectNguoiDungPhongBanModel>(Lst);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debugger.Break();
            }
        }

        /// <summary>
        /// async void, so callers cannot await it. QuaTrinhChuyen is replaced when GetYKXL returns.
        /// </summary>
        public async void init()
        {
            QuaTrinhChuyen = await App._connectAPI.GetYKXL(QuaTrinhID);
        }
        #region

        #region DanhSachNguoiDung
        public Xamarin.Forms.Command GoDanhSachNguoiDung_ThamMuu
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    var Params = new NavigationParameters();
                    // Sends the stored list, which is null until this role has been chosen once,
                    // together with the tag that OnNavigatedTo uses to route the answer back.
                    Params.Add("Model", _lstDanhSachNguoiDung_thammuu);
                    Params.Add("text_damnhiem", ": Tham mưu");

                    await NavigationService.NavigateAsync(new Uri("/DanhSachNguoiDungView", UriKind.Relative), Params);

                    IsBusy = false;
                });
            }
        }
        public Xamarin.Forms.Command GoDanhSachNguoiDung_PhoiHop
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    var Params = new NavigationParameters();
                    Params.Add("Model", _lstDanhSachNguoiDung_phoihop);
                    Params.Add("text_damnhiem", ": Phối hợp");

                    await NavigationService.NavigateAsync(new Uri("/DanhSachNguoiDungView", UriKind.Relative), Params);

                    IsBusy = false;
                });
            }
        }
        public Xamarin.Forms.Command GoDanhSachNguoiDung_TheoDoi
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    var Params = new NavigationParameters();
                    Params.Add("Model", _lstDanhSachNguoiDung_theodoi);
                    Params.Add("text_damnhiem", ": Theo dõi");

                    await NavigationService.NavigateAsync(new Uri("/DanhSachNguoiDungView", UriKind.Relative), Params);

                    IsBusy = false;
                });
            }
        }


        #endregion


        /// <summary>
        /// Optionally confirms an unsigned save, gathers the checked recipients of each role, and
        /// calls the save API. On success it goes back; otherwise it shows a red toast.
        /// </summary>
        public Xamarin.Forms.Command goSave
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    try
                    {
                        bool isSave = true;
                        if (string.IsNullOrEmpty(url_imageButPhe))
                        {
                            // Asked only when no signature image has been returned. Declining
                            // skips the whole save block.
                            isSave = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(new Acr.UserDialogs.ConfirmConfig
                            {
                                Message = "Văn bản chưa được ký, có muốn tiếp tục?",
                                OkText = "Có",
                                CancelText = "Không"
                            });
                        }
                        if (isSave)
                        {
                            // The loading overlay is hidden after the try/catch, so it is cleared
                            // on success, on failure and after an exception.
                            _common.ShowLoading("Đang tải...");
                            // Each checked recipient becomes a key of its NguoiDungID text with a
                            // value of its PhongBanID text. Concatenating with "" turns a null ID
                            // into an empty string.
                            Dictionary<string, string> ListNguoiDung_ThamMuu = new Dictionary<string, string>();
                            if (_lstDanhSachNguoiDung_thammuu?.Count > 0)
                            {
                                foreach (var items in _lstDanhSachNguoiDung_thammuu)
                                {
                                    if (items.isCheck)
                                        ListNguoiDung_ThamMuu.Add(items.NguoiDungID + "", items.PhongBanID + "");
                                }
                            }
                            Dictionary<string, string> ListNguoiDung_PhoiHop = new Dictionary<string, string>();
                            if (_lstDanhSachNguoiDung_phoihop?.Count > 0)
                            {
                                foreach (var items in _lstDanhSachNguoiDung_phoihop)
                                {
                                    if (items.isCheck)
                                        ListNguoiDung_PhoiHop.Add(items.NguoiDungID + "", items.PhongBanID + "");
                                }
                            }

                            Dictionary<string, string> ListNguoiDung_TheoDoi = new Dictionary<string, string>();
                            if (_lstDanhSachNguoiDung_theodoi?.Count > 0)
                            {
                                foreach (var items in _lstDanhSachNguoiDung_theodoi)
                                {
                                    if (items.isCheck)
                                        ListNguoiDung_TheoDoi.Add(items.NguoiDungID + "", items.PhongBanID + "");
                                }
                            }
                            // A result greater than zero counts as saved. The literal "false"
                            // fills the third flag slot, and the recipient dictionaries go in the
                            // order: Tham mưu, Phối hợp, Theo dõi.
                            if (await App._connectAPI
                                .Save_VanBanDenChuyen(App._appSetting.UserID,
                                                     App._appSetting.PhongBanID,
                                                     QuaTrinhID,
                                                     ButPheVanBanID.ToString(),
                                                     NoiDung,
                                                     (YKXL),
                                                     isCheckTinNhan + "",
                                                     isCheckHopThu + "",
                                                     "false",
                                                     url_imageButPhe,
                                                     Datetime.ToString("HH:mm MM/dd/yyyy"),
                                                     ListNguoiDung_ThamMuu, ListNguoiDung_PhoiHop, ListNguoiDung_TheoDoi) > 0)
                            {
                                // Goes back only after a positive result, so a failed save leaves
                                // the form filled in for another try.
                                await NavigationService.GoBackAsync();
                            }
                            else
                            {
                                _common.Toast("Tải không thành công, kiểm tra lại đường truyền.", 3000, 3, "", Xamarin.Forms.Color.Red.ToString());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                    // Also runs when the user declined the confirmation, in which case ShowLoading
                    // was never called.
                    _common.HideLoading();

                    IsBusy = false;
                });
            }
        }
        #region isCheckTinNhan
        /// <summary>
        /// Flips the flag that goSave sends as its isCheckTinNhan argument. The IsBusy guard drops
        /// taps that arrive while another command runs.
        /// </summary>
        public Xamarin.Forms.Command goCheckTinNhan
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    isCheckTinNhan = !isCheckTinNhan;

                    IsBusy = false;
                });
            }
        }
        #endregion

        #region isCheckHopThu
        /// <summary>
        /// Same toggle pattern, applied to the flag that goSave sends as its isCheckHopThu
        /// argument.
        /// </summary>
        public Xamarin.Forms.Command goCheckHopThu
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    if (IsBusy)
                        return;

                    IsBusy = true;

                    isCheckHopThu = !isCheckHopThu;

                    IsBusy = false;
                });
            }
        }
        #endregion
        #endregion

    }
}
