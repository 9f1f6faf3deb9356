/*
 * Enumerations shared by the game's systems: AI states and kinds, currencies, popup identifiers,
 * timer kinds, tutorial steps, improvement kinds and store product kinds.
 */
using UnityEngine;

public enum StateAI {
    None,
    Idle,
    Walk,
}

public enum TypeMoney {
    Free,
    Coin,
    Diamond,
}

public enum TypeAI {
    Normal,
    MegaCat,
}

/// <summary>
/// Values are numbered by position from 0, so inserting an entry shifts every later value if these
/// are ever stored as integers.
/// </summary>
public enum TypePopup {
    LockRegion,
    Magnet,
    NoCoins,
    NoDiamonds,
    NewCat,
    FailRestartGame,
    SuccessRestartGame,
    Settings,
    RateUs,
    DoubleCoins,
    Wiki,
    WikiDetail,
    Upgrade,
    CatsShop,
    NoRoom,
    StoreDiamonds,
    TakeDiamondGoods,
    NoGoodsInformation,
    HatShop,
    StartCollect,
    ProgressPlanet,
    OfferPurchase,
    DoubleCoinsForAds,
    NewPlanetPopup,
    TimeUpgradeBoughtPopup,
    KittyBankUpgradeBoughtPopup,
    KittyLevelUpgradeBoughtPopup,
    UseMagnetTimeUpgradeBoughtPopup,
    KittyLaboratoryLevelUpgradeBoughtPopup,
}

/// <summary>
/// None is value 0, so an unset TypeTimer field or default(TypeTimer) reads as None; StateAI and
/// TypeTutorialScenario follow the same pattern.
/// </summary>
public enum TypeTimer {
    None,
    CreateCapsuleTimer,
    DoubleCoinsTimer,
    OfferPurchase1000DiamondTimer,
    UseMagnetTimer,
}

public enum TypeTutorialScenario {
    None,
    RocketTap,
    DragMerge,
    ShowUnlock,
    X2Enable,
    CatShopEnable,
    UpgradeShop,
    EnableMagnet,
    TravelBetweenRegion,
    RateUs
}

public enum TypeImprovement {
    CreatingCapsuleTime,
    AutoCollectCoins,
    StartCatLevel,
    UseMagnetTime,
    ChanceToGetHigherCatLevel
}

public enum TypeProduct {
    Consumable,
    NonConsumable,
    Subscription,
    Free
}
