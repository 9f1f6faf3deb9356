using System;

/// <summary>
/// The direction of a swipe. Each direction is its own bit, so a set of directions can be tested
/// in one mask, as TutorialSwipeScript does for the three left directions.
/// </summary>
[Flags]
public enum TypeSwipe
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 4,
    Right = 8,
    UpLeft = 16,
    UpRight = 32,
    DownLeft = 64,
    DownRight = 128
}
