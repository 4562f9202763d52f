/*
 * Shows the contact directory for starting a private chat, grouped by NameSort and ordered by
 * FullName. The constructor starts DownLoadDanhBa, which fills SQLite from the API when needed and
 * then reads it back into DanhbaGrouped, into dataAll (the full grouped copy) and into
 * _datanotgroup (the flat list). Search and the department and position filters work from those
 * cached copies and do not reload. GoFilter opens a filter page with the unit and position lists.
 * When navigation comes back, OnNavigatedTo rebuilds the list from the ids in App.listSearches and
 * App.listSearches_CV.
 */
using Prism.Commands;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Models.Chats;
using CyviRo.Models.Member;
using CyviRo.Models.Setting;
using CyviRo.Models.SQLite.DanhBa;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Chats
{
    public class ChatDanhSachNguoiDungViewModel : ViewModelBase
    {
        /// <summary>
        /// Grouped copy of the whole directory, kept so that an empty search can restore the full
        /// list without reading SQLite again.
        /// </summary>
        private List<Grouping<string, DanhBaObject>> dataAll;
        private ObservableCollection<Grouping<string, DanhBaObject>> _danhbaGrouped;
        private ObservableCollection<ListDonVi> _listDV;
        private ObservableCollection<ListChucVu> _listCV;
        /// <summary>
        /// Starts empty and is replaced only at the end of a successful DownLoadDanhBa, so
        /// filtering before then matches nothing.
        /// </summary>
        private List<DanhBaObject> _datanotgroup = new List<DanhBaObject>();
        private IDanhBaSQLite danhbasqlite = new DanhBaSQLite();
        public ObservableCollection<Grouping<string, DanhBaObject>> DanhbaGrouped
        {
            get => _danhbaGrouped;
            set => SetProperty(ref _danhbaGrouped, value);
        }
        public ChatDanhSachNguoiDungViewModel(INavigationService navigationService) : base(navigationService)
        {
            // DownLoadDanhBa is async void, so the constructor returns before the directory is
            // loaded; the list appears later through DanhbaGrouped's change notification.
            IsHaveData = false;
            DownLoadDanhBa();
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The back branch rebuilds the list from the selected ids using only the cached flat
            // list, without calling the API.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>();
                var danhbalist = new ObservableCollection<DanhBaObject>();
                var danhbalist2 = new ObservableCollection<DanhBaObject>();
                // Department filter: the ids are strings, so each PhongBanID is turned into its
                // decimal string for comparison, and entries with no PhongBanID never match. An id
                // listed twice adds its matches twice.
                if (App.listSearches?.Count != 0)
                {
                    foreach (var id in App.listSearches)
                    {
                        foreach (var temp in _datanotgroup)
                        {
                            if ((temp.PhongBanID.HasValue ? temp.PhongBanID.GetValueOrDefault().ToString() : null) == id)
                            {
                                danhbalist.Add(temp);
                            }
                        }
                    }
                }
                if (App.listSearches_CV?.Count != 0)
                {
                    // Positions narrow the department matches when departments were chosen;
                    // otherwise they filter the whole directory. For example, departments ["5"]
                    // with positions ["2"] keep only people with PhongBanID 5 and ChucVuID 2.
                    if (App.listSearches?.Count > 0)
                    {
                        foreach (var cv in App.listSearches_CV)
                        {
                            foreach (var danhbacv in danhbalist)
                            {
                                if ((danhbacv.ChucVuID.HasValue ? danhbacv.ChucVuID.GetValueOrDefault().ToString() : null) == cv)
                                {
                                    danhbalist2.Add(danhbacv);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var cv in App.listSearches_CV)
                        {
                            foreach (var danhbacv in _datanotgroup)
                            {
                                if ((danhbacv.ChucVuID.HasValue ? danhbacv.ChucVuID.GetValueOrDefault().ToString() : null) == cv)
                                {
                                    danhbalist2.Add(danhbacv);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no position filter, the department result is used as it is, and both
                    // variables refer to the same collection.
                    danhbalist2 = danhbalist;
                }
                // When both filter lists are empty, the full directory is shown, leaving out
                // entries whose NameSort is null.
                if (App.listSearches?.Count == 0)
                {
                    if (App.listSearches_CV?.Count == 0)
                    {
                        var q = from danhba in _datanotgroup
                                where danhba.NameSort != null
                                orderby danhba.FullName
                                group danhba by danhba.NameSort into danhbaGroup
                                select new Grouping<string, DanhBaObject>(danhbaGroup.Key, danhbaGroup);

                        DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(q);
                        IsHaveData = false;
                        return;
                    }
                }
                // A non-empty filter result is grouped the same way, and IsHaveData stays false.
                if (danhbalist2?.Count > 0)
                {
                    var q = from danhba in danhbalist2
                            where danhba.NameSort != null
                            orderby danhba.FullName
                            group danhba by danhba.NameSort into danhbaGroup
                            select new Grouping<string, DanhBaObject>(danhbaGroup.Key, danhbaGroup);

                    DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(q);
                    IsHaveData = false;
                    return;
                }
                // Filters were set but nothing matched, so the list is cleared and IsHaveData
                // becomes true.
                DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>();
                IsHaveData = true;
                return;
            }

            // On a forward navigation, the unit and position lists for the filter page are fetched
            // in the background and both filter selections are reset to empty, so a new visit
            // starts unfiltered. GetChucVu and GetDonVi are async void, so this lambda ends before
            // their results arrive.
            Task.Run(() =>
            {
                GetChucVu();
                GetDonVi();
                App.listSearches = new List<string>();
                App.listSearches_CV = new List<string>();
            }
            );
        }
        /// <summary>
        /// The expression-bodied property returns a new Command on each read. IsBusy drops calls
        /// made while a previous search is still running.
        /// </summary>
        public Command TimKiemCommand => new Command<string>((text) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            IsLoading = true;
            if (!string.IsNullOrEmpty(text))
            {
                // The keyword and each FullName both go through RemoveUnicode and ToLower, in
                // opposite order, before the substring test.
                string keyword = App._common.RemoveUnicode(text.ToLower());
                // Finds nothing if the directory has not finished loading, because _datanotgroup is
                // still empty.
                var danhbalist = _datanotgroup.Where(x => App._common.RemoveUnicode(x.FullName).ToLower().Contains(keyword)).ToList();
                // Unlike the filter paths, this grouping keeps entries whose NameSort is null, and
                // they fall under a null key.
                var q = from danhba in danhbalist
                        orderby danhba.FullName
                        group danhba by danhba.NameSort into danhbaGroup
                        select new Grouping<string, DanhBaObject>(danhbaGroup.Key, danhbaGroup);

                DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(q);
            }
            else
            {
                // An empty or null query restores the full grouped list, or an empty list if the
                // download has not completed.
                DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(dataAll ?? new List<Grouping<string, DanhBaObject>>());
            }
            IsLoading = false;
            IsBusy = false;
        });
        /// <summary>
        /// UserID is converted with Convert.ToInt64 and compared with the signed-in user's id, so
        /// tapping your own entry does nothing. Otherwise the avatar, the name and the target id
        /// (as senderid) are passed as "infoUser" to the private chat page.
        /// </summary>
        public Command DanhbaItem => new Command<DanhBaObject>(async (DanhBaObject obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;

            var userdich = Convert.ToInt64(obj.UserID);

            if (App._appSetting.UserID != userdich)
            {

                var info = new Models.Chats.Lichsu.LichSuModel();

                info.Avatar = obj.UrlImage;
                info.FullName = obj.FullName;
                info.senderid = userdich;

                NavigationParameters param = new NavigationParameters();
                param.Add("infoUser", info);

                await NavigationService.NavigateAsync(new Uri("/ChatingPrivatedView", UriKind.Relative), param);

            }
            // IsBusy is cleared only after NavigateAsync completes, which blocks double taps
            // during the transition.
            IsBusy = false;
        });
        /// <summary>
        /// Hands the cached unit and position lists to the filter page. Either list can still be
        /// null if its fetch has not finished or returned nothing.
        /// </summary>
        public Command GoFilter => new Command(async () =>
        {
            if (IsBusy)
                return;
            IsBusy = true;


            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("ListDV", _listDV);
            navigationParameters.Add("ListCV", _listCV);


            await NavigationService.NavigateAsync(new Uri("/Chat_SearchDonVi_ChucVuView", UriKind.Relative), navigationParameters);

            IsBusy = false;

        });
        /// <summary>
        /// Because this method is async void, callers cannot await it, and failures show up only
        /// through the catch below.
        /// </summary>
        private async void DownLoadDanhBa()
        {
            try
            {
                IsLoading = true;
                // The API download runs only while App.IsDanhBa is false. After a non-empty
                // download the flag is set, so later instances only read the SQLite copy.
                if (!App.IsDanhBa)
                {
                    var rss = await App._connectAPI.DownLoadDanhBa();
                    if (rss != null && rss.Count > 0)
                    {
                        foreach (var obj in rss)
                        {
                            if (!string.IsNullOrEmpty(obj?.FullName))
                            {
                                // Removes one leading space: " Ab" becomes "Ab", while a name with
                                // two leading spaces keeps one.
                                if (obj.FullName.IndexOf(" ") == 0)
                                {
                                    obj.FullName = obj.FullName.Remove(0, 1);
                                }
                                // UrlImage is made absolute by removing every "~" and prefixing
                                // Url_Web, so "~/img/a.jpg" becomes Url_Web + "/img/a.jpg". A null
                                // UrlImage yields just Url_Web.
                                obj.UrlImage = App._connectAPI.Url_Web + obj.UrlImage?.Replace("~", "");
                            }
                        }
                        // The stored table is cleared and then refilled with the new download.
                        danhbasqlite.DeleteAllAsync();
                        danhbasqlite.SaveItemAsync(rss);
                        App.IsDanhBa = true;
                    }
                }
                // The displayed list comes from SQLite whether or not a download happened, and it
                // is ordered by FullName before grouping.
                var query = (await danhbasqlite.GetItemsAsync())?.OrderBy(x => x.FullName).ToList();
                var q = from danhba in query
                        orderby danhba.FullName
                        group danhba by danhba.NameSort into danhbaGroup
                        select new Grouping<string, DanhBaObject>(danhbaGroup.Key, danhbaGroup);

                DanhbaGrouped = new ObservableCollection<Grouping<string, DanhBaObject>>(q);
                // dataAll copies the group list so that later search results assigned to
                // DanhbaGrouped leave it intact. _datanotgroup receives the flat list that search
                // and the filters scan.
                dataAll = new List<Grouping<string, DanhBaObject>>(DanhbaGrouped);
                _datanotgroup = query;
                IsLoading = false;
            }
            catch (Exception)
            {
                // Any failure, including grouping a null query, only ends the loading indicator,
                // and the list keeps its previous contents.
                IsLoading = false;
            }
        }
        private async void GetDonVi()
        {
            var ListData = await App._connectAPI.GetListdonVi();
            if (ListData != null && ListData.Count > 0)
            {
                // The unit list is replaced only by a non-empty result, so an empty fetch keeps
                // any earlier list.
                _listDV = new ObservableCollection<ListDonVi>(ListData);
            }
        }
        private async void GetChucVu()
        {
            // Positions are requested for the DM_CHUCVU category, scoped to the signed-in user's
            // DonViID. As with units, only a non-empty result replaces _listCV.
            var ListData = await App._connectAPI.GetListChucVu("DM_CHUCVU", App._appSetting.DonViID.ToString(), null);
            if (ListData != null && ListData.Count > 0)
            {
                _listCV = new ObservableCollection<ListChucVu>(ListData);
            }
        }
    }
}
