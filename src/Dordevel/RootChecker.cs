/*
 * Tells whether the device is rooted: a su binary or the Superuser app lies on one of the usual
 * Android paths.
 */
using System.IO;

namespace Dordevel
{
    public static class RootChecker
    {
        private static readonly string[] RootPaths =
        {
            "/system/app/Superuser.apk",
            "/sbin/su",
            "/system/bin/su",
            "/system/xbin/su",
            "/data/local/xbin/su",
            "/data/local/bin/su",
            "/system/sd/xbin/su",
            "/system/bin/failsafe/su",
            "/data/local/su",
            "/su/bin/su"
        };

        public static bool IsRootedDevice()
        {
            foreach (string path in RootPaths)
            {
                if (File.Exists(path))
                    return true;
            }
            return false;
        }
    }
}
