/// <summary>
/// One room of a level. RoomNumber is also the name of the room's object under Rooms.
/// </summary>
public class LevelRoom
{
    public int RoomNumber;
    public bool Cleared;
}
