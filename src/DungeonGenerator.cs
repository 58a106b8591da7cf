using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a grid of rooms breadth-first from an initial room, then attaches one final room to the
/// last room created.
/// </summary>
public class DungeonGenerator : MonoBehaviour
{
    public GameObject initialRoomPrefab; // Prefab de la primera habitación
    public GameObject finalRoomUpPrefab; // Prefab para la habitación final con entrada por arriba
    public GameObject finalRoomDownPrefab; // Prefab para la habitación final con entrada por abajo
    public GameObject finalRoomLeftPrefab; // Prefab para la habitación final con entrada por la izquierda
    public GameObject finalRoomRightPrefab; // Prefab para la habitación final con entrada por la derecha
    public List<GameObject> roomPrefabs; // Lista de prefabs de habitaciones
    public int totalRooms = 8; // Número total de habitaciones a generar

    /// <summary>
    /// Keyed by world position; positions are always sums of the fixed offsets below, so equal grid
    /// cells produce equal keys.
    /// </summary>
    private Dictionary<Vector2, Room> rooms = new Dictionary<Vector2, Room>();
    private Queue<Room> roomsToProcess = new Queue<Room>();
    /// <summary>
    /// One grid step: 26 units sideways, 12 vertically, so room (2, -1) sits at (52, -12).
    /// </summary>
    private float horizontalDistance = 26; // Distancia horizontal entre habitaciones
    private float verticalDistance = 12; // Distancia vertical entre habitaciones

    void Start()
    {
        GenerateDungeon();
    }

    void GenerateDungeon()
    {
        Vector2 startPosition = Vector2.zero;
        GameObject initialRoomObj = Instantiate(initialRoomPrefab, startPosition, Quaternion.identity);
        Room initialRoom = initialRoomObj.GetComponent<Room>();
        initialRoom.position = startPosition;
        rooms.Add(startPosition, initialRoom);
        roomsToProcess.Enqueue(initialRoom);

        // Counts the initial room; generation stops at totalRooms - 1 to leave one slot for the
        // final room, so 8 gives 7 grid rooms plus the final one.
        int currentRoomIndex = 1;
        Room lastProcessedRoom = null; // Guardar la última habitación procesada

        // Stops early if the queue empties, when no processed room has a free door left.
        while (currentRoomIndex < totalRooms - 1 && roomsToProcess.Count > 0)
        {
            Room currentRoom = roomsToProcess.Dequeue();
            // Only doors that lead to empty cells are returned, so the else branch below is
            // reached only when a room created earlier in this loop filled that cell.
            List<Direction> availableDoors = GetAvailableDoors(currentRoom);

            foreach (var direction in availableDoors)
            {
                if (currentRoomIndex >= totalRooms - 1)
                    break;

                Vector2 newRoomPosition = currentRoom.position + GetOffset(direction);
                if (!rooms.ContainsKey(newRoomPosition))
                {
                    // The new room needs a door facing back toward currentRoom.
                    GameObject roomPrefab = GetRandomRoomWithDoor(OppositeDirection(direction));

                    GameObject newRoomObj = Instantiate(roomPrefab, newRoomPosition, Quaternion.identity);
                    Room newRoom = newRoomObj.GetComponent<Room>();
                    newRoom.position = newRoomPosition;
                    rooms.Add(newRoomPosition, newRoom);
                    roomsToProcess.Enqueue(newRoom);
                    currentRoomIndex++;

                    // Abrir puertas correspondientes
                    OpenDoor(currentRoom, direction);
                    // Opening both sides keeps the link symmetric even if the random fallback
                    // prefab lacked the needed door.
                    OpenDoor(newRoom, OppositeDirection(direction));

                    // Actualizar última habitación procesada
                    lastProcessedRoom = newRoom;
                }
                else
                {
                    // Conectar habitaciones existentes
                    Room adjacentRoom = rooms[newRoomPosition];
                    OpenDoor(currentRoom, direction);
                    OpenDoor(adjacentRoom, OppositeDirection(direction));
                }
            }
        }

        // Generar la última habitación
        if (lastProcessedRoom != null)
        {
            // The final room goes through the first free door of the last created room, checked in
            // the order Up, Down, Left, Right; with no free door no final room is placed.
            List<Direction> finalAvailableDoors = GetAvailableDoors(lastProcessedRoom);
            if (finalAvailableDoors.Count > 0)
            {
                Direction connectingDirection = finalAvailableDoors[0]; // Tomar la primera puerta disponible
                Vector2 finalPosition = lastProcessedRoom.position + GetOffset(connectingDirection);
                // The prefab is chosen by the side facing back toward the last room.
                GenerateFinalRoom(finalPosition, OppositeDirection(connectingDirection));
            }
        }

        // Cerrar puertas no conectadas
        CloseUnconnectedDoors();
    }

