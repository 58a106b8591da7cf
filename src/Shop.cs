/*
 * Fills up to three spawn points with shop items the first time the shop object is enabled. Each
 * item gets a distinct random Loot from availableLoot and a random price from 5 to 19, and is
 * parented to its spawn point while keeping its world position. Later enables do nothing because
 * itemsGenerated stays true.
 */
using System.Linq;
using UnityEngine;

public class Shop : MonoBehaviour
{
    public Transform[] spawnPoints;
    public GameObject shopItemPrefab;
    public Loot[] availableLoot;

    private bool[] usedItems; // Para evitar repetir items
    private bool itemsGenerated = false;

    void OnEnable() // Cada vez que entra al trigger de tienda
    {
        if (!itemsGenerated)
        {
            usedItems = new bool[availableLoot.Length];
            GenerateShopItems();
            itemsGenerated = true;
        }


    }

    void GenerateShopItems()
    {
        int count = Mathf.Min(spawnPoints.Length, 3);

        for (int i = 0; i < count; i++) 
        {
            Transform spawnPoint = spawnPoints[i];
            Loot item = GetUniqueItem();
            // Stops early once every loot entry is taken, so two entries and three spawn points
            // give two items.
            if (item == null) break;
            int price = Random.Range(5, 20); // Precio aleatorio

            GameObject shopItemObj = Instantiate(shopItemPrefab, spawnPoint.position, Quaternion.identity);
            ShopItem shopItem = shopItemObj.GetComponent<ShopItem>();

            if (shopItem != null)
            {
                shopItem.Configure(item, price);
            }

            shopItemObj.transform.SetParent(spawnPoint, true); // <- usa el spawnPoint como padre



        }
    }
    Loot GetUniqueItem()
    {
        if (usedItems.Length == 0 || AllItemsUsed()) return null;

        Loot item = null;
        int index;
        do
        {
            index = Random.Range(0, availableLoot.Length);
        } while (usedItems[index]);
        item = availableLoot[index];
        usedItems[index] = true;
        return item;
    }
    bool AllItemsUsed()
    {
        foreach (var used in usedItems)
        {
            if (!used) return false;
        }
        return true;
    }

}
