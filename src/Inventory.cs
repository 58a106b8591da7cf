/*
 * Keeps a list of collected item sprites; AddItem appends, keeping duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{
    public void AddItem(Sprite itemSprite)
    {
        collectedItems.Add(itemSprite);
    }

    public List<Sprite> collectedItems = new List<Sprite>();
}
