/*
 * Contract for checking, requesting and explaining permissions and for opening app settings, with
 * its own Permission and PermissionStatus enums. Both enums assign explicit numbers out of
 * declaration order, so casts to and from int follow those numbers, not member position.
 * default(PermissionStatus) is 0, which is Denied, while default(Permission) is Unknown.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CyviRo.Interfaces
{
    public interface IPermissions
    {
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);

        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);

        /// <summary>
        /// Takes params, so one call can request one or many permissions and gets a status back for
        /// each.
        /// </summary>
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);

        bool OpenAppSettings();
    }

    public enum Permission : int
    {
        Unknown = 0,
        Contacts = 3,
        Speech = 12,
        Microphone = 5,
        Camera = 2,
        Location = 4,
        Storage = 11,
        Calendar = 1,
        Sms = 10,
        Phone = 6,
        Sensors = 9,
        Photos = 7,

        Reminders = 8,
        LocationAlways = 13,
        LocationWhenInUse = 14,
        MediaLibrary = 15,
    }

    public enum PermissionStatus
    {
        Unknown = 4,
        Denied = 0,
        Granted = 2,
        Restricted = 3,
        Disabled = 1,
    }
}
