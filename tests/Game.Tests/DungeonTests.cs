/*
 * Loads the Dungeon scene ten times through the command line and checks each generated layout.
 * Each layout must have seven rooms, or eight when a FinalRoom clone for any side exists. Each
 * room's door objects must be active exactly where its door flags are set, and every flagged door
 * needs a room at the neighbouring spot: 12 units up or down, or 26 left or right. At least one of
 * the ten runs must have produced a final room.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 19: the generated dungeon.</summary>
public class DungeonTests
{
    [Fact]
    public void EveryDoorLeadsToARoomAndShowsAsItsFlagSays()
    {
        using Session game = new Session();
        bool finalSeen = false;
        for (int run = 0; run < 10; run++)
        {
            game.Type("scene Dungeon");
            DungeonGenerator generator = Object.FindObjectOfType<DungeonGenerator>();
            // Reads the generator's private rooms field by reflection; its keys are compared
            // against room positions plus the door offsets below.
            var rooms = (Dictionary<Vector2, Room>)typeof(DungeonGenerator).GetField("rooms", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(generator);
            bool final = new[] { "Up", "Down", "Left", "Right" }.Any(side => GameObject.Find("FinalRoom" + side + "(Clone)") != null);
            finalSeen |= final;
            Assert.Equal(final ? 8 : 7, rooms.Count);

            foreach (Room room in rooms.Values)
            {
                Assert.Equal(new[] { room.hasTopDoor, room.hasBottomDoor, room.hasLeftDoor, room.hasRightDoor },
                    new[] { room.doorTopObj.activeSelf, room.doorBottomObj.activeSelf, room.doorLeftObj.activeSelf, room.doorRightObj.activeSelf });
                Assert.True(!room.hasTopDoor || rooms.ContainsKey(room.position + new Vector2(0f, 12f)));
                Assert.True(!room.hasBottomDoor || rooms.ContainsKey(room.position + new Vector2(0f, -12f)));
                Assert.True(!room.hasLeftDoor || rooms.ContainsKey(room.position + new Vector2(-26f, 0f)));
                Assert.True(!room.hasRightDoor || rooms.ContainsKey(room.position + new Vector2(26f, 0f)));
            }
        }
        Assert.True(finalSeen);
    }
}
