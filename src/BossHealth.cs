/*
 * Tracks the boss's health and plays a sound and a flash on each hit. On death it awards skill
 * points, places a chest and a portal in the object named "1", counts the boss off the room's
 * enemies and raises OnDeath before destroying itself. Start fills health and looks up the player
 * and weapon components that the skill-point step reads later.
 */
using UnityEngine;

public class BossHealth : MonoBehaviour
{
    [SerializeField] public float maxHealth = 100f;

    [SerializeField] private FlashEffect flashEffect;
    [SerializeField] private Material damageFlashEffect;

    [SerializeField] public float currentHealth;

    public bool isDead = false;

    [Header("Sound effects")]
    public AudioClip takeDamageSfx;
    public AudioClip skillPointSfx;

    public GameObject finalChest;
    public GameObject endPortal;
    public Transform spawnPoint;

    /// <summary>
    /// Looked up once in Start; SkillPointsManagement reads their names, so both must be found by
    /// then.
    /// </summary>
    private PlayerController playerController;
    private PlayerWeapon1 weaponController;

    public event System.Action OnDeath;

    private void Start()
    {
        currentHealth = maxHealth;

        playerController = FindObjectOfType<PlayerController>();
        if (playerController == null)
        {
            Debug.Log("no encuentra playercontroller");
        }
        weaponController = FindObjectOfType<PlayerWeapon1>();
        if (weaponController == null)
        {
            Debug.Log("no encuentra weaponcontroller");
        }
    }

    private void InstantiateChest()
    {
        GameObject roomObjects = GameObject.Find("1");
        if (roomObjects != null)
        {
            // The chest goes at the world origin and the portal at (0,3,0); both are then parented
            // to the room object and keep those world positions.
            GameObject instantiatedChest = Instantiate(finalChest, Vector3.zero, Quaternion.identity);
            GameObject instantiatedPortal = Instantiate(endPortal, new Vector3(0,3,0), Quaternion.identity);
            instantiatedChest.transform.SetParent(roomObjects.transform);
            instantiatedPortal.transform.SetParent(roomObjects.transform);
        }
        else
        {
            Debug.LogError("No se encontró el objeto con el nombre: " + "1");
        }
    }

    public void CheckEnemyCountOnDeath()
    {
        // The doors open and the boss's parent object is deactivated only when this decrement
        // brings the count to exactly zero.
        Level.EnemyCount--;
        if (Level.EnemyCount == 0)
        {
            // Cambiamos la sala a cleared y cambiamos el estado de las puertas
            Transform roomChild = GameObject.Find(PlayerController.CurrentRoom.RoomNumber.ToString()).transform.Find("Doors");
            PlayerController.CurrentRoom.Cleared = true;
            ChangeRooms.SetDoorState(PlayerController.CurrentRoom, roomChild, true);
            transform.parent.gameObject.SetActive(false);
        }
    }

    public void TakeDamage(float amount)
    {
        // Blocks hits that arrive after Die in the same frame, because Destroy takes effect only
        // at the end of the frame.
        if (isDead)
        {
            return;
        }

        currentHealth -= amount;

        SoundManager.instance.RandomizeSfx(takeDamageSfx);
        flashEffect.Flash(damageFlashEffect);

        // Example: with 5 health, a hit of 10 leaves -5, which triggers Die.
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    /// <summary>
    /// Rewards and room updates run before OnDeath fires and before the object is destroyed.
    /// </summary>
    public void Die()
    {
        isDead = true;

        SkillPointsManagement();
        InstantiateChest();
        CheckEnemyCountOnDeath();

        OnDeath?.Invoke();

        Destroy(gameObject);
    }

    public void SkillPointsManagement()
    {
        MessageManager messageManager = FindObjectOfType<MessageManager>();
        if (messageManager != null)
        {
            messageManager.ShowSkillMessage(playerController.name, weaponController.name);
        }
        PlayerUpgrades.AddPlayerSkillPoint(playerController.name);
        WeaponUpgrades.AddWeaponSkillPoint(weaponController.name);
        SoundManager.instance.RandomizeSfx(skillPointSfx);
    }
}
