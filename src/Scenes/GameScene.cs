// Scene "Game", built in code as the Unity scene file would hold it: where the game is played.
using UnityEngine;

namespace Scenes
{
    public static class GameScene
    {
        public static void Build()
        {
        }
    }
}
