/*
 * Loads the statistics and report home data from the API once, when the view model is built, and
 * exposes it through ThongKeBaoCao. Each function entry is attached to the function type whose
 * maLoaiChucNang matches its own, and its image URL is reduced to a local file name.
 * itemGroupCommand expands or collapses one type's group. GoWebView opens the web view page with
 * an entry's iframe URL and name. IsBusy keeps a second tap from running while a command is still
 * in progress.
 */
using Acr.UserDialogs;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Models.MenuModel;
using CyviRo.Models.Setting;
using CyviRo.Views;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
namespace CyviRo.ViewModels.MenuLeft.BaoCaoThongKe
{
    public class ThongKeBaoCaoHomeViewModel : ViewModelBase
    {
        ThongKeBaoCaoModel _Thongkebaocao;
        public ThongKeBaoCaoModel ThongKeBaoCao
        {
            get { return _Thongkebaocao; }
            set { SetProperty(ref _Thongkebaocao, value); }
        }
        public Command itemGroupCommand
        {
            get
            {
                return new Command<DanhSachLoaiChucNang>(value =>
                {
                    if (IsBusy) return;
                    IsBusy = true;
                    // Flipping IsShowList shows or hides the group's child entries.
                    value.IsShowList = !value.IsShowList;
                    IsBusy = false;
                });
            }
        }
        public Command GoWebView
        {
            get
            {
                return new Command<DanhSachChucNang>(async (obj) =>
                {
                    if (IsBusy) return;
                    IsBusy = true;

                    var navigationParams = new NavigationParameters();
                    // The web view page reads these two keys, "UrlWeb" and "Title", from the
                    // navigation parameters.
                    navigationParams.Add("UrlWeb", obj.urlIframe);
                    navigationParams.Add("Title", obj.tenChucNang);
                    await NavigationService.NavigateAsync(new Uri("/WebView_ThongKeView", UriKind.Relative), navigationParams);
                    IsBusy = false;
                });
            }
        }
        public ThongKeBaoCaoHomeViewModel(INavigationService navigationService) : base(navigationService)
        {
            innit();
        }
        /// <summary>
        /// This is async void and is started from the constructor, so callers cannot await it. On a
        /// null result or any exception, ThongKeBaoCao stays unset.
        /// </summary>
        public async void innit()
        {
            try
            {
            var lstTaiLieu = await App._connectAPI.Get_ThongKeBaoCaoHome();
            if (lstTaiLieu == null) return;
            foreach (DanhSachLoaiChucNang DSLoaiChucNang in lstTaiLieu.danhSachLoaiChucNang)
            {
                // The child list is rebuilt from empty, so every entry is added only to the types
                // whose code matches its own.
                DSLoaiChucNang.danhSachChucNang_con = new List<DanhSachChucNang>();
                foreach (DanhSachChucNang DanhSachChucNang in lstTaiLieu.danhSachChucNang)
                {
                    // For example, "a/b/icon-x.svg" becomes "icon-x.svg", then "icon-x.png", then
                    // "icon_x.png". This runs once for every type, but later passes leave the
                    // result unchanged because no '/', "svg" or '-' remains.
                    DanhSachChucNang.urlImage = DanhSachChucNang.urlImage.Substring(DanhSachChucNang.urlImage.LastIndexOf('/') + 1);
                    DanhSachChucNang.urlImage = DanhSachChucNang.urlImage.Replace("svg", "png");
                    DanhSachChucNang.urlImage = DanhSachChucNang.urlImage.Replace("-", "_");
                    if (DSLoaiChucNang.maLoaiChucNang == DanhSachChucNang.maLoaiChucNang)
                    {
                        DSLoaiChucNang.danhSachChucNang_con.Add(DanhSachChucNang);
                    }
                }
            }
            // The property is assigned only after grouping is finished, so the bound view sees the
            // complete tree.
            ThongKeBaoCao = lstTaiLieu;
            }
            catch (Exception)
            {
                return;
            }
        }
    }
}
