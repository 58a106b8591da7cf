/*
 * Tracks an enemy's health and shows each hit on its floating bar, with a sound and a material
 * flash. At zero or below it runs Explode and then Die, which drops loot through LootBag, takes
 * the enemy out of Level.EnemyCount and destroys the object. When the count reaches zero, the
 * current room is marked cleared, its doors get state true through ChangeRooms.SetDoorState and
 * the enemy's parent object is deactivated.
 */
using UnityEngine;


public class EnemyHealth : MonoBehaviour
{
    [SerializeField]
    public float maxHealth = 100f;
    [SerializeField]
    public float currentHealth;

    [SerializeField]
    private FloatingHealthBar healthBar;
    [SerializeField]
    private FlashEffect flashEffect;
    [SerializeField]
    private Material damageFlashEffect;

    private bool isDead = false;
    [Header("Sound effects")]
    public AudioClip takeDamageSfx;
    public AudioClip explosionSfx;


    [Header("Death explosion")]
    public GameObject explosionEffectPrefab; // Prefab del efecto de explosión de enemigos
    public float explosionRadius = 2f; // Explosion radius
    public float explosionEffectDuration = 0.5f; // Death explosion duration

    private void Awake()
    {
        // Found in Awake so that Start can use it, and it must be on the enemy or one of its
        // children.
        healthBar = GetComponentInChildren<FloatingHealthBar>();
    }

    private void Start()
    {
        currentHealth = maxHealth;
        healthBar.UpdateHealthBar(currentHealth, maxHealth);
        if (Camera.main != null)
        {
            healthBar.SetCamera(Camera.main);
        }
    }

    public void CheckEnemyCountOnDeath()
    {
        Level.EnemyCount--;
        if (Level.EnemyCount == 0)
        {
            // The room object is looked up by a name equal to the room number, so room 4 is the
            // object named "4", and it must have a child named "Doors".
            Transform doors = GameObject.Find(PlayerController.CurrentRoom.RoomNumber.ToString()).transform.Find("Doors");
            PlayerController.CurrentRoom.Cleared = true;
            ChangeRooms.SetDoorState(PlayerController.CurrentRoom, doors, state: true);
            transform.parent.gameObject.SetActive(false);
        }
    }

    public void TakeDamage(float amount)
    {
        if (isDead) return;
        currentHealth -= amount;

        healthBar.UpdateHealthBar(currentHealth, maxHealth);
        SoundManager.instance.RandomizeSfx(takeDamageSfx);
        flashEffect.Flash(damageFlashEffect);

        if (currentHealth <= 0f)
        {
            Explode();
        }

    }
    public void Explode()
    {
        GameObject explosion = Instantiate(explosionEffectPrefab, transform.position, Quaternion.identity);
        // An explosionRadius of 2 gives a scale of 1.6 on x and y.
        explosion.transform.localScale = new Vector3(explosionRadius * 0.8f, explosionRadius * 0.8f, 1f);
        Animator animator = explosion.GetComponent<Animator>();
        animator.SetTrigger("Explode");
        SoundManager.instance.RandomizeSfx(explosionSfx);
        Destroy(explosion, explosionEffectDuration);
        Die();
    }

    public void Die()
    {
        // Set first so that any later hit in the same frame, while the deferred Destroy is still
        // pending, returns early in TakeDamage.
        isDead = true;
        healthBar.UpdateHealthBar(currentHealth, maxHealth);
        GetComponent<LootBag>().InstantiateLoot(transform.position);
        CheckEnemyCountOnDeath();
        Destroy(gameObject);
    }
}
