/// <summary>
/// Serializable record pairing an integer Index with a MyVector3 Position.
/// </summary>
[System.Serializable]
public struct CapsuleItem {
    public int Index;
    public MyVector3 Position;
}
