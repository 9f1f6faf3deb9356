/*
 * Serializable resources section: currencies, owned capsules and cats, and bought hats per cat;
 * the hat list stays null until it is assigned.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerResourcesData
{
    public ulong                  Diamonds;
    public double                 Money;
    public List<CapsuleItem>      Capsules = new List<CapsuleItem>();
    public List<CatItem>          Cats = new List<CatItem>();
    public List<HatsOfCatItem>    BoughtHatsForEachCatInUniverse;

    [Obsolete("Use TimeController")]
    public TimeSpan DoubleCoinsTimeLeft = new TimeSpan();
}
