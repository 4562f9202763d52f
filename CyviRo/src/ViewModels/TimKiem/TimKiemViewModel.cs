/*
 * Backs a search screen that finds incoming documents, outgoing documents or case files through
 * App._connectAPI and shows them in lists that load more pages as the user scrolls. Filter values
 * live in bindable properties. GoTimKiem picks a search by isVanBan and LoaiVanBan and calls one
 * of three Init methods. Each of these rebuilds its list, fetches page 1 and hooks a load-more
 * callback that fetches later pages with the same filters. All three share PageIndex and
 * IsPhanTrang, which each new search resets. The constructor starts loading the department and
 * document-type pick lists, and picking a department loads its users.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using Prism.Common;
using Prism.Navigation;
using CyviRo.Commons.Settings;
using CyviRo.HttpConnect;
using CyviRo.InfiniteScrolling;
using CyviRo.Models.DashBoard.VanBan;
using CyviRo.Models.timkiem;
using CyviRo.Views;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyviRo.ViewModels.TimKiem
{
	internal class TimKiemViewModel : ViewModelBase
	{
		/// <summary>
		/// One counter is shared by the incoming, outgoing and case-file lists. Each Init method
		/// resets it to 1, so a new search starts from its first page.
		/// </summary>
		private int PageIndex = 1;

		/// <summary>
		/// Start date of the search range; null means unset. GoDeleteDataSearch stores
		/// DateTime.MinValue here instead of null, and GoTimKiem turns that value into 60 days
		/// before now, while InitData_di turns a null into 30 days before now.
		/// </summary>
		DateTime? _tuNgay;
		public DateTime? TuNgay
		{
			get { return _tuNgay; }
			set { SetProperty(ref _tuNgay, value); }
		}

		/// <summary>
		/// End date; GoTimKiem replaces null or DateTime.MinValue with the current time before any
		/// search.
		/// </summary>
		DateTime? _denNgay;
		public DateTime? DenNgay
		{
			get { return _denNgay; }
			set { SetProperty(ref _denNgay, value); }
		}

		/// <summary>
		/// True searches documents, incoming or outgoing by LoaiVanBan; false searches case files
		/// by KeySoBienNhan. GoTimKiem and GoDeleteDataSearch both branch on it.
		/// </summary>
		bool _isVanBan = true;
		public bool isVanBan
		{
			get { return _isVanBan; }
			set { SetProperty(ref _isVanBan, value); }
		}
		/// <summary>
		/// Incoming results; InitData_den replaces the whole collection on each search, so earlier
		/// pages are dropped and the bound view gets a new collection.
		/// </summary>
		private InfiniteScrollCollection<LstVanBanModel> _danhSachVanBan;
		public InfiniteScrollCollection<LstVanBanModel> DanhSachVanBan
		{
			get => _danhSachVanBan;
			set => SetProperty(ref _danhSachVanBan, value);
		}

		/// <summary>
		/// Outgoing results, rebuilt the same way by InitData_di.
		/// </summary>
		private InfiniteScrollCollection<VanBanDi_Model> _danhSachVanBan_di;
		public InfiniteScrollCollection<VanBanDi_Model> DanhSachVanBan_di
		{
			get => _danhSachVanBan_di;
			set => SetProperty(ref _danhSachVanBan_di, value);
		}

		#region DS loại văn bản
		ObservableCollection<LoaiVanBan_Model> _LstLoaiVanBan;
		public ObservableCollection<LoaiVanBan_Model> LstLoaiVanBan
		{
			get => _LstLoaiVanBan;
			set => SetProperty(ref _LstLoaiVanBan, value);
		}

		#endregion
		#region DS văn bản đến by phòng ban

		ObservableCollection<LstPhongBan_Model> _lstPhongBan;
		public ObservableCollection<LstPhongBan_Model> LstPhongBan
		{
			get => _lstPhongBan;
			set => SetProperty(ref _lstPhongBan, value);
		}

		ObservableCollection<NguoiDung_ByDonViPhongBan_Model> _LstNguoiDungByPhongBan;
		public ObservableCollection<NguoiDung_ByDonViPhongBan_Model> LstNguoiDungByPhongBan
		{
			get => _LstNguoiDungByPhongBan;
			set => SetProperty(ref _LstNguoiDungByPhongBan, value);
		}
		#endregion
		#region table hồ sơ
		private InfiniteScrollCollection<HoSoTimKiem_Model> _lstHoSoTimKiem;
		public InfiniteScrollCollection<HoSoTimKiem_Model> LstHoSoTimKiem
		{
			get { return _lstHoSoTimKiem; }
			set => SetProperty(ref _lstHoSoTimKiem, value);
		}

		/// <summary>
		/// Selected document type; its LoaiVanBanID is sent as a filter, or null when nothing is
		/// selected.
		/// </summary>
		LoaiVanBan_Model _lstLoaiVanBan_item;
		public LoaiVanBan_Model LstLoaiVanBan_item
		{
			get => _lstLoaiVanBan_item;
			set => SetProperty(ref _lstLoaiVanBan_item, value);
		}

		private LstPhongBan_Model _LstPhongBan_item;
		public LstPhongBan_Model LstPhongBan_item
		{
			// Loads the users of a newly chosen department before storing it. The load runs only
			// for a non-null value that differs from the current one.
			// GetDanhSachNguoiDungByPhongBan is async void, so the user list arrives later.
			// Setting null leaves LstNguoiDungByPhongBan as it was.
			set
			{
				if (value != null && value != _LstPhongBan_item)
				{
					GetDanhSachNguoiDungByPhongBan(value?.PhongBanID.ToString());
				}
				SetProperty(ref _LstPhongBan_item, value);
			}
			get => _LstPhongBan_item;
		}
		/// <summary>
		/// Selected user; its NguoiDungID is sent as a filter.
		/// </summary>
		NguoiDung_ByDonViPhongBan_Model _lstNguoiDungByPhongBan_item;
		public NguoiDung_ByDonViPhongBan_Model lstNguoiDungByPhongBan_item { set => SetProperty(ref _lstNguoiDungByPhongBan_item, value); get => _lstNguoiDungByPhongBan_item; }

		string _loaiTimkiem = "1";
		public string LoaiTimkiem
		{
			get { return _loaiTimkiem; }
			set
			{
				SetProperty(ref _loaiTimkiem, value);
			}
		}

		/// <summary>
		/// Document direction sent to the API: "I" selects the incoming search in GoTimKiem, and
		/// any other non-null value selects the outgoing one. The constructor starts it at "I".
		/// Null makes GoTimKiem show a toast instead of searching.
		/// </summary>
		string _loaivanban;
		public string LoaiVanBan
		{
			get { return _loaivanban; }
			set
			{
				SetProperty(ref _loaivanban, value);
			}
		}

		/// <summary>
		/// Document number filter; keywordTimKiem writes into it and chonLoaiVanBan clears it to an
		/// empty string.
		/// </summary>
		string _keySoHieu;
		public string keySoHieu
		{
			get { return _keySoHieu; }
			set
			{
				SetProperty(ref _keySoHieu, value);
			}
		}

		string _keyTrichYeu;
		public string keyTrichYeu
		{
			get { return _keyTrichYeu; }
			set
			{
				SetProperty(ref _keyTrichYeu, value);
			}
		}
		/// <summary>
		/// Agency filter passed through unchanged; it starts as an empty string rather than null.
		/// </summary>
		string _KeyCoQuanID = "";
		public string KeyCoQuanID
		{
			get { return _KeyCoQuanID; }
			set
			{
				SetProperty(ref _KeyCoQuanID, value);
			}
		}
		/// <summary>
		/// Receipt number for the case-file search; GoTimKiem refuses to search while it is null or
		/// empty.
		/// </summary>
		string _KeySoBienNhan;
		public string KeySoBienNhan
		{
			get { return _KeySoBienNhan; }
			set
			{
				SetProperty(ref _KeySoBienNhan, value);
			}
		}
		#endregion

		#region key tìm kiếm
		string _keywordTimKiem;
		public string keywordTimKiem
		{
			get { return _keywordTimKiem; }
			set
			{
				SetProperty(ref _keywordTimKiem, value);
				// The single search box feeds the number filter, so typing here also overwrites
				// keySoHieu.
				keySoHieu = value;
			}
		}
		#endregion

		/// <summary>
		/// Opens the calendar page modally; IsBusy blocks a second tap until navigation completes.
		/// Like the other commands, the expression body builds a new Command each time the property
		/// is read.
		/// </summary>
		public Command GoPageCalendarView => new Command(async () =>
		{
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;
			await NavigationService.NavigateAsync("CalendarMutiDateView", useModalNavigation: true, animated: true);
			IsBusy = false;
		});

		#region  xem văn bản Đính kèm
		/// <summary>
		/// Opens a tapped attachment by its FileName and ID through App._common.OpenFileDocument; a
		/// null parameter does nothing.
		/// </summary>
		public ICommand TapTinDinhKiem => new Command<FileDinhKem>((FileDinhKem obj) =>
		{
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;
			if (obj != null)
			{
				App._common.OpenFileDocument(obj.FileName, obj.ID, "", false, "QLVB");
			}
			IsBusy = false;
		});
		#endregion
		/// <summary>
		/// Switches document direction. Tapping the current one returns before the busy check. A
		/// change also clears the number filter but does not rerun the search.
		/// </summary>
		public Command<string> chonLoaiVanBan => new Command<string>((loai) =>
		{
			if (loai == LoaiVanBan)
			{
				return;
			}
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;
			LoaiVanBan = loai;
			keySoHieu = "";
			IsBusy = false;
		});
		//tim kiem
		public Command GoTimKiem => new Command(async () =>
		{
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;
			// Dates are defaulted first so that every search below sends an end date: a cleared
			// start (MinValue) becomes 60 days back, and an unset or cleared end becomes now. A
			// null start is left null here.
			if (TuNgay == DateTime.MinValue)
			{
				TuNgay = DateTime.Now.AddDays(-60);
			}
			if (DenNgay == null || DenNgay == DateTime.MinValue)
			{
				DenNgay = DateTime.Now;
			}

			// Example: isVanBan true with LoaiVanBan "I" runs InitData_den, and with "O" runs
			// InitData_di.
			if (isVanBan)
			{
				if (LoaiVanBan == null)
				{
					App._common.Toast("Bạn chưa chọn loại văn bản.", 2000, 3, "style", "background");
				}
				else
				{
					if (LoaiVanBan == "I")
					{
						InitData_den();
					}
					else
					{
						InitData_di();
					}
				}

			}
			else
			{
				if (string.IsNullOrEmpty(KeySoBienNhan))
				{
					App._common.Toast("Bạn chưa nhập nội dung tìm kiếm.", 2000, 3, "style", "background");
				}
				else
				{
					InitData_HoSo();
				}
			}
			// The Init methods are async void, so they return at their first await and IsBusy is
			// cleared while the request is still running. Their progress shows through
			// IsLoadingInit instead.
			IsBusy = false;
		});
		//xóa dữ liệu tìm kiếm
		public Command GoDeleteDataSearch => new Command(async () =>
		{
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;
			try
			{
				// Dates are reset to DateTime.MinValue, not null, and only when already set;
				// GoTimKiem later reads MinValue as the cleared marker.
				if (TuNgay != null)
				{
					TuNgay = DateTime.MinValue;
				}

				if (DenNgay != null)
				{
					DenNgay = DateTime.MinValue;
				}

				// Only the filters of the current mode are cleared; LoaiVanBan, KeyCoQuanID and
				// the other mode's fields keep their values.
				if (isVanBan)
				{
					// Setting the department to null does not trigger a user reload in its setter.
					LstPhongBan_item = null;
					lstNguoiDungByPhongBan_item = null;
					keySoHieu = null;
					keyTrichYeu = null;
					LstLoaiVanBan_item = null;
				}
				else
				{
					KeySoBienNhan = null;
				}
			}
			catch (Exception ex)
			{
				Debugger.Break();
			}
			IsBusy = false;
		});

		public ICommand GoChiTiet => new Command<LstVanBanModel>(async (LstVanBanModel obj) =>
		{
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;
			// The incoming document's VanBanDenID goes under the key ButPheVanBanID, with a null
			// QuaTrinhID. The leading slash makes Prism navigate absolutely, replacing the
			// navigation stack with the detail page.
			NavigationParameters parameters = new NavigationParameters();
			parameters.Add("ButPheVanBanID", obj.VanBanDenID);
			parameters.Add("QuaTrinhID", null);
			await NavigationService.NavigateAsync(new Uri("/ChiTietVanBan_ChiDaoView", UriKind.Relative), parameters);
			IsBusy = false;
		});

		public ICommand GoChiTiet_VB_di => new Command<VanBanDi_Model>(async (VanBanDi_Model obj) =>
		{
			if (IsBusy)
			{
				return;
			}
			IsBusy = true;
			// Outgoing documents open a different detail page, with the direction fixed to "O".
			NavigationParameters parameters = new NavigationParameters();
			parameters.Add("VanBanID", obj.VanBanDiID);
			parameters.Add("LoaiVanBan", "O");
			await NavigationService.NavigateAsync(new Uri("/ChiTietVanBanView", UriKind.Relative), parameters);
			IsBusy = false;
		});

		/// <summary>
		/// The two list loads are async void and run in the background; the constructor returns
		/// before either list is filled.
		/// </summary>
		public TimKiemViewModel(INavigationService navigationService)
			: base(navigationService)
		{
			GetLstLoaiVanBan();
			Get_LstPhongBan();
			LoaiTimkiem = "1";
			LoaiVanBan = "I";
		}
		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			// dateStart and dateEnd are turned into strings and parsed with DateTime.Parse under
			// the current culture; a missing key leaves that date unchanged.
			if (parameters.ContainsKey("dateStart"))
			{
				TuNgay = DateTime.Parse(parameters["dateStart"].ToString());
			}

			if (parameters.ContainsKey("dateEnd"))
			{
				DenNgay = DateTime.Parse(parameters["dateEnd"].ToString());
			}
		}

		#region Danh sách loại văn bản
		/// <summary>
		/// Replaces LstLoaiVanBan only when the API returns at least one type. A null or empty
		/// reply keeps the previous list. Any exception is caught after Debugger.Break.
		/// </summary>
		public async void GetLstLoaiVanBan()
		{
			try
			{
				List<LoaiVanBan_Model> _objData = await App._connectAPI.Get_ListLoaiVanBan();
				if (_objData?.Count > 0)
				{
					LstLoaiVanBan = new ObservableCollection<LoaiVanBan_Model>(_objData);
				}
			}
			catch (Exception ex)
			{
				Debugger.Break();
			}
		}
		#endregion
		#region Danh sách cá nhân by phòng ban
		/// <summary>
		/// Called from the LstPhongBan_item setter with the department ID as a string. An empty
		/// reply leaves the previous department's users in place.
		/// </summary>
		public async void GetDanhSachNguoiDungByPhongBan(string id)
		{
			try
			{
				List<NguoiDung_ByDonViPhongBan_Model> _objData = await App._connectAPI.GetDanhSachNguoiDungByPhongBan(id);
				if (_objData?.Count > 0)
				{
					LstNguoiDungByPhongBan = new ObservableCollection<NguoiDung_ByDonViPhongBan_Model>(_objData);
				}
			}
			catch (Exception ex)
			{
				Debugger.Break();
			}
		}

		#endregion
		#region phòng ban
		/// <summary>
		/// Lists the departments for the signed-in UserID and DonViID from App._appSetting.
		/// </summary>
		public async void Get_LstPhongBan()
		{
			try
			{
				List<LstPhongBan_Model> _objData = await App._connectAPI.ListPhongBan(App._appSetting.UserID.ToString(), App._appSetting.DonViID.ToString());
				if (_objData?.Count > 0)
				{
					LstPhongBan = new ObservableCollection<LstPhongBan_Model>(_objData);
				}
			}
			catch (Exception ex)
			{
				Debugger.Break();
			}
		}
		#endregion

		/// <summary>
		/// Starts a fresh incoming search. It resets the page counter and installs a new collection
		/// whose load-more hook reuses the current filters. It then fetches page 1 and cleans each
		/// item before adding it.
		/// </summary>
		private async void InitData_den()
		{
			try
			{
				#region Danh sách biến
				IsLoadingInit = true;// Loading Full trang
				IsHaveData = true;
				PageIndex = 1;
				#endregion
				DanhSachVanBan = new InfiniteScrollCollection<LstVanBanModel>()
				{
					OnLoadMore = InfiniteScrollColection_LoadMore,
					OnCanLoadMore = () =>
					{
						return IsPhanTrang;//<--- part of loading
					}
				};
				// The dates go as dd/MM/yyyy strings, and every unset filter goes as null.
				var data = await App._connectAPI.TimKiemVanBan(keySoHieu, keyTrichYeu, TuNgay?.ToString("dd/MM/yyyy"), DenNgay?.ToString("dd/MM/yyyy"), LoaiVanBan,LstPhongBan_item?.PhongBanID.ToString(), lstNguoiDungByPhongBan_item?.NguoiDungID.ToString(), false, KeyCoQuanID, LstLoaiVanBan_item?.LoaiVanBanID.ToString(), PageIndex);
				// Only the vbden part of the reply is used here.
				List<LstVanBanModel> _objData = data.vbden;
				if (_objData != null)
				{
					foreach (var item in _objData)
					{
						item.method = LoaiVanBan;
						item.Lst_FileDinhKem = new List<FileDinhKem>();
						// Both <br/> and </br> in the status text become spaces.
						item.TrangThai = item.TrangThai?.Replace("<br/>", " ");
						item.TrangThai = item.TrangThai?.Replace("</br>", " ");
						// Attachments come from DanhSachDinhKem, or from DinhKem when that is
						// empty. Entries are separated by '☺' and each holds ID|FileName. For
						// example "5|a.pdf☺6|b.doc☺" yields two files, the empty tail is skipped,
						// and an entry with no '|' is dropped.
						if (!string.IsNullOrEmpty(item.DanhSachDinhKem))
                        {
							var a = item.DanhSachDinhKem.Split('☺');
							if (a.Length >= 1)
							{
								foreach (string _item in a)
								{
									if (!string.IsNullOrEmpty(_item))
									{
										string[] b = _item.Split('|');
										if (b != null && b.Length > 1)
										{
											item.Lst_FileDinhKem.Add(new FileDinhKem() { ID = b[0], FileName = b[1] });
										}
									}
								}
							}
						}
						else
                        {
							if (!string.IsNullOrEmpty(item.DinhKem))
							{
								var a = item.DinhKem.Split('☺');
								if (a.Length >= 1)
								{
									foreach (string _item in a)
									{
										if (!string.IsNullOrEmpty(_item))
										{
											string[] b = _item.Split('|');
											if (b != null && b.Length > 1)
											{
												item.Lst_FileDinhKem.Add(new FileDinhKem() { ID = b[0], FileName = b[1] });
											}
										}
									}
								}
							}
						}
						
					}
					DanhSachVanBan.AddRange(_objData);
				}
				// A full page is taken as 10 items: 10 or more turns on further loading, fewer
				// stops it. With 7 results IsPhanTrang becomes false and IsHaveData true; with
				// none, both are false.
				IsPhanTrang = _objData?.Count >= 10 ? true : false;
				IsHaveData = _objData?.Count > 0 ? true : false;
				IsLoadingInit = false;
			}
			catch (Exception ex)
			{
				// Any failure, including a null reply, ends the loading state and shows a
				// connection toast; the new empty collection stays bound.
				IsLoadingInit = false;
				IsHaveData = false;
				App._common.Toast("kiểm tra đường truyền...", 2000, 1, "s", null);
			}
		}

		/// <summary>
		/// Called by DanhSachVanBan when the user scrolls near the end and IsPhanTrang is true.
		/// PageIndex is advanced before the request, so the first call after a search asks for page
		/// 2. Items get the same cleanup as page 1, and IsPhanTrang is recomputed from this page's
		/// size.
		/// </summary>
		async Task<IEnumerable<LstVanBanModel>> InfiniteScrollColection_LoadMore()
		{
			IsLoading = true;
			PageIndex += 1;
			var data = await App._connectAPI.TimKiemVanBan(keySoHieu, keyTrichYeu, TuNgay?.ToString("dd/MM/yyyy"), DenNgay?.ToString("dd/MM/yyyy"),LoaiVanBan, LstPhongBan_item?.PhongBanID.ToString(), lstNguoiDungByPhongBan_item?.NguoiDungID.ToString(), false, KeyCoQuanID, LstLoaiVanBan_item?.LoaiVanBanID.ToString(), PageIndex);
			List<LstVanBanModel> _objData = data.vbden;
			if (_objData?.Count > 0)
			{
				foreach (var item in _objData)
				{
					item.method = LoaiVanBan;
					item.Lst_FileDinhKem = new List<FileDinhKem>();
					item.TrangThai = item.TrangThai?.Replace("<br/>", " ");
					item.TrangThai = item.TrangThai?.Replace("</br>", " ");
					if (!string.IsNullOrEmpty(item.DanhSachDinhKem))
					{
						var a = item.DanhSachDinhKem.Split('☺');
						if (a.Length >= 1)
						{
							foreach (string _item in a)
							{
								if (!string.IsNullOrEmpty(_item))
								{
									string[] b = _item.Split('|');
									if (b != null && b.Length > 1)
									{
										item.Lst_FileDinhKem.Add(new FileDinhKem() { ID = b[0], FileName = b[1] });
									}
								}
							}
						}
					}
					else
					{
						if (!string.IsNullOrEmpty(item.DinhKem))
						{
							var a = item.DinhKem.Split('☺');
							if (a.Length >= 1)
							{
								foreach (string _item in a)
								{
									if (!string.IsNullOrEmpty(_item))
									{
										string[] b = _item.Split('|');
										if (b != null && b.Length > 1)
										{
											item.Lst_FileDinhKem.Add(new FileDinhKem() { ID = b[0], FileName = b[1] });
										}
									}
								}
							}
						}
					}
				}
			}
			IsPhanTrang = _objData?.Count >= 10 ? true : false;
			IsLoading = false;
			return _objData;
		}

		bool InfiniteScrollColection_CanLoadMore()
		{
			return IsPhanTrang;
		}
		/// <summary>
		/// Outgoing counterpart of InitData_den, reading vbdi from the same search call. Unlike
		/// GoTimKiem's defaults, a null start date here becomes 30 days back.
		/// </summary>
		private async void InitData_di()
		{
			try
			{
				#region Danh sách biến
				IsLoadingInit = true;// Loading Full trang
				IsHaveData = true;
				PageIndex = 1;
				if(TuNgay==null)
                {
					TuNgay = DateTime.Now.AddDays(-30);
				}    
				if(DenNgay==null)
                {
					DenNgay = DateTime.Now;
				}    
				#endregion
				DanhSachVanBan_di = new InfiniteScrollCollection<VanBanDi_Model>()
				{
					OnLoadMore = InfiniteScrollColection_LoadMore_di,
					OnCanLoadMore = () =>
					{
						return IsPhanTrang;//<--- part of loading
					}
				};
				var data = await App._connectAPI.TimKiemVanBan(keySoHieu, keyTrichYeu, TuNgay?.ToString("dd/MM/yyyy"), DenNgay?.ToString("dd/MM/yyyy"), LoaiVanBan, LstPhongBan_item?.PhongBanID.ToString(), lstNguoiDungByPhongBan_item?.NguoiDungID.ToString(), false, KeyCoQuanID, LstLoaiVanBan_item?.LoaiVanBanID.ToString(), PageIndex);
				List<VanBanDi_Model> _objData = data.vbdi;
				if (_objData != null)
				{
					foreach (var item in _objData)
					{
						item.method = LoaiVanBan;
						item.Lst_FileDinhKem = new List<FileDinhKem>();
						// On this first page, issue number and recipient names also have <br/>
						// replaced. Attachments come only from DanhSachDinhKem, with no DinhKem
						// fallback.
						if (item.SoPhatHanh != null)
							item.SoPhatHanh = item.SoPhatHanh.Replace("<br/>", " ");
						if (item.TenNoiNhan != null)
							item.TenNoiNhan = item.TenNoiNhan.Replace("<br/>", " ");
						item.TrangThai = item.TrangThai?.Replace("<br/>", " ");
						item.TrangThai = item.TrangThai?.Replace("</br>", " ");
						if (!string.IsNullOrEmpty(item.DanhSachDinhKem))
						{
							var a = item.DanhSachDinhKem.Split('☺');
							if (a.Length >= 1)
							{
								foreach (string _item in a)
								{
									if (!string.IsNullOrEmpty(_item))
									{
										string[] b = _item.Split('|');
										if (b != null && b.Length > 1)
										{
											item.Lst_FileDinhKem.Add(new FileDinhKem() { ID = b[0], FileName = b[1] });
										}
									}
								}
							}
						}
					}
					DanhSachVanBan_di.AddRange(_objData);
				}
				IsPhanTrang = _objData?.Count >= 10 ? true : false;
				IsHaveData = _objData?.Count > 0 ? true : false;
				IsLoadingInit = false;
			}
			catch (Exception ex)
			{
				IsLoadingInit = false;
				IsHaveData = false;
				App._common.Toast("kiểm tra đường truyền...", 2000, 1, "s", null);
			}
		}
		/// <summary>
		/// Load-more for outgoing results; besides attachments it rewrites only TrangThai.
		/// </summary>
		async Task<IEnumerable<VanBanDi_Model>> InfiniteScrollColection_LoadMore_di()
		{
			IsLoading = true;
			PageIndex += 1;
			var data = await App._connectAPI.TimKiemVanBan(keySoHieu, keyTrichYeu, TuNgay?.ToString("dd/MM/yyyy"), DenNgay?.ToString("dd/MM/yyyy"), LoaiVanBan, LstPhongBan_item?.PhongBanID.ToString(), lstNguoiDungByPhongBan_item?.NguoiDungID.ToString(),false,KeyCoQuanID,LstLoaiVanBan_item?.LoaiVanBanID.ToString(),PageIndex);
			List<VanBanDi_Model> _objData = data.vbdi;
			if (_objData?.Count > 0)
			{
				foreach (var item in _objData)
				{
					item.method = LoaiVanBan;
					item.Lst_FileDinhKem = new List<FileDinhKem>();
					item.TrangThai = item.TrangThai?.Replace("<br/>", " ");
					item.TrangThai = item.TrangThai?.Replace("</br>", " ");
					if (!string.IsNullOrEmpty(item.DanhSachDinhKem))
					{
						var a = item.DanhSachDinhKem.Split('☺');
						if (a.Length >= 1)
						{
							foreach (string _item in a)
							{
								if (!string.IsNullOrEmpty(_item))
								{
									string[] b = _item.Split('|');
									if (b != null && b.Length > 1)
									{
										item.Lst_FileDinhKem.Add(new FileDinhKem() { ID = b[0], FileName = b[1] });
									}
								}
							}
						}
					}
				}
			}
			IsPhanTrang = _objData?.Count >= 10 ? true : false;
			IsLoading = false;
			return _objData;
		}
		bool InfiniteScrollColection_CanLoadMore_di()
		{
			return IsPhanTrang;
		}
		/// <summary>
		/// Case-file search by receipt number and date range through TimKiemHoSo, using the same
		/// 10-item page rule.
		/// </summary>
		private async void InitData_HoSo()
		{
			try
			{
				#region Danh sách biến
				IsLoadingInit = true;// Loading Full trang
				IsHaveData = true;
				PageIndex = 1;
				#endregion
				LstHoSoTimKiem = new InfiniteScrollCollection<HoSoTimKiem_Model>()
				{
					OnLoadMore = async () =>
					{
						// Load-more hook written inline. IsPhanTrang is updated only when the page
						// has items, so an empty page leaves it as it was.
						IsLoading = true;
						PageIndex += 1;
						var page = await App._connectAPI.TimKiemHoSo(KeySoBienNhan, TuNgay?.ToString("dd/MM/yyyy"), DenNgay?.ToString("dd/MM/yyyy"), PageIndex);
						if (page?.Count > 0)
						{
							IsPhanTrang = page?.Count >= 10 ? true : false;//Nếu lớn hơn 10 vẫn còn phân trang
						}
						IsLoading = false;
						return page;
					},
					OnCanLoadMore = () =>
					{
						return IsPhanTrang;//<--- part of loading
					}
				};
				// Page 1 is requested after the collection is created, with PageIndex already
				// reset to 1.
				var data = await App._connectAPI.TimKiemHoSo(KeySoBienNhan, TuNgay?.ToString("dd/MM/yyyy"), DenNgay?.ToString("dd/MM/yyyy"), PageIndex);
				if (data != null)
				{
					LstHoSoTimKiem.AddRange(data);
				}
				IsPhanTrang = data?.Count >= 10 ? true : false;
				IsHaveData = data?.Count > 0 ? true : false;
				IsLoadingInit = false;
			}
			catch (Exception ex)
			{
				IsHaveData = false;
				App._common.Toast("kiểm tra đường truyền...", 2000, 1, "s", null);
				IsLoadingInit = false;
			}
		}
		#region TextSelection
		bool _isModalCopy;
		public bool IsModalCopy { get => _isModalCopy; set => SetProperty(ref _isModalCopy, value); }
		string _textCopy;
		public string TextCopy { get => _textCopy; set => SetProperty(ref _textCopy, value); }
		bool _isOption;
		public bool IsOption { get => _isOption; set => SetProperty(ref _isOption, value); }
		/// <summary>
		/// Closes the copy sheet without copying.
		/// </summary>
		public Command ClickCloseModalCopy => new Command(() =>
		{
			IsModalCopy = false;
		});
		public Command ClickOpenModalCopy => new Command<string>((item) =>
		{
			// Remembers the tapped text and opens the copy sheet; the copy and share commands both
			// act on TextCopy.
			TextCopy = item;
			IsModalCopy = true;
		});
		public Command ClickCopyText => new Command(async () =>
		{
			IsModalCopy = false;
			// The sheet is closed first; then TextCopy goes to the clipboard and a toast confirms
			// it.
			Plugin.Clipboard.CrossClipboard.Current.SetText(TextCopy);
			App._common.Toast("Đã sao chép", 3000, ThongBao.MessageType.Success, "", "");
		});
		public Command ShareApp => new Command(async () =>
		{
			IsModalCopy = false;
			// Hands TextCopy to the platform share sheet through Xamarin.Essentials, after the
			// copy sheet has been closed.
			await Xamarin.Essentials.Share.RequestAsync(new Xamarin.Essentials.ShareTextRequest
			{
				Text = TextCopy,
				Title = "Chia sẻ tin nhắn"
			});
		});
		#endregion
	}
}
