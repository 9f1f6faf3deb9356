// Stand-in for namespaces the game imports and takes nothing from (GameData, Game.Utils,
// EventFunctions, UI.RainbowEffect, DarkTonic.MasterAudio, UnityEngine.Analytics,
// UnityEngine.SocialPlatforms.GameCenter). A namespace exists in C# only when it declares a type,
// so each holds one empty internal marker class that nothing uses.

namespace GameData
{
    internal class GameDataNamespaceMarker { }
}

namespace Game.Utils
{
    internal class GameUtilsNamespaceMarker { }
}

namespace EventFunctions
{
    internal class EventFunctionsNamespaceMarker { }
}

namespace UI.RainbowEffect
{
    internal class RainbowEffectNamespaceMarker { }
}

namespace DarkTonic.MasterAudio
{
    internal class MasterAudioNamespaceMarker { }
}

namespace UnityEngine.Analytics
{
    internal class AnalyticsNamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal class GameCenterNamespaceMarker { }
}
