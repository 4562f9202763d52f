using System.Threading.Tasks;

namespace CyviRo.Interfaces
{
    /// <summary>
    /// Request runtime permissions
    /// </summary>
    public interface IPermissions
    {
        /// <summary>
        /// Check if you already have Permission
        /// </summary>
        /// <param name="permission">Permission</param>
        /// <returns>True if you already have permission</returns>
        bool HasPermission(Permission permission);

        /// <summary>
        /// Request Permission
        /// </summary>
        /// <param name="permission">Permission to request</param>
        /// <returns>Status of the requested permission</returns>
        Task<PermissionStatus> RequestPermissionAsync(Permission permission);

        /// <summary>
        /// Opens this app's system settings page; it returns nothing, so callers cannot learn
        /// whether any permission changed there.
        /// </summary>
        void OpenAppSettings();
    }
}
