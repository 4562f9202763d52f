/*
 * Enters and saves processing content for a document. Navigation stores the two IDs. ClickSave
 * posts NoiDung with the document ID, goes back on success, and shows a toast when the result is
 * below zero.
 */
using Prism.Commands;
using Prism.Navigation;
using CyviRo.Commons;
using CyviRo.Models.DashBoard.VanBan;
using System;

namespace CyviRo.ViewModels.Dashboard.DanhSachVanBan
{
	public class nhapNoiDungXuLyViewModel: ViewModelBase
	{
		ICommon _common;
		private string _vanbanid;
		private string _vanbandenid;
		private string _noidung;

		public string NoiDung
		{
			get { return _noidung; }
			set
			{
				SetProperty(ref _noidung, value);
			}
		}

		private string _NoiDungXL_Old;
		public string NoiDungXL_Old
		{
			get { return _NoiDungXL_Old; }
			set
			{
				SetProperty(ref _NoiDungXL_Old, value);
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
					// Only _vanbanid is sent; the stored incoming ID is not part of the save.
					var kq = await App._connectAPI.goSaveXuLyVanBan(_vanbanid, NoiDung);
					if(kq > -1)
					{
						await NavigationService.GoBackAsync();
					}
					else
					{
						_common.Toast("Lưu không thành công vui lòng thử lại....", 3000, 1, "style", "background");
					}
					// The overlay is hidden after either going back or showing the toast.
					_common.HideLoading();
					IsBusy = false;
				});
			}
		}
		public nhapNoiDungXuLyViewModel(INavigationService navigationService)
		: base(navigationService)
		{
			// Unlike the other pages, this one builds its own Common instead of receiving ICommon
			// through the constructor.
			_common = new Common();
		}

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			// Both keys must be present; if either is missing, neither ID is stored and a save
			// sends a null document ID.
			if(parameters.ContainsKey("VanBanID") && parameters.ContainsKey("VanBanDenID"))
			{
				_vanbandenid = parameters["VanBanDenID"].ToString();
				_vanbanid = parameters["VanBanID"].ToString();
			}
		}
	}
}
