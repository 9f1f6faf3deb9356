/*
 * Game analytics: each call is sent as one event through the ad plugin's SendEvent, the event
 * name first, then its values as text.
 */
using System.Globalization;
using Dordevel;

/// <summary>
/// Each method fetches the plugin from DordevelLocator at call time. The values of an event are
/// positional strings, so the argument order here is the order the receiving side sees.
/// </summary>
public static class Analitics
{
    /// <summary>
    /// The invariant culture keeps the decimal point a dot on any device locale: 1234.5 gives
    /// "1234.5", not "1234,5". Int arguments such as idCat also come through this overload, so 7
    /// gives "7".
    /// </summary>
    private static string Text(double value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Purchase outcomes go out as "success" or "fail". RatedUs does not use this overload and
    /// sends "yes" or "no".
    /// </summary>
    private static string Text(bool value)
    {
        return value ? "success" : "fail";
    }

    public static void SessionStart()
    {
        DordevelLocator.getPlugin().SendEvent("session_start");
    }

    public static void CapsuleClickReaction()
    {
        DordevelLocator.getPlugin().SendEvent("capsule_click");
    }

    public static void HatShopPopupOpened()
    {
        DordevelLocator.getPlugin().SendEvent("hat_shop_opened");
    }

    public static void InnappWindowOpen()
    {
        DordevelLocator.getPlugin().SendEvent("inapp_window_open");
    }

    /// <summary>
    /// The answer is sent as given, with no conversion.
    /// </summary>
    public static void MagnetUse(string answer)
    {
        DordevelLocator.getPlugin().SendEvent("magnet_use", answer);
    }

    public static void RatedUs(bool rated)
    {
        DordevelLocator.getPlugin().SendEvent("rate_us", rated ? "yes" : "no");
    }

    /// <summary>
    /// All ad events share two names, ads_request and ads_show. The second value names the reward,
    /// and the x2 and free cat events add a third value holding the coins or the cat id.
    /// </summary>
    public static void AdsRequestDoubleCoins()
    {
        DordevelLocator.getPlugin().SendEvent("ads_request", "double_coins");
    }

    public static void AdsShowDoubleCoins()
    {
        DordevelLocator.getPlugin().SendEvent("ads_show", "double_coins");
    }

    public static void AdsRequestX2(double coins)
    {
        DordevelLocator.getPlugin().SendEvent("ads_request", "x2_coins", Text(coins));
    }

    public static void AdsShowX2(double coins)
    {
        DordevelLocator.getPlugin().SendEvent("ads_show", "x2_coins", Text(coins));
    }

    public static void AdsRequestFreeCat(int idCat)
    {
        DordevelLocator.getPlugin().SendEvent("ads_request", "free_cat", Text(idCat));
    }

    public static void AdsShowFreeCat(int idCat)
    {
        DordevelLocator.getPlugin().SendEvent("ads_show", "free_cat", Text(idCat));
    }

    public static void AdsRequestFreeDiamond()
    {
        DordevelLocator.getPlugin().SendEvent("ads_request", "free_diamond");
    }

    public static void AdsShowFreeDiamond()
    {
        DordevelLocator.getPlugin().SendEvent("ads_show", "free_diamond");
    }

    /// <summary>
    /// The money type goes out by its enum name, then the id, count and outcome. For example, idCat
    /// 3, countBought 2 and success give "3", "2", "success" after that name.
    /// </summary>
    public static void TryBuyCat(TypeMoney typeMoney, int idCat, int countBought, bool isSuccess)
    {
        DordevelLocator.getPlugin().SendEvent("try_buy_cat", typeMoney.ToString(), Text(idCat), Text(countBought), Text(isSuccess));
    }

    /// <summary>
    /// The productId is sent unchanged, while countDiamonds and the outcome are converted by the
    /// Text overloads.
    /// </summary>
    public static void TryBuyInappDiamonds(string productId, int countDiamonds, bool isSuccess)
    {
        DordevelLocator.getPlugin().SendEvent("try_buy_inapp", productId, Text(countDiamonds), Text(isSuccess));
    }

    public static void TruBuyImprovement(string typeImprovement, int level, bool isSuccess)
    {
        DordevelLocator.getPlugin().SendEvent("try_buy_improvement", typeImprovement, Text(level), Text(isSuccess));
    }
}
