// Stand-in for the iCloud key-value sync of PlayerPrefs (PlayerPrefsICloud): plain. The cloud is
// off on this Android build, so reading from it and saving to it do nothing.
public static class PlayerPrefsICloud
{
    public static bool IsCloudEnabled()
    {
        return false;
    }

    public static void ReadFromCloud()
    {
    }

    public static void SaveToCloud()
    {
    }
}
