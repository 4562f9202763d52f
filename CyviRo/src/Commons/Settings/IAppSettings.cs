/*
 * Declares the persisted settings contract that AppSettings implements. It covers user identity,
 * organisation ids, login and remember flags, credentials, avatar, contact details, two token
 * slots, a group of per-module NgayCapNhat_ string stamps, the role name and the access token.
 * Every member is a read-write property, so each implementation chooses its own storage and
 * defaults. PhongBanID is a string, while UserID, DonViID and PortalID are ints.
 */
namespace CyviRo.Commons.Settings
{
	public interface IAppSettings
	{
        int PortalID { get; set; }
        string MXHID { get; set; }
        string PhanQuyen { get; set; }
        string PhongBanID { get; set; }
        bool IsLogin { get; set; }
        bool IsRemember { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        int UserID { get; set; }
        int DonViID { get; set; }
        string TenDonVi { get; set; }
        string FullName { get; set; }
        string URLAvatar { get; set; }
        string Base64Avatar { get; set; }
        string SoDienThoai { get; set; }
        string Email { get; set; }

        string Token_New { get; set; }
        string Token_Old { get; set; }

        string NgayCapNhat_TinNong { get; set; }
        string NgayCapNhat_ChiDao { get; set; }
        string NgayCapNhat_Iso { get; set; }
        string NgayCapNhat_Iso_ThuTuc { get; set; }
        string NgayCapNhat_Iso_NguoiXL { get; set; }
        string NgayCapNhat_VPTT { get; set; }
        string NgayCapNhat_PhanAnhHS { get; set; }
        string NgayCapNhat_LinhVucDoThi { get; set; }
        string NgayCapNhat_KNTC { get; set; }
        string NgayCapNhat_DatDai { get; set; }
        string RoleName { get; set; }
        string AccessToken { get; set; }
    }
}
