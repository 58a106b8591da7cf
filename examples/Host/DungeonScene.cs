using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// The generated dungeon: a DungeonGenerator with its room prefabs, each with its four door
/// objects shown as its door flags say.
/// </summary>
public static class DungeonScene
{
    public static void Create()
    {
        Add<DungeonGenerator>(Obj("DungeonGenerator"),
            ("initialRoomPrefab", RoomPrefab("StartRoom", true, true, true, true)),
            ("finalRoomUpPrefab", RoomPrefab("FinalRoomUp", true, false, false, false)),
            ("finalRoomDownPrefab", RoomPrefab("FinalRoomDown", false, true, false, false)),
            ("finalRoomLeftPrefab", RoomPrefab("FinalRoomLeft", false, false, true, false)),
            ("finalRoomRightPrefab", RoomPrefab("FinalRoomRight", false, false, false, true)),
            ("roomPrefabs", new List<GameObject>
            {
                RoomPrefab("RoomUpDown", true, true, false, false),
                RoomPrefab("RoomLeftRight", false, false, true, true),
                RoomPrefab("RoomUpRight", true, false, false, true),
                RoomPrefab("RoomDownLeft", false, true, true, false),
                RoomPrefab("RoomCross", true, true, true, true),
            }),
            ("totalRooms", 8));
    }

    private static GameObject RoomPrefab(string name, bool top, bool bottom, bool left, bool right)
    {
        GameObject room = Prefab(name);
        Add<Room>(room, ("hasTopDoor", top), ("hasBottomDoor", bottom), ("hasLeftDoor", left), ("hasRightDoor", right),
            ("doorTopObj", Obj("DoorTop", room.transform, 0f, 5f, top)), ("doorBottomObj", Obj("DoorBottom", room.transform, 0f, -5f, bottom)),
            ("doorLeftObj", Obj("DoorLeft", room.transform, -12f, 0f, left)), ("doorRightObj", Obj("DoorRight", room.transform, 12f, 0f, right)));
        return room;
    }
}
