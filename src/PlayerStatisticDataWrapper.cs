/// <summary>
/// Exposes the saved statistics record through pass-through properties and starts sessions.
/// NewSession reports the start to Analitics, increments the stored session count, and zeroes both
/// per-session spend counters.
/// </summary>
public class PlayerStatisticDataWrapper
{
    private readonly PlayerStatisticData playerStatisticData;

    public PlayerStatisticDataWrapper(PlayerStatisticData playerStatisticData) => this.playerStatisticData = playerStatisticData;

    public void NewSession()
    {
        Analitics.SessionStart();
        playerStatisticData.Session++;
        // The reset goes through PlayerData.PlayerStatisticData rather than this instance's field.
        PlayerData.PlayerStatisticData.SpendedCoins = PlayerData.PlayerStatisticData.SpendedDiamond = 0;
    }

    public int GetNowSession() => playerStatisticData.Session;

    public bool IsComicsShown
    {
        get => playerStatisticData.IsIntoComicsShown;
        set => playerStatisticData.IsIntoComicsShown = value;
    }

    public bool IsFirstPlay
    {
        get => playerStatisticData.IsFirstPlay;
        set => playerStatisticData.IsFirstPlay = value;
    }

    public ulong SpendedDiamond
    {
        get => playerStatisticData.spendCrystalsAtLastSession;
        set => playerStatisticData.spendCrystalsAtLastSession = value;
    }

    public ulong SpentDiamondForAllGame
    {
        get => playerStatisticData.SpentDiamondForAllGame;
        set => playerStatisticData.SpentDiamondForAllGame = value;
    }

    public ulong SpendedCoins
    {
        get => playerStatisticData.spendCoinsAtLastSession;
        set => playerStatisticData.spendCoinsAtLastSession = value;
    }
}