    /// <summary>
    /// Clears door flags whose neighbouring cell is empty, so every remaining flag points to a
    /// generated room, then shows each room's door objects to match its flags.
    /// </summary>
    void CloseUnconnectedDoors()
    {
        foreach (var pair in rooms)
        {
            Room room = pair.Value;

            if (room.hasTopDoor && !IsRoomAtPosition(room.position + GetOffset(Direction.Up)))
                room.hasTopDoor = false;

            if (room.hasBottomDoor && !IsRoomAtPosition(room.position + GetOffset(Direction.Down)))
                room.hasBottomDoor = false;

            if (room.hasLeftDoor && !IsRoomAtPosition(room.position + GetOffset(Direction.Left)))
                room.hasLeftDoor = false;

            if (room.hasRightDoor && !IsRoomAtPosition(room.position + GetOffset(Direction.Right)))
                room.hasRightDoor = false;

            room.SetupDoors(room.hasTopDoor, room.hasBottomDoor, room.hasLeftDoor, room.hasRightDoor);
        }
    }

    /// <summary>
    /// The final room joins the rooms dictionary, so closing the unconnected doors keeps the door
    /// that leads to it.
    /// </summary>
    void GenerateFinalRoom(Vector2 position, Direction connectingDirection)
    {
        GameObject finalRoomPrefab = null;

        switch (connectingDirection)
        {
            case Direction.Up:
                finalRoomPrefab = finalRoomUpPrefab;
                break;
            case Direction.Down:
                finalRoomPrefab = finalRoomDownPrefab;
                break;
            case Direction.Left:
                finalRoomPrefab = finalRoomLeftPrefab;
                break;
            case Direction.Right:
                finalRoomPrefab = finalRoomRightPrefab;
                break;
        }

        if (finalRoomPrefab != null)
        {
            GameObject finalRoomObj = Instantiate(finalRoomPrefab, position, Quaternion.identity);
            Room finalRoom = finalRoomObj.GetComponent<Room>();
            finalRoom.position = position;
            rooms.Add(position, finalRoom);
        }
    }

    List<Direction> GetAvailableDoors(Room room)
    {
        List<Direction> availableDoors = new List<Direction>();
        if (room.hasTopDoor && !IsRoomAtPosition(room.position + GetOffset(Direction.Up))) availableDoors.Add(Direction.Up);
        if (room.hasBottomDoor && !IsRoomAtPosition(room.position + GetOffset(Direction.Down))) availableDoors.Add(Direction.Down);
        if (room.hasLeftDoor && !IsRoomAtPosition(room.position + GetOffset(Direction.Left))) availableDoors.Add(Direction.Left);
        if (room.hasRightDoor && !IsRoomAtPosition(room.position + GetOffset(Direction.Right))) availableDoors.Add(Direction.Right);
        return availableDoors;
    }

    Vector2 GetOffset(Direction direction)
    {
        switch (direction)
        {
            case Direction.Up: return new Vector2(0, verticalDistance);
            case Direction.Down: return new Vector2(0, -verticalDistance);
            case Direction.Left: return new Vector2(-horizontalDistance, 0);
            case Direction.Right: return new Vector2(horizontalDistance, 0);
            default: return Vector2.zero;
        }
    }

    bool IsRoomAtPosition(Vector2 position)
    {
        return rooms.ContainsKey(position);
    }

    /// <summary>
    /// Falls back to any prefab when none has the required door; an empty roomPrefabs list makes
    /// Random.Range(0, 0) return 0 and the index throws.
    /// </summary>
    GameObject GetRandomRoomWithDoor(Direction requiredDoor)
    {
        List<GameObject> validRooms = roomPrefabs.FindAll(roomPrefab =>
        {
            Room r = roomPrefab.GetComponent<Room>();
            return r.HasDoor(requiredDoor);
        });

        // Si hay habitaciones que tienen la puerta requerida, elige una al azar
        if (validRooms.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so every index is valid.
            return validRooms[Random.Range(0, validRooms.Count)];
        }

        // Si no hay habitaciones con la puerta requerida, elige una completamente al azar
        return roomPrefabs[Random.Range(0, roomPrefabs.Count)];
    }

    Direction OppositeDirection(Direction direction)
    {
        switch (direction)
        {
            case Direction.Up: return Direction.Down;
            case Direction.Down: return Direction.Up;
            case Direction.Left: return Direction.Right;
            case Direction.Right: return Direction.Left;
            default: return direction;
        }
    }

    void OpenDoor(Room room, Direction direction)
    {
        switch (direction)
        {
            case Direction.Up:
                room.hasTopDoor = true;
                break;
            case Direction.Down:
                room.hasBottomDoor = true;
                break;
            case Direction.Left:
                room.hasLeftDoor = true;
                break;
            case Direction.Right:
                room.hasRightDoor = true;
                break;
        }
    }
}
