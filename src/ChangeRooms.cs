using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player component that tracks the room the player is in. Entering a room's trigger area makes
/// it the current room, counts its enemies and closes its doors while any of them live.
/// </summary>
public class ChangeRooms : MonoBehaviour
{
    public Transform Rooms;

    private PlayerController playerController;

    /// <summary>
    /// One LevelRoom per room object, so a cleared room stays cleared when the player comes back.
    /// The rooms of a newly loaded scene are new objects, so they start fresh.
    /// </summary>
    private Dictionary<Transform, LevelRoom> levelRooms = new Dictionary<Transform, LevelRoom>();

    public void SetPlayerController(PlayerController controller)
    {
        playerController = controller;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the direct children of Rooms are rooms; every other trigger is ignored.
        Transform room = collision.transform;
        if (Rooms == null || room.parent != Rooms)
        {
            return;
        }

        if (!levelRooms.TryGetValue(room, out LevelRoom levelRoom))
        {
            levelRoom = new LevelRoom { RoomNumber = int.Parse(room.name) };
            levelRooms.Add(room, levelRoom);
        }
        PlayerController.CurrentRoom = levelRoom;

        // Fallen enemies are destroyed and a cleared room's enemy holder is inactive, so only the
        // live ones are counted.
        Level.EnemyCount = room.GetComponentsInChildren<EnemyHealth>().Length + room.GetComponentsInChildren<BossHealth>().Length;
        if (Level.EnemyCount == 0)
        {
            levelRoom.Cleared = true;
        }
        SetDoorState(levelRoom, room.Find("Doors"), levelRoom.Cleared);
    }

    /// <summary>
    /// A door blocks the way while its object is active, so opening (true) deactivates every door
    /// under doors and closing (false) activates them.
    /// </summary>
    public static void SetDoorState(LevelRoom room, Transform doors, bool state)
    {
        foreach (Transform door in doors)
        {
            door.gameObject.SetActive(!state);
        }
        Debug.Log("Room " + room.RoomNumber + (state ? ": doors open" : ": doors closed"));
    }
}
