/// <summary>
/// The four sides of a room, for its doors and for the neighbour each door leads to.
/// </summary>
public enum Direction
{
    Up,
    Down,
    Left,
    Right
}
