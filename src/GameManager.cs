using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the playable characters and weapons that the menus upgrade and StartPlayer spawns. One
/// instance is kept across scene loads; a duplicate from a later scene destroys itself.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public List<Characters> characters;
    public List<Weapons> weapons;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
