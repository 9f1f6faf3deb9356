/*
 * Pools fixed numbers of 2D AudioSources and 3D Sound3DItem objects under one persistent object,
 * and plays named SoundsList entries through them via static methods. The static Current property
 * finds and initializes the scene instance on demand. Its Awake initializes SoundsList and builds
 * both pools through Refresh. 2D playback takes the first idle source, or a random busy one when
 * all are busy. 3D playback takes the first idle item and drops the sound when none is free.
 */
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class SoundController : MonoBehaviour {
    [SerializeField]
    private int sources2DCount = 5;
    [SerializeField]
    private int sources3DCount = 5;
    [SerializeField]
    private GameObject prefab3DSound;
    private AudioSource[] sources2D;
    private Sound3DItem[] sources3D;
    private Transform parent2D;
    private Transform parent3D;
    private static SoundController current;
    private static SoundController Current {
        get {
            return (current) ?? Init();
        }
    }

    /// <summary>
    /// Runs Awake directly so current and the pools exist at once; a later Awake on the same object
    /// changes nothing because current is already set.
    /// </summary>
    public static SoundController Init() {
        var sc = FindObjectOfType<SoundController>();
        sc.Awake();
        return current = sc;
    }

    private void Awake() {
        var me = GetComponent<SoundController>();
        if(current != null) {
            if(me != current)
                Destroy(gameObject);
        } else {
            current = me;
            SoundsList.Init();
            Refresh();
            // Passing the component keeps its whole GameObject across scene loads.
            DontDestroyOnLoad(current);
        }
    }

    /// <summary>
    /// Start rebuilds the pools again, replacing the sources created in Awake.
    /// </summary>
    private void Start() {
        Refresh();
    }

    [ContextMenu("Refresh")]
    public void Refresh() {
        // Children are destroyed immediately and from the end, so each index stays valid while the
        // child list shrinks.
        for(var i = transform.childCount - 1; i >= 0; i--) {
            DestroyImmediate(transform.GetChild(i).gameObject);
        }
        parent2D = new GameObject("Parent 2D").transform;
        parent2D.SetParent(transform);
        parent3D = new GameObject("Parent 3D").transform;
        parent3D.SetParent(transform);
        sources2D = new AudioSource[sources2DCount];
        sources3D = new Sound3DItem[sources3DCount];
        for(var i = 0; i < sources2DCount; i++) {
            var source = new GameObject("Source2D-" + (i + 1));
            source.transform.SetParent(parent2D);
            sources2D[i] = source.AddComponent<AudioSource>();
            sources2D[i].playOnAwake = false;
            sources2D[i].loop = false;
        }
        for(var i = 0; i < sources3DCount; i++) {
            var source = (GameObject)Instantiate(prefab3DSound);
            source.name = "Source3D-" + (i + 1);
            source.transform.SetParent(parent3D);
            // Init then reads the AudioSource from this same object.
            sources3D[i] = source.AddComponent<Sound3DItem>();
            sources3D[i].Init();
        }
    }

    public static void Play2D(string name) {
        Current._Play2D(name);
    }

    public static void Play3D(string name, float time, Transform newParent, Vector3 localPoint) {
        Current._Play3D(name, time, newParent, localPoint);
    }

    public static float Volume {
        set {
            for(var i = 0; i < current.sources2D.Length; i++) {
                Current.sources2D[i].volume = value;
            }
            for(var i = 0; i < current.sources3D.Length; i++) {
                Current.sources3D[i].Volume = value;
            }
        }
    }

    public static void Stop() {
        Current.StopAll();
    }

    private void _Play2D(string name) {
        var soundItem = SoundsList.Get(name);
        int i;
        for(i = 0; i < sources2D.Length; i++) {
            var source = sources2D[i];
            if(source.isPlaying)
                continue;
            source.clip = soundItem.Audio;
            source.loop = soundItem.IsLoop;
            source.Play();
            return;
        }
        // Every source is busy, so a random one is interrupted; with 5 sources, Range(0, 5) picks
        // index 0 to 4.
        var randomSource = sources2D[Random.Range(0, sources2DCount)];
        randomSource.clip = soundItem.Audio;
        randomSource.loop = soundItem.IsLoop;
        randomSource.Play();
    }

    private void _Play3D(string name, float time, Transform newParent, Vector3 localPoint) {
        var soundItem = SoundsList.Get(name);
        for(var i = 0; i < sources3D.Length; i++) {
            if(sources3D[i].IsPlaying)
                continue;
            // Only the world position is set from newParent and localPoint; the item itself is not
            // attached to newParent here, and the stop handler resets its parent to parent3D.
            sources3D[i].transform.position = newParent.TransformPoint(localPoint);
            sources3D[i].PlaySoundIsStoppedEvent += trans => {
                trans.SetParent(parent3D);
            };
            sources3D[i].Play(soundItem.Audio, time);
            return;
        }
    }

    public bool IsPlaying(string name) {
        var audioData = SoundsList.Get(name);
        // Checks only the 2D sources, matching by clip rather than by name.
        return sources2D.Any(t => t.isPlaying && t.clip == audioData.Audio);
    }

    public void StopAll() {
        for(var i = 0; i < current.sources2D.Length; i++) {
            Current.sources2D[i].Stop();
        }
        for(var i = 0; i < current.sources3D.Length; i++) {
            Current.sources3D[i].HardStop();
        }
    }
}
