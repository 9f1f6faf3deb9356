/*
 * Serializable list of hat ids bought for one cat, starting with hat 0.
 */
using System.Collections.Generic;

[System.Serializable]
public class HatsOfCatItem
{
    public int IdUniverse;
    public int IdCat;
    public List<int> BoughtHats = new List<int>() { 0 };
}
