/*
 * Reads keyboard input each frame to drive the player: Update turns the axes into a velocity and
 * handles the Shift dash and the E bomb drop, and FixedUpdate applies that velocity through the
 * Rigidbody2D. The dash runs as two countdown timers, dash then cooldown. While the dash runs,
 * speed is boosted and the object sits on an invulnerable layer. Coins, bombs and the upgrade
 * methods keep counters and multiply stats, playing sounds through SoundManager.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    public string name;
    private Animator animator;
    private Rigidbody2D rigidbody;
    private Vector3 velocity;
    private PlayerHealth playerHealth;

    public static Transform playerTransform;
    public static LevelRoom CurrentRoom;

    public float speed;
    private Vector2 moveDirection;
    public int coins = 0;

    [Header("Sound effects")]
    public AudioClip steps;
    public AudioClip dashSfx;
    public AudioClip coinSfx;
    public AudioClip powerupSfx;

    [Header("Bomb Settings")]
    public int bombs = 3;
    public GameObject bombPrefab;
    public Transform dropPoint;

    [Header("Dash Settings")]
    public float dashSpeed;

    [SerializeField]
    public float dashDuration = 1f;
    [SerializeField]
    public float dashCooldown = 1f;

    public string normalLayer = "Player";
    public string invulnerableLayer = "PlayerInvulnerable";

    private float dashCounter;
    private float dashCoolCounter;
    private float activeSpeed;

    [SerializeField]
    private TrailRenderer tr;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        rigidbody = GetComponent<Rigidbody2D>();
        // activeSpeed is the speed actually applied; speed is the base it returns to after a dash.
        activeSpeed = speed;
    }

    // Update is called once per frame
    void Update()
    {
        float hAxis = Input.GetAxisRaw("Horizontal");
        float vAxis = Input.GetAxisRaw("Vertical");

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            // A dash can start only when both the dash and cooldown timers have run out.
            if (dashCoolCounter <= 0 && dashCounter <= 0)
            {
                tr.emitting = true;
                gameObject.layer = LayerMask.NameToLayer(invulnerableLayer);
                // Increase speed by 50% for the dash
                dashSpeed = activeSpeed * 1.5f;
                activeSpeed = dashSpeed;
                // For example, with speed 4 and dashDuration 1, the player moves at 6 for about
                // one second, and then the cooldown starts.
                dashCounter = dashDuration;
                SoundManager.instance.RandomizeSfx(dashSfx);
            }
        }

        if (dashCounter > 0)
        {
            dashCounter -= Time.deltaTime;
            if (dashCounter <= 0)
            {
                // Resetting from speed, rather than dividing, drops the boost exactly, and the
                // cooldown starts only once the dash ends.
                activeSpeed = speed;
                dashCoolCounter = dashCooldown;
                gameObject.layer = LayerMask.NameToLayer(normalLayer);
                tr.emitting = false;
            }
        }

        if (dashCoolCounter > 0)
        {
            dashCoolCounter -= Time.deltaTime;
        }

        if (hAxis != 0 || vAxis != 0)
        {
            animator.SetFloat("Horizontal", hAxis);
            animator.SetFloat("Vertical", vAxis);
            animator.SetFloat("Speed", 1);

            // Normalizing keeps diagonal movement at the same speed as straight movement; for
            // example, (1,1) becomes about (0.71,0.71).
            Vector3 movement = (Vector3.up * vAxis + Vector3.right * hAxis).normalized;
            velocity = movement * activeSpeed;
        }
        else
        {
            animator.SetFloat("Speed", 0);
            velocity = Vector3.zero;
        }

        // The count is checked before dropping, so it never goes below zero here.
        if (Input.GetKeyDown(KeyCode.E) && bombs > 0)
        {
            DropBomb();
            bombs--;
        }

    }
    private void FixedUpdate()
    {
        rigidbody.MovePosition(transform.position + velocity * Time.fixedDeltaTime);
    }

    private void DropBomb()
    {
        Instantiate(bombPrefab, dropPoint.position, Quaternion.identity);
    }

    public void AddCoin()
    {
        coins++;
        SoundManager.instance.PlaySingle(coinSfx);
        Debug.Log("Total coins: " + coins);
    }

    public void increaseSpeed(float buff)
    {
        // Both values are scaled, so a buff taken mid-dash also survives the reset to speed when
        // the dash ends.
        activeSpeed *= buff;
        speed *= buff;
        SoundManager.instance.PlaySingle(powerupSfx);
        Debug.Log("Speed increased to: " + activeSpeed);
    }

    public void increaseDashDuration(float buff)
    {
        dashDuration *= buff;
        SoundManager.instance.PlaySingle(powerupSfx);
        Debug.Log("Dash duration increased to: " + dashDuration);
    }

    public void reduceDashCooldown(float amount)
    {
        dashCooldown *= amount;
        SoundManager.instance.PlaySingle(powerupSfx);
        Debug.Log("Dash cooldown reduced to: " + dashCooldown);
    }
}
