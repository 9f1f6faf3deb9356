/*
 * Serializable string key that converts implicitly both ways, so a plain string can be passed
 * wherever a StoreGoodsKey is expected.
 */
using System;
using UnityEngine;

[Serializable]
public class StoreGoodsKey
{
    public string Key;

    public static implicit operator StoreGoodsKey(string value)
    {
        StoreGoodsKey storeGoodsKey = new StoreGoodsKey();
        storeGoodsKey.Key = value;
        return storeGoodsKey;
    }

    public static implicit operator string(StoreGoodsKey value)
    {
        return value.Key;
    }
}
