/*
 * Ids of the devices that AdMob requests mark as test devices, beside "SIMULATOR". None is listed.
 */
namespace Dordevel
{
    public static class DordevelTestDevices
    {
        public static string[] AdmobTestDevices = new string[0];
    }
}
