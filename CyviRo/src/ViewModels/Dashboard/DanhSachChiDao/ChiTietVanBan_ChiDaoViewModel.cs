/*
 * Shows the detail of a document's directive process. On a new navigation it reads the document ID
 * and process ID and fetches the detail from the API. It then turns each process step's packed
 * attachment string into a list of file entries before publishing the result to ChiTiet_QuaTrinh.
 * The commands act on that loaded detail: opening the annotation page, entering the document's
 * work chat group, opening attachments, switching the detail tab, and a copy/share/forward popup
 * driven by TextCopy and IsModalCopy. Most commands use the base class's IsBusy flag so one action
 * runs at a time; the popup's open, close, copy and share commands don't check it.
 */
using Plugin.Clipboard;
using Prism.Commands;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Commons.Settings;
using CyviRo.Models.Chats;
using CyviRo.Models.Chats.Lichsu;
using CyviRo.Models.DashBoard.ChiDao;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyviRo.ViewModels.Dashboard.DanhSachChiDao
{
	public class ChiTietVanBan_ChiDaoViewModel : ViewModelBase
	{
		ICommon _common;
		/// <summary>
		/// Set only by InItData, after every step's attachments are parsed; GoButPheVanBan and
		/// GoChat read its vanban part.
		/// </summary>
		private ChiTietVanBan_ChiDao_Model _chitiet_QuaTrinh;

		public ChiTietVanBan_ChiDao_Model ChiTiet_QuaTrinh
		{
			get { return _chitiet_QuaTrinh; }
			set
			{
				SetProperty(ref _chitiet_QuaTrinh, value);
			}
		}

		/// <summary>
		/// Selected detail tab; it starts at "1" and is then whatever string ChonLoaiChiTiet last
		/// received.
		/// </summary>
		private string _loaiChiTiet = "1";
		public string LoaiChiTiet
		{
			get { return _loaiChiTiet; }
			set
			{
				SetProperty(ref _loaiChiTiet, value);
			}
		}


		/// <summary>
		/// Document ID taken from navigation and passed to getDetail_ButPheVanBan; unlike
		/// QuaTrinhID it is not exposed for binding.
		/// </summary>
		private string _ButPheVanBanID;

		private string _QuaTrinhID;
		public string QuaTrinhID
		{
			get { return _QuaTrinhID; }
			set
			{
				SetProperty(ref _QuaTrinhID, value);
			}
		}

		/// <summary>
		/// Every read of this property, like the other command properties here, builds a new
		/// Command instance.
		/// </summary>
		public Xamarin.Forms.Command GoButPheVanBan
		{
			get
			{
				return new Xamarin.Forms.Command(async () =>
				{
					if (IsBusy || ChiTiet_QuaTrinh?.vanban == null) return;
					IsBusy = true;

					var parameters = new NavigationParameters();
					// Needs ChiTiet_QuaTrinh loaded; taps before the detail arrives are ignored.
					parameters.Add("ButPheVanBanID", ChiTiet_QuaTrinh.vanban.vanBanDenID);
					// Passes on the process ID this page received, which is null when the page was
					// opened from the pending list in DanhSachVanBanViewModel.GoChiTiet.
					parameters.Add("QuaTrinhID", _QuaTrinhID);
					parameters.Add("Model", ChiTiet_QuaTrinh.vanban);
					// The leading slash makes this an absolute Prism navigation, which replaces
					// the navigation stack instead of pushing onto it.
					await NavigationService.NavigateAsync("/ButPheVanBanView", parameters);
					IsBusy = false;
				});
			}
		}
		public ChiTietVanBan_ChiDaoViewModel(INavigationService navigationService, ICommon common)
			: base(navigationService)
		{
			_common = common;
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			var mode = Prism.Navigation.NavigationParametersExtensions.GetNavigationMode(parameters);
			// Only a New navigation loads data; returning to the page keeps the detail already
			// shown without a refetch.
			if (mode == Prism.Navigation.NavigationMode.New)
			{
				this._ButPheVanBanID = parameters["ButPheVanBanID"]?.ToString();
				this.QuaTrinhID = parameters["QuaTrinhID"]?.ToString();
				InItData();
			}
		}

		/// <summary>
		/// async void, so OnNavigatedTo does not wait for it; any exception is caught below and
		/// ends in the empty state.
		/// </summary>
		private async void InItData()
		{
			try
			{

				IsLoadingInit = true;
				// IsHaveData is set true up front so the empty state is not shown while the
				// request is in flight.
				IsHaveData = true;
				var it = await App._connectAPI.getDetail_ButPheVanBan(_ButPheVanBanID);
				if (it != null)
				{
					foreach (var item in it.quatrinh)
					{
						// Each step gets a fresh list, so the bound attachment list is empty
						// rather than null when a step has no files.
						item.Lst_FileDinhKem = new List<Models.DashBoard.VanBan.FileDinhKem>();
						if (!string.IsNullOrEmpty(item.danhSachDinhKem))
						{
							// Entries are separated by '☺' and each is "ID|FileName"; e.g.
							// "A|x.pdf☺B|y.doc" yields two files, an entry with no '|' is skipped,
							// and fields after the second are ignored.
							var lstFileDinhKem = item.danhSachDinhKem.Split(separator: '☺');
							foreach (var item_0 in lstFileDinhKem)
							{
								if (!string.IsNullOrEmpty(item_0))
								{
									var lstFileDinhKem_2 = item_0.Split(separator: '|');
									if (lstFileDinhKem_2.Length > 1)
									{
										item.Lst_FileDinhKem.Add(new Models.DashBoard.VanBan.FileDinhKem()
										{
											ID = lstFileDinhKem_2[0],
											FileName = lstFileDinhKem_2[1]
										});
									}
								}
							}
						}
					}
					// Assigned only after all steps are parsed, so the view binds once to the
					// complete object.
					ChiTiet_QuaTrinh = it;
				}
				// Data counts as present only when the document part of the detail exists.
				IsHaveData = (it.vanban != null) ? true : false;
				IsLoadingInit = false;
			}
			catch (Exception ex)
			{
				IsHaveData = false;
				IsLoadingInit = false;
			}
		}

		public Xamarin.Forms.Command GoChat
		{
			get
			{
				return new Xamarin.Forms.Command(async () =>
				{
					// The overlay is shown only once the IsBusy check has passed.
					try
					{
						if (IsBusy) return;
						IsBusy = true;
						_common.ShowLoading("Đang vào nhóm...");
						Models.Chats.resultDanhSachNhom infoGr = null;
						long ID;
						// The group is keyed by the incoming document ID when that is at least
						// zero, otherwise by the outgoing one; a parse failure lands in the catch,
						// which hides the overlay and releases IsBusy.
						if (ChiTiet_QuaTrinh.vanban.vanBanDenID >= 0)
						{
							ID = long.Parse(ChiTiet_QuaTrinh.vanban.vanBanDenID?.ToString());
						}
						else
						{
							ID = long.Parse(ChiTiet_QuaTrinh.vanban.vanBanDiID?.ToString());
						}

						// A null result means no group was returned; the page then stays put after
						// hiding the overlay.
						infoGr = await App._connectAPI.CheckGroupCongViec(ChiTiet_QuaTrinh.vanban.trichYeu, "4",
							ID, App._appSetting.UserID,
							App._appSetting.DonViID);

						if (infoGr != null)
						{
							var p = new NavigationParameters();

							var it = new LichSuModel();
							it.groupCode = infoGr.groupCode;
							it.groupId = infoGr.groupId;
							// Display name is derived from the group code, not from groupName.
							it.FullName = App._common.GetNameGroupCongViec(infoGr.groupCode);
							it.groupName = infoGr.groupName;
							// FlagIDGroup carries the same document ID that was used to look up
							// the group.
							it.FlagIDGroup = ID;
							p.Add("infoGroup", it);

							// The overlay is hidden before the page changes.
							_common.HideLoading();
							await NavigationService.NavigateAsync("/ChatCongViecView", p);
						}
						else
						{
							_common.HideLoading();
						}
						// Reached on both the found and not-found paths, so IsBusy is always
						// released without an exception.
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

		//link file đính kèm
		public Xamarin.Forms.Command TapTinDinhKiem
		{
			get
			{
				return new Xamarin.Forms.Command<Models.DashBoard.VanBan.FileDinhKem>((obj) =>
				{
					if (IsBusy) return;
					IsBusy = true;
					if (obj != null)
					{
						// Only the file ID and name vary; the other arguments are fixed for this
						// document module.
						_common.OpenFileDocument(obj.FileName, obj.ID, "", false, "QLVB");
					}
					IsBusy = false;
				});
			}
		}

		public Xamarin.Forms.Command GoHomeCommand
		{
			get
			{
				return new Xamarin.Forms.Command(async () =>
				{
					if (IsBusy) return;
					IsBusy = true;
					// Pops all the way back to the root page.
					await NavigationService.GoBackToRootAsync();
					IsBusy = false;
				});
			}
		}

		public Xamarin.Forms.Command ChonLoaiChiTiet
		{
			get
			{
				return new Xamarin.Forms.Command<string>((id) =>
				{
					if (IsBusy) return;
					IsBusy = true;
					// Switching tabs triggers no reload; the view reacts to the LoaiChiTiet
					// change.
					LoaiChiTiet = id;
					IsBusy = false;
				});

			}
		}

		#region main menu popup 
		/// <summary>
		/// status
		/// </summary>
		bool _isModalCopy;
		/// <summary>
		/// IsModalCopy shows or hides the copy popup; TextCopy holds the text that its copy, share
		/// and forward actions use, as set by ClickOpenModalCopy.
		/// </summary>
		public bool IsModalCopy { get { return _isModalCopy; } set { SetProperty(ref _isModalCopy, value); } }


		/// <summary>
		/// text text Mess
		/// </summary>
		string _textCopy;
		public string TextCopy
		{
			get { return _textCopy; }
			set
			{ SetProperty(ref _textCopy, value); }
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
		/// <summary>
		/// Clock Close Modal
		/// </summary>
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

		/// <summary>
		///  open modal 
		/// </summary>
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

		/// <summary>
		///  Clock copy
		/// </summary>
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

		/// <summary>
		/// chia se mess
		/// </summary>
		public Xamarin.Forms.Command ShareApp
		{
			get
			{
				return new Xamarin.Forms.Command(async () =>
				{
					IsModalCopy = false;
					// Opens the system share sheet through Xamarin.Essentials with the popup's
					// text.
					await Share.RequestAsync(new ShareTextRequest
					{
						Text = TextCopy,
						Title = "Chia sẻ tin nhắn"
					});
				});
			}
		}

		/// <summary>
		/// chuyen tiep clock
		/// </summary>
		public Xamarin.Forms.Command ClickChuyenTiep
		{
			get
			{
				return new Xamarin.Forms.Command(async () =>
				{
					if (!this.IsBusy)
					{
						this.IsBusy = true;
						{
							var p = new NavigationParameters();
							// The text is sent under the key "myUrl", with "img" set to "0", to
							// the shared-image chat page.
							p.Add("myUrl", TextCopy);
							p.Add("img", "0");
							await NavigationService.NavigateAsync("/ChatSharedImageView", p);
						}
						// The popup is closed only after the navigation call returns.
						IsModalCopy = false;
						IsBusy = false;
					}
				});
			}
		}
		#endregion
	}

}
