/*
 * Starts the game from the first scene. Awake runs game initialization and, only once the comics
 * have been shown, sets up the ad plugin with an AdsBehaviour and hides the banner. Start then
 * sets up sound and music at the saved volumes and loads the Loading scene, or the Comics scene if
 * the comics have not yet been shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Dordevel;

public class InitSceneScript : MonoBehaviour
{
    void Awake()
    {
        InitGameScript.Init();
        if (!PlayerData.PlayerStatisticData.IsComicsShown)
        {
            // Before the comics have been shown, the ad plugin is not initialized at all in this
            // scene.
            return;
        }
        DordevelLocator.getPlugin().Init();
        DordevelLocator.getPlugin().GetGameObject().AddComponent<AdsBehaviour>().Init(120f);
        DordevelLocator.getPlugin().HideBanner();
    }

    void Start()
    {
        SoundController.Init();
        SoundController.Volume = PlayerData.SoundVolume;
        MainMusicController.Init();
        MainMusicController.Volume = PlayerData.MusicVolume;
        // Loaded asynchronously; it checks the same flag as Awake.
        SceneManager.LoadSceneAsync(PlayerData.PlayerStatisticData.IsComicsShown ? "Loading" : "Comics");
    }
}
