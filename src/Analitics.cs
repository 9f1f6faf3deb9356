/*
 * Game analytics: each call is sent as one event through the ad plugin's SendEvent, the event
 * name first, then its values as text.
 */
using System.Globalization;
using Dordevel;

public static class Analitics
{
    private static void Send(string name)
    {
        DordevelLocator.getPlugin().SendEvent(name);
    }

    private static void Send(string name, string p1)
    {
        DordevelLocator.getPlugin().SendEvent(name, p1);
    }

    private static void Send(string name, string p1, string p2)
    {
        DordevelLocator.getPlugin().SendEvent(name, p1, p2);
    }

    private static void Send(string name, string p1, string p2, string p3)
    {
        DordevelLocator.getPlugin().SendEvent(name, p1, p2, p3);
    }

    private static void Send(string name, string p1, string p2, string p3, string p4)
    {
        DordevelLocator.getPlugin().SendEvent(name, p1, p2, p3, p4);
    }

    private static string Text(double value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    private static string Text(bool value)
    {
        return value ? "success" : "fail";
    }

    public static void SessionStart()
    {
        Send("session_start");
    }

    public static void CapsuleClickReaction()
    {
        Send("capsule_click");
    }

    public static void HatShopPopupOpened()
    {
        Send("hat_shop_opened");
    }

    public static void InnappWindowOpen()
    {
        Send("inapp_window_open");
    }

    public static void MagnetUse(string answer)
    {
        Send("magnet_use", answer);
    }

    public static void RatedUs(bool rated)
    {
        Send("rate_us", rated ? "yes" : "no");
    }

    public static void AdsRequestDoubleCoins()
    {
        Send("ads_request", "double_coins");
    }

    public static void AdsShowDoubleCoins()
    {
        Send("ads_show", "double_coins");
    }

    public static void AdsRequestX2(double coins)
    {
        Send("ads_request", "x2_coins", Text(coins));
    }

    public static void AdsShowX2(double coins)
    {
        Send("ads_show", "x2_coins", Text(coins));
    }

    public static void AdsRequestFreeCat(int idCat)
    {
        Send("ads_request", "free_cat", Text(idCat));
    }

    public static void AdsShowFreeCat(int idCat)
    {
        Send("ads_show", "free_cat", Text(idCat));
    }

    public static void AdsRequestFreeDiamond()
    {
        Send("ads_request", "free_diamond");
    }

    public static void AdsShowFreeDiamond()
    {
        Send("ads_show", "free_diamond");
    }

    public static void TryBuyCat(TypeMoney typeMoney, int idCat, int countBought, bool isSuccess)
    {
        Send("try_buy_cat", typeMoney.ToString(), Text(idCat), Text(countBought), Text(isSuccess));
    }

    public static void TryBuyInappDiamonds(string productId, int countDiamonds, bool isSuccess)
    {
        Send("try_buy_inapp", productId, Text(countDiamonds), Text(isSuccess));
    }

    public static void TruBuyImprovement(string typeImprovement, int level, bool isSuccess)
    {
        Send("try_buy_improvement", typeImprovement, Text(level), Text(isSuccess));
    }
}
