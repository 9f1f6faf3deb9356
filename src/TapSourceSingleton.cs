/*
 * Keeps the first instance's AudioSource across scenes as the shared tap player; duplicates
 * destroy themselves, and each tap reapplies the saved sound volume.
 */
using UnityEngine;

public class TapSourceSingleton : MonoBehaviour {
    private static TapSourceSingleton current;
    private AudioSource source;

    private void Start() {
        if(current != null) {
            Destroy(gameObject);
            return;
        }
        current = this;
        source = GetComponent<AudioSource>();
        DontDestroyOnLoad(gameObject);
    }

    public static void PlayTap() {
        current.source.volume = PlayerData.SoundVolume;
        current.source.Play();
    }
}
