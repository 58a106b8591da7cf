/*
 * Stores a room's four door flags and grid position, answers which flag is set for a given
 * direction, and shows or hides the four door objects to match the flags it is given.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public bool hasTopDoor;
    public bool hasBottomDoor;
    public bool hasLeftDoor;
    public bool hasRightDoor;
    public Vector2 position;

    public GameObject doorTopObj;
    public GameObject doorBottomObj;
    public GameObject doorLeftObj;
    public GameObject doorRightObj;

    /// <summary>
    /// The arguments, not the stored flags, decide what is shown, so callers pass the flags
    /// themselves to keep the two in step.
    /// </summary>
    public void SetupDoors(bool top, bool bottom, bool left, bool right)
    {
        doorTopObj.SetActive(top);
        doorBottomObj.SetActive(bottom);
        doorLeftObj.SetActive(left);
        doorRightObj.SetActive(right);
    }

    /// <summary>
    /// Any value other than the four sides returns false.
    /// </summary>
    public bool HasDoor(Direction direction)
    {
        switch (direction)
        {
            case Direction.Up: return hasTopDoor;
            case Direction.Down: return hasBottomDoor;
            case Direction.Left: return hasLeftDoor;
            case Direction.Right: return hasRightDoor;
            default: return false;
        }
    }
}
