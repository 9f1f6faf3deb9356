/*
 * Loads the Comics scene as soon as this object awakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ICloudLoader : MonoBehaviour
{
    private void Awake()
    {
        LoadNextScene();
    }

    void LoadNextScene()
    {
        SceneManager.LoadScene("Comics");
    }
}
