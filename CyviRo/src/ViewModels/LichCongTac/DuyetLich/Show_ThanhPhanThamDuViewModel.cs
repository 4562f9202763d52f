/*
 * Lets the user tick participants from a list passed in under the "Model" parameter, shown grouped
 * by NameSort and sorted by Ten within each group. dataSearch_Last keeps the full list passed in,
 * and search only regroups it. dataSearch_Last_RollBack tracks the currently checked items and is
 * sent back under "Model" by GoCommand. Item check state is changed on the passed-in objects
 * themselves.
 */
using Plugin.Connectivity;
using Prism.Navigation;
using CyviRo.Models.LichCongTac;
using CyviRo.Models.Setting;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Point = Xamarin.Forms.Point;

namespace CyviRo.ViewModels.LichCongTac.DuyetLich
{
    class Show_ThanhPhanThamDuViewModel : ViewModelBase
    {
        #region Danhba

        private ObservableCollection<Grouping<string, ThanhPhanThamDu_DiaDiem_Model>> _danhbaGrouped;
        public ObservableCollection<Grouping<string, ThanhPhanThamDu_DiaDiem_Model>> DanhbaGrouped
        {
            get { return _danhbaGrouped; }
            set
            {
                SetProperty(ref _danhbaGrouped, value);
            }
        }
        #endregion

        #region Search
        /// <summary>
        /// The unfiltered source list. Search always filters from this, so narrowing and then
        /// widening a query brings items back.
        /// </summary>
        private ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> dataSearch_Last;
        /// <summary>
        /// Starts with the items that were already checked on arrival, then gains and loses items
        /// as DanhbaItem toggles them.
        /// </summary>
        private ObservableCollection<ThanhPhanThamDu_DiaDiem_Model> dataSearch_Last_RollBack;
        public Command TimKiemCommand => new Command<string>((text) =>
        {
            if (IsBusy)
                return;

            IsBusy = true;
            IsLoading = true;
            // Empty search text matches every item, so the full list is shown again.
            if (!string.IsNullOrEmpty(text) || dataSearch_Last?.Count > 0)
            {
                var keyword = (text ?? string.Empty).ToLower();
                // Both the keyword and each item's Ten are lowercased and passed through
                // RemoveUnicode, so matching ignores case and whatever RemoveUnicode strips.
                keyword = App._common.RemoveUnicode(keyword);
                if (dataSearch_Last?.Count > 0)
                {
                    var data_Filter = dataSearch_Last.Where(x => App._common.RemoveUnicode(x.Ten).ToLower().Contains(keyword)).ToList();


                    // Items with a null NameSort are left out of every group, both here and on
                    // first display.
                    var data_Last = (from danhba in data_Filter.Where(danhba => danhba.NameSort != null)
                                     orderby danhba.Ten
                                     group danhba by danhba.NameSort
                                        into danhbaGroup
                                     select new Grouping<string, ThanhPhanThamDu_DiaDiem_Model>(danhbaGroup.Key, danhbaGroup));

                    DanhbaGrouped = new ObservableCollection<Grouping<string, ThanhPhanThamDu_DiaDiem_Model>>(data_Last);
                }
            }
            IsLoading = false;
            IsBusy = false;
        });
        #endregion

        #region Commands
        public Command DanhbaItem => new Command<ThanhPhanThamDu_DiaDiem_Model>(async (obj) =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
           
            obj.isCheck = !obj.isCheck;
            if (obj.isCheck)
            {
                // Keeps the collection in step with the checked items, so a toggle on followed by
                // a toggle off adds the item and then removes it again.
                dataSearch_Last_RollBack.Add(obj);
            }
            else
            {
                dataSearch_Last_RollBack.Remove(obj);
            }
            IsBusy = false;
        });
        public Command GoCommand => new Command(async () =>
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var nav = new NavigationParameters();
            // Passes the collection object itself, not a copy, so the previous page receives the
            // checked items in the order they were checked.
            nav.Add("Model", dataSearch_Last_RollBack);
            await NavigationService.GoBackAsync(nav);
            IsBusy = false;

        });
        #endregion

        #region Constructor
        public Show_ThanhPhanThamDuViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            dataSearch_Last_RollBack = new ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>();
            // Stays true until OnNavigatedTo finishes building the groups, or fails.
            IsLoadingInit = true;
        }
        #endregion

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // A value of another type makes the cast throw, and the catch then shows the empty
                // state.
                var obj = (ObservableCollection<ThanhPhanThamDu_DiaDiem_Model>)parameters["Model"];
                dataSearch_Last = obj;
                if (obj?.Count > 0)
                {
                    foreach (var item in obj)
                    {
                        // Pre-seeds the checked set with items that arrived already checked, so
                        // going back with no changes returns the same selection.
                        if (item.isCheck)
                        {
                            dataSearch_Last_RollBack.Add(item);
                        }
                    }
                    var data_Last = (from danhba in obj.Where(danhba => danhba.NameSort != null)
                                     orderby danhba.Ten
                                     group danhba by danhba.NameSort
                                    into danhbaGroup
                                     select new Grouping<string, ThanhPhanThamDu_DiaDiem_Model>(danhbaGroup.Key, danhbaGroup));

                    DanhbaGrouped = new ObservableCollection<Grouping<string, ThanhPhanThamDu_DiaDiem_Model>>(data_Last);
                    // In this view model IsHaveData is false when there are items and true when
                    // the list is empty or fails, the reverse of how the approval list sets it.
                    IsHaveData = false;
                }

                else
                    IsHaveData = true;

                IsLoadingInit = false;
            }
            catch (Exception)
            {
                IsLoadingInit = false;
                IsHaveData = true;
                Debugger.Break();
            }
        }
    }
}
