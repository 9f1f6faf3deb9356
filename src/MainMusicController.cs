/*
 * Keeps one background-music player alive across scene loads. The first instance becomes the
 * static current player. Later instances pass their clip list to it if the list differs, then
 * destroy themselves. Playback starts on a random clip, and FixedUpdate moves through the list in
 * order whenever the source stops.
 */
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(AudioSource))]
public class MainMusicController : MonoBehaviour {
    private static MainMusicController current;
    private AudioSource source;
    private int activeMusicIndex;
    [SerializeField]
    private AudioClip[] musics;
    [SerializeField]
    private bool playOnAwake;

    /// <summary>
    /// Calls Awake directly on the scene's instance when nothing has registered yet.
    /// </summary>
    public static void Init() {
        if(current == null) {
            FindObjectOfType<MainMusicController>().Awake();
        }
    }

    /// <summary>
    /// Awake can run twice on the same object (once through Init), so this early return prevents a
    /// second random track from starting.
    /// </summary>
    private void Awake() {
        if(current == this)
            return;
        if(current != null) {
            if(HasDifferents(current.musics, musics)) {
                current.musics = musics;
                current.Play(GetRandomMusic());
            }
            Destroy(gameObject);
            return;
        }
        current = this;
        source = GetComponent<AudioSource>();
        current.Play(GetRandomMusic());
        DontDestroyOnLoad(gameObject);
    }

    private void Play(AudioClip clip) {
        if(clip == null)
            return;
        source.clip = clip;
        source.Play();
    }

    /// <summary>
    /// Order does not matter: {a,b} against {b,a} counts as the same, while {a,b} against {a,c}
    /// counts as different.
    /// </summary>
    private bool HasDifferents(AudioClip[] first, AudioClip[] second) {
        return first.Length != second.Length || first.Any(t => !second.Contains(t));
    }

    public static float Volume {
        set {
            current.source.volume = value;
        }
    }

    private void FixedUpdate() {
        if(!source.isPlaying) {
            Play(PlayNextMusic());
        }
    }

    private AudioClip GetRandomMusic() {
        if(musics.Length == 0)
            return null;
        activeMusicIndex = Random.Range(0, musics.Length);
        return musics[activeMusicIndex];
    }

    private AudioClip PlayNextMusic() {
        if(musics.Length == 0)
            return null;
        // Wraps around: with 3 clips, index 2 advances to 0.
        activeMusicIndex = (activeMusicIndex + 1) % musics.Length;
        return musics[activeMusicIndex];
    }
}
