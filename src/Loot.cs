using UnityEngine;


/// <summary>
/// Loot entry: sprite, name, description, drop chance and prefab to spawn.
/// </summary>
[CreateAssetMenu]
public class Loot : ScriptableObject
{
   public Sprite lootSprite;
   public string lootName;
   public string lootDescription;
   /// <summary>
   /// Percent threshold from 1 to 100; 100 always passes the roll and 0 never does.
   /// </summary>
   public int dropChance;
   public GameObject lootPrefab;

    // Constructor necesario para inicializar un objeto Loot desde código C#
    public Loot(string lootName, string lootdesc, int dropChance)
    {
        this.lootName = lootName;
        this.lootDescription = lootdesc;
        this.dropChance = dropChance;
    }
}
