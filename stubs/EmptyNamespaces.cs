// Stand-in for namespaces the game imports and takes nothing from (GameData, Game.Utils,
// EventFunctions, UI.RainbowEffect, DarkTonic.MasterAudio, UnityEngine.Analytics,
// UnityEngine.SocialPlatforms.GameCenter). Declared empty: within the one assembly that the game and
// the stand-ins make, an empty namespace declaration is enough for the game's using directives.

namespace GameData
{
}

namespace Game.Utils
{
}

namespace EventFunctions
{
}

namespace UI.RainbowEffect
{
}

namespace DarkTonic.MasterAudio
{
}

namespace UnityEngine.Analytics
{
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
}
