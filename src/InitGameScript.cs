/*
 * Runs startup setup for InitSceneScript.Awake. When PlayerData.Init returns true, it lowers
 * several quality settings, turns off screen sleep, stores the root check result and initializes
 * TimeController; when it returns false, it only forces a refresh of the graphics settings.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Dordevel;

public static class InitGameScript
{
    public static void Init()
    {
        if (PlayerData.Init())
        {
            QualitySettings.softVegetation = false;
            QualitySettings.pixelLightCount = 0;
            QualitySettings.realtimeReflectionProbes = false;
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
            Graphics.activeTier = UnityEngine.Rendering.GraphicsTier.Tier1;
            // -1 is SleepTimeout.NeverSleep, which keeps the screen on.
            Screen.sleepTimeout = -1;
            PlayerData.Root = RootChecker.IsRootedDevice();
            TimeController.Init();
        }
        else
        {
             GraphicSettings.HardCallRefreshGraphicSettingsEvent();
        }
    }
}
