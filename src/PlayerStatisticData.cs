/*
 * Serializable session, tutorial, rating and spending counters; the oldest-save importer fills the
 * comics, first-play and session values.
 */
using System;
[Serializable]
public class PlayerStatisticData
{
    public bool         IsIntoComicsShown = false;
    public bool         IsFirstPlay = false;
    public bool         TutorialCame = false;
    public bool         ItRatedUs = false;
    public int          Session = 0;
    public ulong        spendCrystalsAtLastSession = 0;
    public ulong        spendCoinsAtLastSession = 0;
    public ulong        SpentDiamondForAllGame = 0;
}
