// Scene "Init", built in code as the Unity scene file would hold it: the start script, the ad
// plugin (started by the start script after the first run), the sound controller with its 3D sound
// prefab, the music player and the tap sound source.
using Dordevel;
using UnityEngine;

namespace Scenes
{
    public static class InitScene
    {
        public static void Build()
        {
            new GameObject("UnityDordevelSDKPlugin", typeof(DordevelPlugin)).GetComponent<DordevelPlugin>().Set("InitAtAwake", false);

            GameObject sound3D = SceneKit.Prefab("Sound3D", go => go.AddComponent<AudioSource>());
            new GameObject("SoundController", typeof(SoundController)).GetComponent<SoundController>()
                .Set("prefab3DSound", sound3D);

            new GameObject("MainMusicController", typeof(MainMusicController)).GetComponent<MainMusicController>()
                .Set("musics", new AudioClip[2]);

            new GameObject("TapSource", typeof(AudioSource), typeof(TapSourceSingleton));
            // Last, so its Start sets the volumes after SoundController's Start has made its sources.
            new GameObject("InitSceneScript", typeof(InitSceneScript));
        }
    }
}
