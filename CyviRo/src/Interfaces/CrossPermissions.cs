/*
 * Holds one lazily created IPermissions instance and exposes it through IsSupported and Current.
 * Both members read the same Lazy value, so the factory runs on first access. Here the factory
 * returns null, so IsSupported is false and Current throws.
 */
using System;

namespace CyviRo.Interfaces
{
    public class CrossPermissions
    {
        /// <summary>
        /// PublicationOnly lets several threads run the factory at once, and the first result to
        /// finish is the one kept.
        /// </summary>
        static Lazy<IPermissions> implementation = new Lazy<IPermissions>(() => CreatePermissions(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        public static bool IsSupported => implementation.Value == null ? false : true;

        public static IPermissions Current
        {
            get
            {
                IPermissions ret = implementation.Value;
                if (ret == null)
                {
                    // A null implementation becomes a NotImplementedException, so callers never
                    // receive null from Current.
                    throw NotImplementedInReferenceAssembly();
                }
                return ret;
            }
        }

        static IPermissions CreatePermissions()
        {
#pragma warning disable IDE0022 // Sử dụng thể hiện khối
            return null;
#pragma warning restore IDE0022 // Sử dụng thể hiện khối
        }

        internal static Exception NotImplementedInReferenceAssembly() =>
            new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the NuGet package from your main application project in order to reference the platform-specific implementation.");
    }
}
