/*
 * Fires a bullet at a fixed physics velocity in a direction set by whatever spawns it. It damages
 * a player it hits and destroys itself after its lifetime or on its first collision.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenericProjectile : MonoBehaviour
{
    [SerializeField] public float speed;
    [SerializeField] private int bulletDamage = 10;
    [SerializeField] public float bulletLife = 2f;

    private Transform player;
    private Rigidbody2D rb;

    public Vector2 Direction { get; set; } // Dirección se establece desde el script que llama

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        rb = GetComponent<Rigidbody2D>();

        // This is a global physics setting, so it affects every object on layers 6 and 7, not only
        // this bullet.
        Physics2D.IgnoreLayerCollision(6, 7);

        LaunchProjectile(); // Lanzar inmediatamente al iniciar
    }

    private void LaunchProjectile()
    {
        // A direction left at zero would give no velocity, so it defaults to the right.
        if (Direction == Vector2.zero)
        {
            Debug.LogWarning("La dirección no fue asignada. Usando Vector2.right por defecto.");
            Direction = Vector2.right;
        }

        // Normalizing makes speed the exact number of units per second, whatever the length of the
        // vector.
        Direction = Direction.normalized;
        rb.velocity = Direction * speed; // Disparo directo

        StartCoroutine(DestroyProjectile());
    }

    private IEnumerator DestroyProjectile()
    {
        yield return new WaitForSeconds(bulletLife);
        Destroy(gameObject);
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
