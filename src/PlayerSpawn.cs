/*
 * On scene start, moves the Player-tagged object to this spawn point and rewires scene-specific
 * references to it. These are the weapon's camera, the coin, bomb, health, defense and portrait UI
 * elements, the room-change component's controller and Rooms root, and the bomb count. Most steps
 * skip a lookup that finds nothing. If no player is found, nothing else runs.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour
{
    void Start()
    {
        // Only the one object returned for the Player tag is used.
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            player.transform.position = transform.position;
        }
        else
        {
            return;
        }

        SetWeapon(player);
        SetUI(player);
        SetRooms(player);
        resetBombs(player);
    }

    void SetWeapon(GameObject player)
    {
        PlayerWeapon1 weapon1Script = player.GetComponentInChildren<PlayerWeapon1>();
        if(weapon1Script != null)
        {
            // Camera.main is the scene's camera tagged MainCamera, read again for each loaded
            // scene.
            weapon1Script.camera = Camera.main;
        }
    }

    void SetUI(GameObject player)
    {
        // FindObjectOfType returns a single active instance, so only one of each UI element is
        // wired.
        CoinText coinText = FindObjectOfType<CoinText>();
        if (coinText != null)
        {
            PlayerController playerController = player.GetComponent<PlayerController>();
            if (playerController != null)
            {
                coinText.SetPlayer(playerController);
            }
        }

        BombText bombText = FindObjectOfType<BombText>();
        if (bombText != null)
        {
            PlayerController playerController = player.GetComponent<PlayerController>();
            if (playerController != null)
            {
                bombText.SetPlayer(playerController);
            }
        }

        HealthUI healthUI = FindObjectOfType<HealthUI>();
        if (healthUI != null)
        {
            PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                healthUI.SetPlayer(playerHealth);
            }
        }

        DefenseUI defenseUI = FindObjectOfType<DefenseUI>();
        if (defenseUI != null)
        {
            PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                defenseUI.SetPlayer(playerHealth);
            }
        }

        PlayerImage playerImage = FindObjectOfType<PlayerImage>();
        if (playerImage != null)
        {
            Sprite sprite = player.GetComponent<SpriteRenderer>().sprite;
            playerImage.SetPlayer(sprite);
        }
    }

    void SetRooms(GameObject player)
    {
        PlayerController playerController = player.GetComponent<PlayerController>();
        // An error is logged, not thrown, when ChangeRooms or Rooms is missing, so spawning
        // continues.
        ChangeRooms changeRooms = player.GetComponent<ChangeRooms>();
        if (changeRooms != null)
        {
            if (playerController != null)
            {
                changeRooms.SetPlayerController(playerController);
            }
            
            // GameObject.Find matches by name and finds only active objects.
            GameObject roomsObject = GameObject.Find("Rooms");
            if (roomsObject != null)
            {
                changeRooms.Rooms = roomsObject.transform;
            }
            else
            {
                Debug.LogError("No se encontró el objeto Rooms en la escena.");
            }
        }
        else
        {
            Debug.LogError("No se encontró el script ChangeRooms en el jugador.");
        }
    }

    void resetBombs(GameObject player)
    {
        PlayerController playerController = player.GetComponent<PlayerController>();
        if(playerController!= null){
            // Every spawn sets bombs back to 3, whatever count was left.
            playerController.bombs = 3;
        }
    }
}
