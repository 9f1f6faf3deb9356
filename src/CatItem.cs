/// <summary>
/// Serializable entry for one cat in the player's cat list.
/// </summary>
[System.Serializable]
public class CatItem
{
    public int Id;
    public int IdRegion;
    public MyVector3 Position;
    public bool IsShowedLight = true;
}
