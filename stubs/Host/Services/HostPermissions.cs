// Stand-in for the Android runtime permissions (IPermissions): the person at the console grants
// or denies each permission the first time the app asks; the answer is kept for the run.
using System.Collections.Generic;
using System.Threading.Tasks;
using CyviRo.Interfaces;

namespace CyviRo.Host.Services
{
    public class HostPermissions : IPermissions
    {
        static readonly Dictionary<Permission, PermissionStatus> granted = new Dictionary<Permission, PermissionStatus>();

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(false);
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            return Task.FromResult(granted.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);
        }

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                string answer = await ConsoleUi.Ask("Cho phép ứng dụng dùng " + permission + "?", new[] { "Cho phép", "Từ chối" });
                granted[permission] = answer == "Cho phép" ? PermissionStatus.Granted : PermissionStatus.Denied;
                result[permission] = granted[permission];
            }
            return result;
        }

        public bool OpenAppSettings()
        {
            ConsoleUi.Note("opens", "app settings");
            return true;
        }
    }
}
