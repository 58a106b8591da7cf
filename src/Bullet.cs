/*
 * Moves a bullet along its local right axis each physics step, damages an enemy or boss on trigger
 * contact, then destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 3f;
    public float bulletDamage = 20f;

    private Rigidbody2D rigidbody;

    private void Start()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        Physics2D.IgnoreLayerCollision(7, 9);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.TryGetComponent(out EnemyHealth enemy))
        {
            enemy.TakeDamage(bulletDamage);
        }
        else if (collision.gameObject.TryGetComponent(out BossHealth boss))
        {
            boss.TakeDamage(bulletDamage);
        }

        // Runs for any trigger contact, so the bullet is removed even when the collider has
        // neither health component.
        Destroy(gameObject);
    }

    private void FixedUpdate()
    {
        rigidbody.MovePosition(transform.position + transform.right * speed * Time.fixedDeltaTime);
    }
}
