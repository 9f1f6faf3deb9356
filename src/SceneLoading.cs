/*
 * Loads the target scene in the background while showing a timed percentage count, and holds
 * activation until the count reaches 100%. It then shows a banner unless ads were disabled, and
 * lets the scene switch in.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Dordevel;

public class SceneLoading : MonoBehaviour
{
    public Text loadingText;
    public Image loadingImage;
    public string scene;
    public float FakeTimeLoad;

    IEnumerator Start()
    {
        yield return LoadLevelWithProgress(scene);
    }

    IEnumerator LoadLevelWithProgress(string level)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(level);
        // Holding activation stops the new scene from replacing this one before the timed count
        // finishes.
        async.allowSceneActivation = false;

        yield return FakeLoad();
        
        if (PlayerPrefs.GetInt("AdsDisabled", 0) == 0)
        {
            DordevelLocator.getPlugin().ShowBanner();
        }
            
        async.allowSceneActivation = true;


        while (!async.isDone)
        {
            yield return null;
        }
    }

    IEnumerator FakeLoad()
    {
        float time = FakeTimeLoad;

        WaitForFixedUpdate fixedTime = new WaitForFixedUpdate();
        while (time > 0)
        {
            time -= Time.fixedDeltaTime;

            if (time <= 0)
            {
                time = 0;
            }
            // With FakeTimeLoad 2 and a fixed step of 0.02, the first step shows 1%. Clamping time
            // to zero makes the last value exactly 100%. A FakeTimeLoad of 0 skips the loop.
            loadingText.text = Localizator.Translate("loading") + Mathf.Round(((FakeTimeLoad - time) / FakeTimeLoad) * 100f) + "%";
            yield return fixedTime;
        }
    }
}
