/// <summary>
/// The side of the screen a platform stands on; the value is the sign of its x.
/// </summary>
public enum Direction
{
    Left = -1,
    Right = 1
}
