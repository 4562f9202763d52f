/*
 * Loads the annotated documents for the date in ThoiGian through App._connectAPI.DanhSachButPhe,
 * and turns each item's DanhSachDinhKem string into a list of FileDinhKem attachments. Every
 * assignment to ThoiGian reloads the list, while the constructor sets the field directly and loads
 * once. Other commands open a document's detail page or an attachment, and a small modal holds one
 * piece of text that can be copied to the clipboard or shared.
 */
using CyviRo.Commons.Settings;
using CyviRo.Models.DashBoard.ButPhe;
using System;
using System.Collections.ObjectModel;
using Prism.Navigation;
using System.Collections.Generic;
using Xamarin.Forms;
using CyviRo.Models.DashBoard.VanBan;
using Xamarin.Essentials;
using Plugin.Clipboard;

namespace CyviRo.ViewModels.Dashboard.DanhSachButPhe
{
    public class DanhSachVanBanButPheViewModel : ViewModelBase
    {
        private ObservableCollection<VanBanButPhe_Model> _danhSachVanBan;
        public ObservableCollection<VanBanButPhe_Model> DanhSachButPhe
        {
            get { return _danhSachVanBan; }
            set { SetProperty(ref _danhSachVanBan, value); }
        }

        private DateTime _thoigian;
        public DateTime ThoiGian
        {
            get { return _thoigian; }
            set
            {
                SetProperty(ref _thoigian, value);
                // InitData runs on every assignment, even when SetProperty finds the value
                // unchanged. It is not awaited, so the previous fetch may still be running.
                InitData();
            }
        }

        public DanhSachVanBanButPheViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            // The field is set directly, without the setter's reload, before the first fetch.
            _thoigian = DateTime.Now;
            InitData();
        }

        /// <summary>
        /// The annotated (incoming) document's detail and history, as the document list opens it.
        /// </summary>
        public Command GoChiTiet => new Command<VanBanButPhe_Model>(async (obj) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            var parameters = new NavigationParameters();
            parameters.Add("VanBanID", obj.VanBanID);
            parameters.Add("LoaiVanBan", "I");
            // The leading slash makes this an absolute Prism navigation, which resets the
            // navigation stack rather than pushing onto it.
            await NavigationService.NavigateAsync("/ChiTietVanBanView", parameters);
            IsBusy = false;
        });

        public Command TapTinDinhKiem => new Command<FileDinhKem>((obj) =>
        {
            if (IsBusy) return;
            IsBusy = true;
            if (obj != null)
            {
                // A null attachment does nothing beyond the busy toggle.
                App._common.OpenFileDocument(obj.FileName, obj.ID, "", false, "QLVB");
            }
            IsBusy = false;
        });

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Marks the page as loading and swaps in an empty collection first, so the old items
        /// vanish before the fetch starts; items are then added one by one as they are parsed.
        /// </summary>
        private async void InitData()
        {
            try
            {
                IsLoadingInit = true;
                // Set true while loading so the empty-state view is not shown before the real
                // count is known.
                IsHaveData = true;
                this.DanhSachButPhe = new ObservableCollection<VanBanButPhe_Model>();
                var DanhSachButPhe = await App._connectAPI.DanhSachButPhe(ThoiGian);
                if (DanhSachButPhe != null)
                {
                    foreach (var item in DanhSachButPhe)
                    {
                        item.Lst_FileDinhKem = new List<FileDinhKem>();
                        // Attachment entries are separated by '☺' and each holds "ID|FileName".
                        // For example, "a1|x.pdf☺a2|y.doc" yields two attachments, while an empty
                        // piece or one with no '|' is skipped.
                        if (!String.IsNullOrEmpty(item.DanhSachDinhKem))
                            foreach (string filedinhkem in item.DanhSachDinhKem.Split('☺'))
                            {
                                if (!string.IsNullOrEmpty(filedinhkem))
                                {
                                    var itemfiledinhkem = filedinhkem.Split('|');
                                    if (itemfiledinhkem != null && itemfiledinhkem.Length > 1)
                                    {
                                        item.Lst_FileDinhKem.Add(new FileDinhKem
                                        {
                                            ID = itemfiledinhkem[0],
                                            FileName = itemfiledinhkem[1],
                                        });
                                    }
                                }
                            }
                        this.DanhSachButPhe.Add(item);
                    }
                }
                // Paging turns on when ten or more items come back, so 10 gives true and 9 gives
                // false.
                IsPhanTrang = DanhSachButPhe?.Count >= 10 ? true : false;
                IsHaveData = DanhSachButPhe?.Count > 0 ? true : false;
                IsLoadingInit = false;
            }
            catch (Exception)
            {
                // On failure the list stays empty and IsHaveData keeps the true value set at the
                // start.
                IsLoadingInit = false;
                System.Diagnostics.Debugger.Break();
            }
        }



        #region ModalCopyText
        /// <summary>
        /// IsModalCopy shows the modal. ClickOpenModalCopy stores the text and opens the modal.
        /// ClickCopyText closes it, copies TextCopy to the clipboard and shows a toast for 3000.
        /// ShareApp closes it and opens the system share sheet with TextCopy.
        /// </summary>
        private bool _isModalCopy;
        public bool IsModalCopy
        {
            get { return _isModalCopy; }
            set { SetProperty(ref _isModalCopy, value); }
        }
        private string _textCopy;
        public string TextCopy
        {
            get { return _textCopy; }
            set { SetProperty(ref _textCopy, value); }
        }
        private bool _isOption;
        public bool IsOption
        {
            get { return _isOption; }
            set { SetProperty(ref _isOption, value); }
        }
        public Command ClickCloseModalCopy => new Command(() =>
        {
            IsModalCopy = false;
        });
        public Command ClickOpenModalCopy => new Command<string>((item) =>
        {
            TextCopy = item;
            IsModalCopy = true;
        });
        public Command ClickCopyText => new Command(async () =>
        {
            IsModalCopy = false;
            CrossClipboard.Current.SetText(TextCopy);
            App._common.Toast("Đã sao chép", 3000, ThongBao.MessageType.Success);
        });
        public Command ShareApp => new Command(async () =>
        {
            IsModalCopy = false;
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = TextCopy,
                Title = "Chia sẻ tin nhắn"
            });
        });
        #endregion
    }
}
