/*
 * Holds the sound catalog as a ScriptableObject loaded from Resources, with a static dictionary
 * for lookups by name. SoundName is a serializable wrapper that converts implicitly to and from
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SoundName {
    public string Name;

    public static implicit operator SoundName(string value) {
        var n = new SoundName();
        n.Name = value;
        return n;
    }

    public static implicit operator string(SoundName value) {
        return value.Name;
    }
}

[CreateAssetMenu(fileName = "Assets/Resources/SoundsListAsset", menuName = "GameConfigs/Base/SoundsListAsset", order = 1)]
public class SoundsList : ScriptableObject {
    public List<SoundItem> All;
    private static Dictionary<string, SoundItem> dictionaryAll;
    private static SoundsList current;
    private static SoundsList Current {
        get {
            return (current) ?? Init();
        }
    }

    public static SoundsList Init() {
        // Takes the first SoundsList that LoadAll returns; if none is found, indexing [0] throws.
        current = Resources.LoadAll<SoundsList>(string.Empty)[0];
        dictionaryAll = new Dictionary<string, SoundItem>();
        for(var i = 0; i < current.All.Count; i++) {
            var item = current.All[i];
            // On duplicate names the first entry wins; later ones are neither loaded nor indexed.
            if(dictionaryAll.ContainsKey(item.Name)) {
                continue;
            }
            item.Audio.LoadAudioData();
            dictionaryAll.Add(item.Name, item);
        }
        return current;
    }

    public static SoundItem Get(int id) {
        return Current.All[id];
    }

    public static SoundItem Get(string name) {
        // Reads the dictionary directly, so an unknown name throws KeyNotFoundException.
        return dictionaryAll[name];
    }

    public static int GetId(string name) {
        // Returns -1 when no item has that name.
        return Current.All.FindIndex(x => x.Name == name);
    }

    public static List<string> AllNames {
        get {
            return Current.All.Select(x => x.Name).ToList();
        }
    }
}

[Serializable]
public class SoundItem {
    public string Name;
    public AudioClip Audio;
    public bool IsLoop;
}
