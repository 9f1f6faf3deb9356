/*
 * Holds the store catalog as a ScriptableObject loaded lazily from Resources, with static lookups
 * by index, key and goods amount. On first load, and when CallUpdateValues runs, goods counts can
 * be overwritten from a comma-separated table stored in PlayerPrefs. Most static accessors go
 * through Current, so the first call loads the asset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[CreateAssetMenu(menuName = "GameConfigs/Base/StoreItemsAsset")]
public class StoreItems : ScriptableObject
{
    [Serializable]
    public class StoreItem
    {
        public string Key;
        public Sprite Ico;

        public TypeProduct Product;
        public int CountGoods;
        public TypeMoney TypeMoney;
    }

    private static StoreItems current;

    private static StoreItems Current
    {
        get
        {
            return current ?? Init();
        }
    }

    public List<StoreItem> All;

    private static StoreItems Init()
    {
        // Takes the first StoreItems asset found anywhere under Resources; with none present, the
        // indexing throws.
        current = Resources.LoadAll<StoreItems>(string.Empty)[0];

        if (PlayerPrefs.HasKey("managedStoreItemsDBValues"))
            UpdateWithSideData();

        return current;
    }

    public static void CallUpdateValues()
    {
        // When the PlayerPrefs key is absent, GetString gives an empty string whose single line
        // falls in the skipped lines, so nothing changes.
        if (current != null)
            UpdateWithSideData();
        else
            Init();
    }

    private static void UpdateWithSideData()
    {
        var items = Current.All;

        string allItemsValues = PlayerPrefs.GetString("managedStoreItemsDBValues");
        // Each line after the first two reads "key,value,..."; only the first non-empty value
        // after the key is used, e.g. "pack_a,,250," becomes ["","250",""], filters to ["250"] and
        // sets CountGoods to 250.
        string[] itemsSplited = allItemsValues.Split(new[] {'\n'});

        //skiping 2 lines of description
        for (int i = 2; i < itemsSplited.Length; i++)
        {
            string notes = itemsSplited[i];
            string[] noteSplitted = notes.Split(new[] {','});
            string dictKey = noteSplitted[0];

            string[] noteValues = noteSplitted.Skip(1).ToArray();
            noteValues = noteValues.Where(x => !string.IsNullOrEmpty(x)).ToArray();

            // First throws when a line's key is not in the catalog, and Convert.ToInt32 throws on
            // a non-numeric value.
            var currentItem = items.Where(x => x.Key == dictKey).First();
            currentItem.CountGoods = Convert.ToInt32(noteValues.First().ToString());
        }
    }

    public static int GetCountItems => Current.All.Count;

    public static StoreItem Get(int id)
    {
        return Current.All[id];
    }

    public static StoreItem Get(string key)
    {
        // Returns null when no item has the key; GetId returns -1 in that case.
        return Current.All.Find(x => x.Key == key);
    }

    public static int GetId(string key)
    {
        return Current.All.FindIndex(x => x.Key == key);
    }

    public static List<string> AllKeys => Current.All.Select(x => x.Key).ToList();

    public static string GetNamesIds()
    {
        string str = string.Empty;

        for (int i = 0; i < Current.All.Count; ++i)
        {
            str = str + current.All[i].Key + "\n";
        }

        return str;
    }

    public static Sprite FindGoodsSprite(int countGoods, TypeMoney typeMoneyGoods)
    {
        // Matches on both amount and currency and takes the icon of the first such item.
        Sprite tmp = current.All.FirstOrDefault(x => x.CountGoods == countGoods && x.TypeMoney == typeMoneyGoods).Ico;
        return tmp;
    }
}
