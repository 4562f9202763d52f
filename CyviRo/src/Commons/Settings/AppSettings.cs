/*
 * Persists the signed-in user's profile, session tokens, organisation identifiers and per-module
 * update stamps across app restarts. Every property except Password reads and writes the
 * cross-platform settings store through _appSettings. Each one uses its own property name as the
 * key, via nameof, so renaming a property changes its storage key and leaves the value saved under
 * the old name unreachable. Password goes to the platform secure store instead, and both of its
 * accessors block the caller until that store answers. For a key that has never been written, each
 * getter returns a fixed default, usually an empty string, zero or false.
 */
using System.Collections.Generic;

namespace CyviRo.Commons.Settings
{
    /// <summary>
    /// Holds no fields of its own. All state lives in the shared stores, so separate instances read
    /// and write the same values.
    /// </summary>
    public class AppSettings : IAppSettings
    {
        /// <summary>
        /// Expression-bodied, so CrossSettings.Current is looked up on every access instead of
        /// being cached in this class.
        /// </summary>
        Plugin.Settings.Abstractions.ISettings _appSettings => Plugin.Settings.CrossSettings.Current;

        public string MXHID
        {
            get => _appSettings.GetValueOrDefault(nameof(MXHID), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(MXHID), value);
        }
        public string PhanQuyen
        {
            get => _appSettings.GetValueOrDefault(nameof(PhanQuyen), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(PhanQuyen), value);
        }
        public string PhongBanID
        {
            // Defaults to the string "0" rather than an empty string, so a caller that parses it
            // as a number gets 0 before any value has been stored.
            get => _appSettings.GetValueOrDefault(nameof(PhongBanID), "0");
            set => _appSettings.AddOrUpdateValue(nameof(PhongBanID), value);
        }
        public bool IsLogin
        {
            // Reads false until a value is written, so a fresh install starts logged out.
            get => _appSettings.GetValueOrDefault(nameof(IsLogin), false);
            set => _appSettings.AddOrUpdateValue(nameof(IsLogin), value);
        }
        public string UserName
        {
            get => _appSettings.GetValueOrDefault(nameof(UserName), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(UserName), value);
        }
        /// <summary>
        /// Both accessors run the asynchronous SecureStorage calls synchronously and hold the
        /// calling thread until they complete; a missing entry comes back as an empty string
        /// because of the null-coalescing fallback.
        /// </summary>
        public string Password
        {
            // Kept in the platform's secure store, not in the plain settings store of the other
            // values.
            get => Xamarin.Essentials.SecureStorage.GetAsync(nameof(Password)).Result ?? string.Empty;
            // Wait holds the caller until the secure write finishes, so a later get sees the new
            // value. A failure inside the store surfaces here, wrapped in an AggregateException.
            set => Xamarin.Essentials.SecureStorage.SetAsync(nameof(Password), value).Wait();
        }
        public int UserID
        {
            get => _appSettings.GetValueOrDefault(nameof(UserID), 0);
            set => _appSettings.AddOrUpdateValue(nameof(UserID), value);
        }
        public int DonViID
        {
            get => _appSettings.GetValueOrDefault(nameof(DonViID), 0);
            set => _appSettings.AddOrUpdateValue(nameof(DonViID), value);
        }
        public string TenDonVi
        {
            get => _appSettings.GetValueOrDefault(nameof(TenDonVi), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(TenDonVi), value);
        }
        public string FullName
        {
            get => _appSettings.GetValueOrDefault(nameof(FullName), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(FullName), value);
        }
        public string URLAvatar
        {
            // URLAvatar and Base64Avatar both default to the plain file name "profile.png" rather
            // than a URL or Base64 data, so consumers get that name until a real value is stored.
            get => _appSettings.GetValueOrDefault(nameof(URLAvatar), "profile.png");
            set => _appSettings.AddOrUpdateValue(nameof(URLAvatar), value);
        }
        public string Base64Avatar
        {
            get => _appSettings.GetValueOrDefault(nameof(Base64Avatar), "profile.png");
            set => _appSettings.AddOrUpdateValue(nameof(Base64Avatar), value);
        }
        public string SoDienThoai
        {
            get => _appSettings.GetValueOrDefault(nameof(SoDienThoai), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(SoDienThoai), value);
        }
        public string Email
        {
            get => _appSettings.GetValueOrDefault(nameof(Email), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(Email), value);
        }
        public string Token_Old
        {
            // Token_Old and Token_New are independent keys; writing one leaves the other
            // unchanged.
            get => _appSettings.GetValueOrDefault(nameof(Token_Old), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(Token_Old), value);
        }
        public string Token_New
        {
            get => _appSettings.GetValueOrDefault(nameof(Token_New), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(Token_New), value);
        }
        public bool IsRemember
        {
            get => _appSettings.GetValueOrDefault(nameof(IsRemember), false);
            set => _appSettings.AddOrUpdateValue(nameof(IsRemember), value);
        }
        public int PortalID
        {
            get => _appSettings.GetValueOrDefault(nameof(PortalID), 0);
            set => _appSettings.AddOrUpdateValue(nameof(PortalID), value);
        }
        /// <summary>
        /// Each NgayCapNhat_ value is stored as a raw string and is empty until first set; this
        /// class neither parses nor checks its format.
        /// </summary>
        public string NgayCapNhat_TinNong
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_TinNong), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_TinNong), value);
        }
        public string NgayCapNhat_ChiDao
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_ChiDao), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_ChiDao), value);
        }
        public string NgayCapNhat_Iso
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_Iso), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_Iso), value);
        }
        public string NgayCapNhat_Iso_ThuTuc
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_Iso_ThuTuc), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_Iso_ThuTuc), value);
        }
        public string NgayCapNhat_Iso_NguoiXL
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_Iso_NguoiXL), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_Iso_NguoiXL), value);
        }
        public string NgayCapNhat_VPTT
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_VPTT), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_VPTT), value);
        }
        public string NgayCapNhat_PhanAnhHS
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_PhanAnhHS), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_PhanAnhHS), value);
        }
        public string NgayCapNhat_LinhVucDoThi
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_LinhVucDoThi), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_LinhVucDoThi), value);
        }
        public string NgayCapNhat_KNTC
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_KNTC), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_KNTC), value);
        }
        public string NgayCapNhat_DatDai
        {
            get => _appSettings.GetValueOrDefault(nameof(NgayCapNhat_DatDai), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(NgayCapNhat_DatDai), value);
        }
        public string RoleName
        {
            get => _appSettings.GetValueOrDefault(nameof(RoleName), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(RoleName), value);
        }
        public string AccessToken
        {
            // Unlike Password, AccessToken is kept in the plain settings store.
            get => _appSettings.GetValueOrDefault(nameof(AccessToken), string.Empty);
            set => _appSettings.AddOrUpdateValue(nameof(AccessToken), value);
        }
    }
}
