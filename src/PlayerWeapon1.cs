/*
 * Aims a weapon at the mouse and fires bullets from its spawn points while the left button is
 * held. Each frame it rotates toward the cursor, flips the sprite on the left half and counts down
 * a shot timer. Each shot instantiates the bullet prefab at every spawner and stamps the weapon's
 * damage onto it.
 */
using UnityEngine;

public class PlayerWeapon1 : MonoBehaviour
{ 
    public Camera camera;
    public Transform[] spawners;

    [SerializeField] public float damage;
    /// <summary>
    /// The delay in seconds between shots, so smaller means faster firing; the Range only limits
    /// editing in the inspector.
    /// </summary>
    [Range(0.01f, 2f)][SerializeField] public float fireRate = 0.2f;

    public GameObject bulletPrefab;
    
    [Header("Sound effects")]
    public AudioClip shotSound;
    public AudioClip powerupSfx;

    private SpriteRenderer spriteRenderer;
    
    private float fireTimer;

    [SerializeField] public string name;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        Bullet bulletScript = bulletPrefab.GetComponent<Bullet>();
    
        if (bulletScript != null)
        {
            // Damage starts from the prefab's bullet damage, overriding the inspector value
            // whenever the prefab has a Bullet.
            damage = bulletScript.bulletDamage;
        }
    }

    void Update()
    {
        RotateTowardsMouse();
        CheckFiring();
    }

    void RotateTowardsMouse()
    {
        // Hace que el arma apunte al mouse.
        float angle = GetAngleTowardsMouse();

        transform.rotation = Quaternion.Euler(0, 0, angle);

        // Si la dirección está al lado izquierdo, rota el sprite verticalmente.
        spriteRenderer.flipY = angle >= 90 && angle <= 270;
    }

    float GetAngleTowardsMouse()
    {
        Vector3 mouseWorldPosition = camera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 direction = mouseWorldPosition - transform.position;
        direction.z = 0;

        // SignedAngle returns -180 to 180; adding 360 and taking the remainder maps it to 0–360,
        // so a cursor 30° below the right axis gives 330.
        float angle = (Vector3.SignedAngle(Vector3.right, direction, Vector3.forward) + 360) % 360;
        return angle;
    }

    void CheckFiring()
    {
        // While the button is up, the timer keeps falling below zero, so the first press fires at
        // once.
        if(Input.GetMouseButton(0) && fireTimer <= 0)
        {
            FireFromSpawners();
            SoundManager.instance.RandomizeSfx(shotSound);
            fireTimer = fireRate;  // Reset fire rate timer
        }
        else
        {
            fireTimer -= Time.deltaTime;
        }
    }

    void FireFromSpawners()
    {
        foreach (Transform spawner in spawners)
        {
            // Calcular la dirección desde el arma hacia el spawner
            Vector3 direction = (spawner.position - transform.position).normalized;

            // Calcular el ángulo hacia donde debe mirar la bala
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            // Instanciar la bala
            GameObject bullet = Instantiate(bulletPrefab, spawner.position, Quaternion.Euler(0, 0, angle));
            
            // Set player weapon's damage to bullet
            Bullet bulletScript = bullet.GetComponent<Bullet>();
            
            if (bulletScript != null)
            {
                bulletScript.bulletDamage = damage;
            }
            
            // Destruir la bala tras 2 segundos
            Destroy(bullet, 2f);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, 1.0f);
    }

    public void increaseFireRate(float buff)
    {
        // Multiplies the shot delay, so a buff below 1 speeds up firing: 0.2 × 0.5 gives a shot
        // every 0.1 s.
        fireRate *= buff;
        SoundManager.instance.PlaySingle(powerupSfx);
        Debug.Log("Fire rate increased to: " + fireRate);
    }

    public void increaseDamage(float buff)
    {
        damage *= buff;
        SoundManager.instance.PlaySingle(powerupSfx);
        Debug.Log("Damage increased to: " + damage);
    }
}
