/*
 * Read-only lookup of cats and region backgrounds per universe. It loads from a ScriptableObject
 * asset on first use and then caches it in a static field. Every static accessor goes through
 * Current, so no call needs to prepare it. Universe, cat and region ids are plain list indices,
 * and an out-of-range id throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "GameConfigs/Base/CatsAndUniversesDB")]
public class CatsAndUniversesDB : ScriptableObject
{
    [Serializable]
    public class UniverseDBItem
    {
        public List<Sprite> RegionSprites;      // Background of each region, by region ID
        public List<CatDBItem> Cats;            // Cats of the universe, by cat ID; the last one is the final cat
    }

    private static CatsAndUniversesDB current;

    private static CatsAndUniversesDB Current
    {
        get
        {
            return current ?? Init();
        }
    }

    public List<UniverseDBItem> Universes;

    private static CatsAndUniversesDB Init()
    {
        // An empty path searches all of Resources, and the first asset of this type found is used,
        // so at least one must exist.
        current = Resources.LoadAll<CatsAndUniversesDB>(string.Empty)[0];
        return current;
    }

    public static CatDBItem[] GetAllCatInfos(int idUniverse)
    {
        return Current.Universes[idUniverse].Cats.ToArray();
    }

    public static CatDBItem GetCatInfo(int idUniverse, int idCat)
    {
        return Current.Universes[idUniverse].Cats[idCat];
    }

    public static int GetCountCatsInUniverse(int idUniverse)
    {
        return Current.Universes[idUniverse].Cats.Count;
    }

    public static Sprite GetSpriteOfRegionInUniverse(int idUniverse, int idRegion)
    {
        return Current.Universes[idUniverse].RegionSprites[idRegion];
    }

    public static bool IsLastCatInUniverse(int idUniverse, CatDBItem catInfo)
    {
        List<CatDBItem> cats = Current.Universes[idUniverse].Cats;
        // This is true only for the entry at the last index: with 12 cats, only Cats[11]. The list
        // must not be empty.
        return cats[cats.Count - 1] == catInfo;
    }
}
