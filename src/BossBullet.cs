/*
 * Moves a bullet in a straight line along its own right axis from its spawn point, damages a
 * player it hits, and removes it after its lifetime or on any collision.
 */
using UnityEngine;

public class BossBullet : MonoBehaviour
{
    [SerializeField] public float speed;
    [SerializeField] public int bulletDamage = 10;
    [SerializeField] public float bulletLife = 2f;
    public float rotation = 0f;

    private float timer = 0f;
    private Vector2 spawnPoint;

    private void Start()
    {
        spawnPoint = new Vector2(transform.position.x, transform.position.y);
    }

    private void Update()
    {
        // The check runs before the increment, so the bullet is removed in the first frame after
        // timer passes bulletLife.
        if (timer > bulletLife) Destroy(gameObject);
        timer += Time.deltaTime;

        transform.position = LaunchProjectile(timer);
    }

    /// <summary>
    /// The position is rebuilt from the spawn point each frame rather than stepped: with speed 5
    /// and right (1,0), a timer of 0.5 puts the bullet 2.5 units to the right.
    /// </summary>
    private Vector2 LaunchProjectile(float timer)
    {
        float moveX = timer * speed * transform.right.x;
        float moveY = timer * speed * transform.right.y;

        return new Vector2(moveX + spawnPoint.x, moveY + spawnPoint.y);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.TryGetComponent(out PlayerHealth playerHealth))
        {
            playerHealth.TakeDamage(bulletDamage);
        }
        if (collision.gameObject.CompareTag("Wall"))
        {
            Destroy(gameObject);
        }
        Destroy(gameObject);
    }
}
