/*
 * Spawns the selected character at this object's position when the scene starts and wires it into
 * the scene. The character and weapon indices come from PlayerPrefs. The chosen weapon prefab
 * replaces any weapon already under the character. The HUD elements and the room controller found
 * in the scene then get references to the new player. setStats can load saved per-character and
 * per-weapon stats keyed by name.
 */
using UnityEngine;

public class StartPlayer : MonoBehaviour
{
    void Start()
    {
        // Sets normal time speed, so a timeScale left at 0 by a paused earlier scene does not
        // freeze this one.
        Time.timeScale = 1f;
        // Missing keys read as 0, the first entry in each GameManager list.
        int playerIndex = PlayerPrefs.GetInt("PlayerIndex");
        int weaponIndex = PlayerPrefs.GetInt("WeaponIndex"); 

        GameObject player = Instantiate(GameManager.Instance.characters[playerIndex].playableCharacter, transform.position, Quaternion.identity);
        Sprite playerSprite = GameManager.Instance.characters[playerIndex].image;
        setTransform(player);
        setWeapon(player, weaponIndex);

        setUI(player, playerSprite);
        setRooms(player);
    }

    public void setTransform(GameObject player)
    {
        PlayerController controller = player.GetComponent<PlayerController>();
        if (controller != null)
        {
            // Publishes the spawned player's transform through the static field only when it has a
            // PlayerController.
            PlayerController.playerTransform = player.transform;
        }
    }

    public void setWeapon(GameObject player, int index)
    {
        PlayerWeapon1 playerWeapon = player.GetComponentInChildren<PlayerWeapon1>();
        if (playerWeapon != null)
        {
            // Destroy takes effect at the end of the frame, so the old weapon is still present
            // until then.
            Destroy(playerWeapon.gameObject);
        }
        GameObject weaponPrefab = GameManager.Instance.weapons[index].playableWeapon;
        GameObject newWeapon = Instantiate(weaponPrefab, player.transform);
        // Parented to the player and placed just below its pivot, so the weapon follows the
        // player.
        newWeapon.transform.localPosition = new Vector3(0f, -0.2f, 0f);
        PlayerWeapon1 weapon = newWeapon.GetComponent<PlayerWeapon1>();
        if (weapon != null)
        {
            // The weapon needs a camera to turn the mouse position into world space for aiming.
            weapon.camera = Camera.main;
        }
    }

    public void setStats(GameObject player)
    {
        PlayerController controller = player.GetComponent<PlayerController>();
        PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
        PlayerWeapon1 playerWeapon = player.GetComponentInChildren<PlayerWeapon1>();

        string playerName = controller.name;
        // PlayerWeapon1 declares its own name field, so this reads that serialized string, not the
        // GameObject's name.
        string weaponName = playerWeapon.name;

        if (controller != null)
        {
            GameObject bombPrefab = controller.bombPrefab;
            PlayerBomb playerBomb = bombPrefab.GetComponent<PlayerBomb>();
            // Each stored value falls back to the current one, so missing keys leave the stat
            // unchanged.
            controller.bombs = PlayerPrefs.GetInt(playerName + "_bombs", controller.bombs);
            controller.speed = PlayerPrefs.GetFloat(playerName + "_speed", controller.speed);
            controller.dashDuration = PlayerPrefs.GetFloat(playerName + "_dashDuration", controller.dashDuration);
            controller.dashCooldown = PlayerPrefs.GetFloat(playerName + "_dashCooldown", controller.dashCooldown);
            // The radius is written on the bomb prefab, so it applies to bombs instantiated from
            // it afterwards.
            playerBomb.explosionRadius = PlayerPrefs.GetFloat(playerName + "_explosionradius", playerBomb.explosionRadius);
        }

        if (playerHealth != null)
        {
            playerHealth.maxHealth = PlayerPrefs.GetInt(playerName + "_maxHealth", playerHealth.maxHealth);
            playerHealth.maxDefense = PlayerPrefs.GetInt(playerName + "_maxDefense", playerHealth.maxDefense);
        }

        if (playerWeapon != null)
        {
            GameObject weaponBullet = playerWeapon.bulletPrefab;
            Bullet bullet = weaponBullet.GetComponent<Bullet>();
            // The damage goes onto the bullet prefab and is keyed by the weapon's name.
            bullet.bulletDamage = PlayerPrefs.GetFloat(weaponName + "_damage", bullet.bulletDamage);
            playerWeapon.fireRate = PlayerPrefs.GetFloat(weaponName + "_fireRate", playerWeapon.fireRate);
        }
    }

    public void setCoinsUI(GameObject player)
    {
        // Each HUD binder searches the scene by type and silently skips a missing element or
        // component.
        CoinText coinText = FindObjectOfType<CoinText>();
        if (coinText != null)
        {
            PlayerController controller = player.GetComponent<PlayerController>();
            if (controller != null)
            {
                coinText.SetPlayer(controller);
            }
        }
    }
    
    public void setBombsUI(GameObject player)
    {
        BombText bombText = FindObjectOfType<BombText>();
        if (bombText != null)
        {
            PlayerController controller = player.GetComponent<PlayerController>();
            if (controller != null)
            {
                bombText.SetPlayer(controller);
            }
        }
    }

    public void setHealthUI(GameObject player)
    {
        HealthUI healthUI = FindObjectOfType<HealthUI>();
        if (healthUI != null)
        {
            PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                healthUI.SetPlayer(playerHealth);
            }
        }
    }

    public void setDefenseUI(GameObject player)
    {
        DefenseUI defenseUI = FindObjectOfType<DefenseUI>();
        if (defenseUI != null)
        {
            PlayerHealth playerHealth = player.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                defenseUI.SetPlayer(playerHealth);
            }
        }
    }

    public void setPlayerImage(Sprite player)
    {
        PlayerImage playerImage = FindObjectOfType<PlayerImage>();
        if (playerImage != null)
        {
            playerImage.SetPlayer(player);
        }
    }

    public void setUI(GameObject player, Sprite playerSprite)
    {
        setCoinsUI(player);
        setBombsUI(player);
        setHealthUI(player);
        setDefenseUI(player);

        // The portrait comes from the character entry's image, not from the spawned object.
        setPlayerImage(playerSprite);
    }

    public void setRooms(GameObject player)
    {
        PlayerController playerController = player.GetComponent<PlayerController>();
        ChangeRooms playerRooms = player.GetComponent<ChangeRooms>();
        if (playerRooms != null)
        {
            if (playerController != null)
            {
                playerRooms.SetPlayerController(playerController);
            }
            
            // buscar en la escena un objeto llamado Rooms
            GameObject rooms = GameObject.Find("Rooms");
            if (rooms != null)
            {
                playerRooms.Rooms = rooms.transform;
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

}
