/*
 * The hats cats can wear. Hat 0 is the one every cat has from the start; every other hat costs its
 * Price in its TypeMoney.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "GameConfigs/Base/HatsDB")]
public class HatsDB : ScriptableObject
{
    [Serializable]
    public class HatInfo
    {
        public Sprite HatSprite;
        public int Price;
        public TypeMoney TypeMoney;
    }

    private static HatsDB current;

    private static HatsDB Current
    {
        get
        {
            return current ?? Init();
        }
    }

    public List<HatInfo> OrganicHats;

    private static HatsDB Init()
    {
        current = Resources.LoadAll<HatsDB>(string.Empty)[0];
        return current;
    }

    public static HatInfo GetOrganicHatInfo(int idHat)
    {
        return Current.OrganicHats[idHat];
    }

    public static int GetCountOrganicHats()
    {
        return Current.OrganicHats.Count;
    }
}
