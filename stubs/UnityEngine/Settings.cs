// Stand-in for Unity's UnityEngine settings, device facts and enums (QualitySettings, Graphics.activeTier, SystemInfo, Input, SystemLanguage, RuntimePlatform, ...): plain, only the members the game uses; the device is a mid Android phone without an input device.
namespace UnityEngine
{
    public enum AnisotropicFiltering
    {
        Disable = 0,
        Enable = 1
    }

    public enum ShadowQuality
    {
        Disable = 0,
        HardOnly = 1
    }

    public enum ShadowResolution
    {
        Medium = 1
    }

    public static class QualitySettings
    {
        public static bool softVegetation { get; set; } = true;
        public static int pixelLightCount { get; set; } = 1;
        public static bool realtimeReflectionProbes { get; set; } = true;
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static float lodBias { get; set; } = 1f;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.HardOnly;
        public static float shadowDistance { get; set; } = 40f;
        public static int masterTextureLimit { get; set; } = 0;
    }

    public static class Graphics
    {
        public static Rendering.GraphicsTier activeTier { get; set; } = Rendering.GraphicsTier.Tier2;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => 3072;
        public static int graphicsMemorySize => 1024;
        public static int maxTextureSize => 8192;
    }

    // No input device: the game's input arrives through its own handlers.
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => Vector3.zero;

        public static bool GetMouseButtonDown(int button) => false;
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public enum SystemLanguage
    {
        Unknown = 42
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsTier
    {
        Tier1 = 0,
        Tier2 = 1
    }
}
