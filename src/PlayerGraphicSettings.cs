/*
 * Serializable graphics section of the save. It records the screen size at construction time and
 * holds a map from setting type to chosen id; the map starts null until recommended settings are
 * assigned, as PlayerData does for new and imported saves.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerGraphicSettings
{
    private int originalScreenWidth;
    private int originalScreenHeight;

    private Dictionary<GraphicSettings.GraphicSettingsType, int> graphicQualitySettings;

    public PlayerGraphicSettings()
    {
        originalScreenWidth = UnityEngine.Screen.width;
        originalScreenHeight = UnityEngine.Screen.height;
        graphicQualitySettings = null;
    }

    public int OriginalScreenWidth { get { return originalScreenWidth; } }
    public int OriginalScreenHeight { get { return originalScreenHeight; } }

    public Dictionary<GraphicSettings.GraphicSettingsType, int> GraphicQualitySettings
    {
        get { return graphicQualitySettings; }
        set { graphicQualitySettings = value; }
    }
}
