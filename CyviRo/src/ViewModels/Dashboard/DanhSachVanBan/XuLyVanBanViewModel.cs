/*
 * Edits and saves the closing content of a document process. Navigation that carries QuaTrinhID
 * loads the existing content into NoiDung. ClickSave sends NoiDung back for that process, goes
 * back on success and shows a toast otherwise.
 */
using Prism.Commands;
using Prism.Navigation;
using CyviRo.Commons;
using System;

namespace CyviRo.ViewModels.Dashboard.DanhSachVanBan
{
	public class XuLyVanBanViewModel: ViewModelBase
	{
		ICommon _common;
		private string _QuaTrinhID;
		private string _noidung;

		public string NoiDung
		{
			get { return _noidung; }
			set
			{
				SetProperty(ref _noidung, value);
			}
		}


		public Xamarin.Forms.Command ClickSave
		{
			get
			{
				return new Xamarin.Forms.Command(async () =>
				{
					if (IsBusy) return;
					IsBusy = true;
					_common.ShowLoading("Đang lưu...");
					var kq = await App._connectAPI.goSaveKetThucVanBan(_QuaTrinhID, NoiDung);
					// Any result of -1 or lower counts as failure; 0 and above count as success.
					if (kq > -1)
					{
						await NavigationService.GoBackAsync();
					}
					else
					{
						_common.Toast("Lưu không thành công vui lòng thử lại....", 3000, 1, "style", "background");
					}
					_common.HideLoading();
					IsBusy = false;
				});
			}
		}
		public XuLyVanBanViewModel(INavigationService navigationService, ICommon common)
		: base(navigationService)
		{
			_common = common;
		}

		/// <summary>
		/// async void; it reloads on every navigation that carries QuaTrinhID, not only new ones,
		/// so returning to the page overwrites unsaved edits.
		/// </summary>
		public override async void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			if (parameters.ContainsKey("QuaTrinhID"))
			{
				// The direct cast requires a string; goXuLyKetThuc converts the ID before sending
				// it.
				_QuaTrinhID = (string)parameters["QuaTrinhID"];
				var it =  await App._connectAPI.loadDoiDung(_QuaTrinhID);
				// A null response clears the field.
				NoiDung = it?.noiDungXuLy;
			}
		}
	}
}
