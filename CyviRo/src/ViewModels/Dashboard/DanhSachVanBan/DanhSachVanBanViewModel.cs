/*
 * Lists documents page by page. On a new navigation it reads filter values (department, handler,
 * status, document type and a flag). InitData then builds an InfiniteScrollCollection whose
 * OnLoadMore fetches the following pages, and loads page 1 itself. Every row is normalised the
 * same way: status line-break tags become spaces and attachment strings become FileDinhKem lists.
 * _loaixuly selects the processing tab; ClickModule changes it and reloads from page 1. Row
 * commands open the detail, annotation, processing-input and closing pages or the work chat group,
 * guarded by the shared IsBusy flag; a copy/share popup works like the one on the directive detail
 * page.
 */
using Plugin.Clipboard;
using Prism.Commands;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.InfiniteScrolling;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.DashBoard.VanBan;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Dashboard.DanhSachVanBan
{
	/// <summary>
	/// Lists official documents one page at a time; LoaiVanBan picks incoming ("VanBanDen"),
	/// outgoing ("VanBanDi") or, when empty, the user's pending incoming documents.
	/// </summary>
	public class DanhSachVanBanViewModel : ViewModelBase
	{
		ICommon _common;

		private IAppSettings _appSettings;
		/// <summary>
		/// Processing tab, sent as the first argument of every listVanBanCXL call; it starts at "1"
		/// and is changed by ClickModule, and the value "4" makes goChuyenVanBan pass IsXuLy as
		/// true.
		/// </summary>
		private string _loaixuly = "1";

		/// <summary>
		/// Ends up true only when LoaiVanBan is neither "VanBanDen" nor "VanBanDi".
		/// </summary>
		private bool _IsPhuluc = true;
		public bool IsPhuluc
		{
			get { return _IsPhuluc; }
			set
			{
				SetProperty(ref _IsPhuluc, value);
			}
		}
		InfiniteScrollCollection<LstVanBanModel> _danhSachVanBan;

		public InfiniteScrollCollection<LstVanBanModel> DanhSachVanBan
		{
			get { return _danhSachVanBan; }
			set
			{
				SetProperty(ref _danhSachVanBan, value);
			}
		}
		/// <summary>
		/// InitData only ever sets this to true, for "VanBanDi"; nothing here sets it back.
		/// </summary>
		bool _isVanBanDi;

		public bool isVanBanDi
		{
			get { return _isVanBanDi; }
			set
			{
				SetProperty(ref _isVanBanDi, value);
			}
		}

		public Xamarin.Forms.Command ClickModule
		{
			get
			{
				return new Xamarin.Forms.Command<string>((value) =>
				{
					if (IsBusy) return;
					IsBusy = true;
					
						// InitData is async void and not awaited, so IsBusy is released as soon as
						// the first request starts; a second tap can start another load, and
						// InitData drops the older result.
						_loaixuly = value;
						InitData();
				
						IsBusy = false;
						
				});
			}
		}

		public Xamarin.Forms.Command goXuLyKetThuc
		{
			get
			{
				return new Xamarin.Forms.Command<LstVanBanModel>(async (LstVanBanModel obj) =>
				{
					if (IsBusy) return;
					IsBusy = true;
					var parameters = new NavigationParameters();
					// Converted to string because XuLyVanBanViewModel casts this parameter with
					// (string).
					parameters.Add("QuaTrinhID", (obj.QuaTrinhID).ToString());
					await NavigationService.NavigateAsync("/XuLyVanBanView", parameters);
					IsBusy = false;
				});
			}
		}

		public ICommand TapTinDinhKiem
		{
			get
			{
				return new Xamarin.Forms.Command<FileDinhKem>((FileDinhKem obj) =>
				{
					if (IsBusy) return;
					IsBusy = true;
					if (obj != null)
					{
						_common.OpenFileDocument(obj.FileName, obj.ID, "", false, "QLVB");
					}
					IsBusy = false;
				});
			}
		}

		public Xamarin.Forms.Command goNhapNoiDungXL
		{
			get
			{
				return new Xamarin.Forms.Command<LstVanBanModel>(async (LstVanBanModel obj) =>
				{
					if (IsBusy) return;
					IsBusy = true;
					var parameters = new NavigationParameters();
					// nhapNoiDungXuLyViewModel reads neither ID unless both keys are present.
					parameters.Add("VanBanID", obj.VanBanID);
					parameters.Add("VanBanDenID", obj.VanBanDenID);
					await NavigationService.NavigateAsync("/nhapNoiDungXuLyView", parameters);
					IsBusy = false;
				});
			}
		}

		public Xamarin.Forms.Command goChuyenVanBan
		{
			get
			{
				return new Xamarin.Forms.Command<LstVanBanModel>(async (LstVanBanModel obj) =>
				{
					if (IsBusy) return;
					IsBusy = true;
					
					var parameters = new NavigationParameters();
					// The row's VanBanID is what the annotation page receives as ButPheVanBanID.
					parameters.Add("ButPheVanBanID", obj.VanBanID);
					parameters.Add("QuaTrinhID", obj.QuaTrinhID);
					// IsXuLy is true only on processing tab "4".
					if(_loaixuly == "4")
					{
						parameters.Add("IsXuLy", true);
					}
					else {
						parameters.Add("IsXuLy", false);
					}
					await NavigationService.NavigateAsync("/ButPheVanBanView", parameters);
					IsBusy = false;
				});
			}
		}
		/// <summary>
		/// Last page requested: InitData resets it to 1 and OnLoadMore increments it before each
		/// request, so later loads fetch pages 2, 3 and so on.
		/// </summary>
		private int PageIndex = 1;
		/// <summary>
		/// These filter values come from navigation and are passed unchanged to every listVanBanCXL
		/// call.
		/// </summary>
		public string phongBanID;
		public string nguoiXuLyID;
		public string trangThai;
		public string LoaiVanBan;
		private bool isCheckClickTong;
		public Xamarin.Forms.Command GoChat
		{
			get
			{
				return new Xamarin.Forms.Command<Models.DashBoard.VanBan.LstVanBanModel>(async (obj) =>
				{
					// The loading overlay is shown only once the IsBusy check has passed.
					try
					{
						if (IsBusy) return;
						IsBusy = true;
						_common.ShowLoading("Đang vào nhóm...");
						long ID = 0;
						// Chat groups are keyed by the outgoing ID only for "VanBanDi"; every
						// other list, including the pending one, uses the incoming ID.
						if (LoaiVanBan != "VanBanDi")
						{
							ID = obj.VanBanDenID;
						}
						else
						{
							ID = obj.VanBanDiID;
						}
						// The group type depends only on whether the row has a positive incoming
						// ID ("4" if so, else "5"), while ID above depends on LoaiVanBan.
						var infoGr = await App._connectAPI.CheckGroupCongViec(obj.TrichYeu, (obj.VanBanDenID > 0) ? "4" : "5",
							ID, App._appSetting.UserID,
							App._appSetting.DonViID);

						if (infoGr != null)
						{
							var p = new NavigationParameters();

							var it = new LichSuModel();
							it.groupCode = infoGr.groupCode;
							it.groupId = infoGr.groupId;
							it.FullName = App._common.GetNameGroupCongViec(infoGr.groupCode);
							it.groupName = infoGr.groupName;
							it.FlagIDGroup = ID;
							p.Add("infoGroup", it);

							_common.HideLoading();
							await NavigationService.NavigateAsync("/ChatCongViecView", p);
						}
						else
						{
							_common.HideLoading();
						}
						this.IsBusy = false;
					}
					catch (Exception ex)
					{
						_common.HideLoading();
						IsBusy = false;
						Debugger.Break();
					}
				});
			}
		}
		public ICommand GoChiTiet
		{
			get
			{
				return new Xamarin.Forms.Command<Models.DashBoard.VanBan.LstVanBanModel>(async (obj) =>
				{
					if (IsBusy) return;
					IsBusy = true;
					var parameters = new NavigationParameters();
					// An empty LoaiVanBan means the pending list, which opens the directive
					// detail with no process ID.
					if (string.IsNullOrEmpty(LoaiVanBan))
					{
						parameters.Add("ButPheVanBanID", obj.VanBanDenID);
						parameters.Add("QuaTrinhID", null);
						await NavigationService.NavigateAsync("/ChiTietVanBan_ChiDaoView", parameters);
					}
					else
					{
						// The incoming ID is used when it is non-zero, otherwise the outgoing one;
						// e.g. VanBanDenID 0 and VanBanDiID 57 send 57. "I" is sent only for
						// "VanBanDen", and any other non-empty type gets "O".
						parameters.Add("VanBanID", obj.VanBanDenID != 0 ? obj.VanBanDenID : obj.VanBanDiID);
						if(LoaiVanBan == "VanBanDen")
						{
							parameters.Add("LoaiVanBan", "I");
						}
						else
						{
							parameters.Add("LoaiVanBan", "O");
						}
						await NavigationService.NavigateAsync("/ChiTietVanBanView", parameters);
					}
					IsBusy = false;
				});
			}
		}
		public DanhSachVanBanViewModel(INavigationService navigationService,
			ICommon common, IAppSettings appSettings)
			: base(navigationService)
		{
			_appSettings = appSettings;
			_common = common;
			_loaixuly = "1";
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

			try
			{
				var mode = Prism.Navigation.NavigationParametersExtensions.GetNavigationMode(parameters);
				if (mode == Prism.Navigation.NavigationMode.New)
				{
					// Filters are read only when PhongBanID is sent, and then isCheckClickTong
					// must be a bool or the cast throws; the empty catch then swallows it and
					// InitData is not run. Without PhongBanID the fields stay as they are and the
					// list still loads.
					if (parameters.ContainsKey("PhongBanID"))
					{

						phongBanID = parameters["PhongBanID"]?.ToString();
						nguoiXuLyID = parameters["nguoiXuLyID"]?.ToString();
						trangThai = parameters["trangThai"]?.ToString();
						LoaiVanBan = parameters["LoaiVanBan"]?.ToString();
						isCheckClickTong = (bool)parameters["isCheckClickTong"];

						/// neu la van ban den || di thi an view phan phuc

						if (LoaiVanBan == "VanBanDen")
						{
							IsPhuluc = false;
						}
						else if (LoaiVanBan == "VanBanDi")
						{
							IsPhuluc = false;
						}
						else
						{
							IsPhuluc = true;
						}
					}
					InitData();
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// async void; it replaces the whole list, so every call restarts paging for the current
		/// _loaixuly and filters.
		/// </summary>
		private async void InitData()
		{
			try
			{

				IsLoadingInit = true;
				IsHaveData = true;

				if (LoaiVanBan == "VanBanDi")
				{
					isVanBanDi = true;
				}

				// The new collection is kept in danhSach so that, after the await, the code can
				// tell whether a later call has replaced it.
				var danhSach = DanhSachVanBan = new InfiniteScrollCollection<LstVanBanModel>
				{
					OnLoadMore = async () =>
					{
						IsLoading = true;
						// The counter is incremented before the request, so the first load-more
						// asks for page 2.
						PageIndex++;

						// load data here...
						var response = await App._connectAPI.listVanBanCXL(_loaixuly, LoaiVanBan, phongBanID, nguoiXuLyID, trangThai, PageIndex, isCheckClickTong);

						if (response?.Count > 0)
						{
							foreach (var item in response)
							{
								item.method = LoaiVanBan;
								item.Lst_FileDinhKem = new List<FileDinhKem>();
								// Both break-tag spellings become spaces so the status shows on
								// one line.
								item.TrangThai = item.TrangThai.Replace("<br/>", " ");
								item.TrangThai = item.TrangThai.Replace("</br>", " ");

								// DanhSachDinhKem takes precedence; DinhKem is parsed only when
								// the first is empty, using the same "ID|FileName" entries
								// separated by '☺'.
								if (!string.IsNullOrEmpty(item.DanhSachDinhKem))
								{
									var lstFileDinhKem = item.DanhSachDinhKem.Split(separator: '☺');
									if (lstFileDinhKem.Length >= 1)
									{
										foreach (var item_0 in lstFileDinhKem)
										{
											if(!string.IsNullOrEmpty(item_0))
											{
												var lstFileDinhKem_2 = item_0.Split(separator: '|');
												if(lstFileDinhKem_2 != null && lstFileDinhKem_2.Length > 1)
												{
													item.Lst_FileDinhKem.Add(new FileDinhKem()
													{
														ID = lstFileDinhKem_2[0],
														FileName = lstFileDinhKem_2[1]
													});
												}
											}
										}
									}
								}
								else if (!string.IsNullOrEmpty(item.DinhKem))
								{
									var lstFileDinhKem = item.DinhKem.Split(separator: '☺');
									if (lstFileDinhKem.Length >= 1)
									{
										foreach (var item_0 in lstFileDinhKem)
										{
											if (!string.IsNullOrEmpty(item_0))
											{
												var lstFileDinhKem_2 = item_0.Split(separator: '|');
												if (lstFileDinhKem_2 != null && lstFileDinhKem_2.Length > 1)
												{
													item.Lst_FileDinhKem.Add(new FileDinhKem()
													{
														ID = lstFileDinhKem_2[0],
														FileName = lstFileDinhKem_2[1]
													});
												}
											}
										}
									}
								}
							}
						}
						// A page of 10 or more rows keeps paging on; e.g. a page of 7 rows, or a
						// null response, sets IsPhanTrang false and OnCanLoadMore stops further
						// loads.
						IsPhanTrang = (response?.Count >= 10) ? true : false;
						IsLoading = false;
						// May be null; it is handed back to the collection's load-more logic as
						// returned.
						return response;
					},

					OnCanLoadMore = () => IsPhanTrang
				};

				// Each call (a new module) starts again from the first page.
				PageIndex = 1;
				var lst = await App._connectAPI.listVanBanCXL(_loaixuly, LoaiVanBan, phongBanID, nguoiXuLyID, trangThai, PageIndex, isCheckClickTong);
				// A later module's load replaced the list while this one waited: its rows are dropped.
				if (danhSach != DanhSachVanBan) return;
				if (lst != null)
				{
					foreach (var item in lst)
					{
						item.method = LoaiVanBan;
						item.Lst_FileDinhKem = new List<FileDinhKem>();
						item.TrangThai = item.TrangThai.Replace("<br/>", " ");
						item.TrangThai = item.TrangThai.Replace("</br>", " ");
						if (!string.IsNullOrEmpty(item.DanhSachDinhKem))
						{
							var lstFileDinhKem = item.DanhSachDinhKem.Split(separator: '☺');
							if (lstFileDinhKem.Length >= 1)
							{
								foreach (var item_0 in lstFileDinhKem)
								{
									if (!string.IsNullOrEmpty(item_0))
									{
										var lstFileDinhKem_2 = item_0.Split(separator: '|');
										if (lstFileDinhKem_2 != null && lstFileDinhKem_2.Length > 1)
										{
											item.Lst_FileDinhKem.Add(new FileDinhKem()
											{
												ID = lstFileDinhKem_2[0],
												FileName = lstFileDinhKem_2[1]
											});
										}
									}
								}
							}
						}
						else if (!string.IsNullOrEmpty(item.DinhKem))
						{
							var lstFileDinhKem = item.DinhKem.Split(separator: '☺');
							if (lstFileDinhKem.Length >= 1)
							{
								foreach (var item_0 in lstFileDinhKem)
								{
									if (!string.IsNullOrEmpty(item_0))
									{
										var lstFileDinhKem_2 = item_0.Split(separator: '|');
										if (lstFileDinhKem_2 != null && lstFileDinhKem_2.Length > 1)
										{
											item.Lst_FileDinhKem.Add(new FileDinhKem()
											{
												ID = (lstFileDinhKem_2[0]),
												FileName = lstFileDinhKem_2[1]
											});
										}
									}
								}
							}
						}
					}
					// Page 1 goes into the collection created above; later pages arrive through
					// OnLoadMore.
					DanhSachVanBan.AddRange(lst);
					IsPhanTrang = (lst?.Count >= 10) ? true : false;
					// A null result clears the spinner and shows the empty state too (below).
					IsHaveData = (lst?.Count > 0) ? true : false;
					IsLoadingInit = false;
				}
				else
				{
					IsHaveData = false;
					IsLoadingInit = false;
				}

			}
			catch (Exception ex)
			{
				// After a failure IsHaveData keeps the true set at the start, so the empty state
				// is not shown.
				IsLoadingInit = false;
				Debugger.Break();
			}
		}

		bool _isModalCopy;
		public bool IsModalCopy
		{
			get
			{
				return _isModalCopy;
			}
			set
			{
				SetProperty(ref _isModalCopy, value);
			}
		}


		string _textCopy;

		public string TextCopy
		{
			get { return _textCopy; }
			set { SetProperty(ref _textCopy, value); }
		}

		bool _isOption;
		public bool IsOption
		{
			get
			{
				return _isOption;
			}
			set
			{
				SetProperty(ref _isOption, value);
			}
		}
		public Xamarin.Forms.Command ClickCloseModalCopy
		{
			get
			{
				return new Xamarin.Forms.Command(() =>
				{
					IsModalCopy = false;
				});
			}
		}

		public Xamarin.Forms.Command ClickOpenModalCopy
		{
			get
			{
				return new Xamarin.Forms.Command<string>((item) =>
				{
					TextCopy = item;
					IsModalCopy = true;
				});
			}
		}

		public Xamarin.Forms.Command ClickCopyText
		{
			get
			{
				return new Xamarin.Forms.Command(async () =>
				{
					IsModalCopy = false;
					// Copies whatever text was last passed to ClickOpenModalCopy.
					CrossClipboard.Current.SetText(TextCopy);
					_common.Toast("Đã sao chép", 3000, ThongBao.MessageType.Success, "", "");

				});
			}
		}

		public Xamarin.Forms.Command ShareApp
		{
			get
			{
				return new Xamarin.Forms.Command(async () =>
				{
					IsModalCopy = false;
					await Share.RequestAsync(new ShareTextRequest
					{
						Text = TextCopy,
						Title = "Chia sẻ tin nhắn"
					});
				});
			}
		}
	}

}
