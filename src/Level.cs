/// <summary>
/// State of the level being played.
/// </summary>
public static class Level
{
    /// <summary>
    /// Live enemies in the current room. ChangeRooms sets it when the player enters a room, and
    /// each enemy or boss death counts it down.
    /// </summary>
    public static int EnemyCount;
}
