/*
 * Rolls and spawns loot from lootList. Each roll is one integer from 1 to 100 shared by all
 * entries, and an entry qualifies when the roll is at most its dropChance, so dropChance works as
 * a percentage threshold. InstantiateLoot spawns one random qualifier, and InstantiateMultipleLoot
 * spawns up to maxItemsToDrop of them in shuffled order. Spawned items use the entry's lootPrefab,
 * or droppedItemPrefab when it has none, take the entry's sprite when both exist, and are parented
 * under the object named after the current room number if one is found.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LootBag : MonoBehaviour
{
    public List<Loot> lootList = new List<Loot>();
    public GameObject droppedItemPrefab;
    public int maxItemsToDrop = 3; // Número máximo de ítems a soltar por cofre


    Loot GetDroppedItem()
    {
        // With dropChances of 10, 50 and 90, a roll of 40 qualifies the last two, and a roll of 95
        // qualifies none.
        int randomNumber = Random.Range(1, 101);
        List<Loot> droppedItemsList = new List<Loot>();

        foreach (Loot loot in lootList)
        {
            if (randomNumber <= loot.dropChance)
            {
                droppedItemsList.Add(loot);
            }
        }

        if (droppedItemsList.Count > 0)
        {
            // Each qualifier is equally likely, whatever its dropChance.
            return droppedItemsList[Random.Range(0, droppedItemsList.Count)];
        }

        Debug.Log("No loot dropped");
        // Returning null makes InstantiateLoot spawn nothing.
        return null;
    }
    public void InstantiateLoot(Vector3 spawnPosition)
    {
        Loot droppedItem = GetDroppedItem();
        int roomNumber = PlayerController.CurrentRoom.RoomNumber;
        GameObject roomObject = GameObject.Find(roomNumber.ToString());
        if (droppedItem != null)
        {
            GameObject itemToInstantiate = droppedItem.lootPrefab != null ? droppedItem.lootPrefab : droppedItemPrefab;
            GameObject lootGameObject = Instantiate(itemToInstantiate, spawnPosition, Quaternion.identity);

            // Asignar sprite si es necesario
            if (lootGameObject.GetComponent<SpriteRenderer>() != null && droppedItem.lootSprite != null)
            {
                lootGameObject.GetComponent<SpriteRenderer>().sprite = droppedItem.lootSprite;
            }
            if (roomObject != null)
            {
                lootGameObject.transform.SetParent(roomObject.transform);
            }
        }
    }

    private List<Loot> GetDroppedItems()
    {
        List<Loot> droppedItemsList = new List<Loot>();
        int randomNumber = Random.Range(1, 101);
        foreach (Loot loot in lootList)
        {
            if (randomNumber <= loot.dropChance)
            {
                droppedItemsList.Add(loot);
            }
        }
        Debug.Log("total Dropped items: " + droppedItemsList.Count);

        // Barajar la lista aleatoriamente
        if (droppedItemsList.Count > 1)
        {
            // Sorting by a fresh random key for each element shuffles the list, so the cap below
            // keeps a random subset.
            droppedItemsList = droppedItemsList.OrderBy(x => Random.value).ToList();
        }

        // Asegurarse de que no se dropeen más de maxItemsToDrop
        if (droppedItemsList.Count > maxItemsToDrop)
        {
            // Four qualifiers with maxItemsToDrop 3 keep the first three after shuffling, while a
            // cap of 0 leaves none and the method returns null.
            droppedItemsList = droppedItemsList.GetRange(0, maxItemsToDrop);
        }

        if (droppedItemsList.Count > 0)
        {
            return droppedItemsList;
        }
        Debug.Log("No loot dropped");
        return null;
    }

    public void InstantiateMultipleLoot(Vector3 spawnPosition)
    {
        List<Loot> droppedItems = GetDroppedItems();
        int roomNumber = PlayerController.CurrentRoom.RoomNumber;
        GameObject roomObject = GameObject.Find(roomNumber.ToString());
        if (droppedItems != null)
        {
            

            foreach (Loot droppedItem in droppedItems)
            {
                GameObject itemToInstantiate = droppedItem.lootPrefab != null ? droppedItem.lootPrefab : droppedItemPrefab;
                GameObject lootGameObject = Instantiate(itemToInstantiate, spawnPosition, Quaternion.identity);


                // Asignar sprite si es necesario
                if (lootGameObject.GetComponent<SpriteRenderer>() != null && droppedItem.lootSprite != null)
                {
                    lootGameObject.GetComponent<SpriteRenderer>().sprite = droppedItem.lootSprite;
                }

                // Desplazar ligeramente la posición para cada ítem en caso de múltiples ítems
                spawnPosition += new Vector3(0.5f, 0, 0); // Desplazar en el eje X
                if (roomObject != null)
                {
                    lootGameObject.transform.SetParent(roomObject.transform);
                }
            }
        }
    }
}
