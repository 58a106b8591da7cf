/*
 * Heads for the player's current position every frame at a fixed speed, damages the player on
 * contact, and is destroyed on any collision or after destroyTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomingBullet : MonoBehaviour
{
    [SerializeField] private float speed;
    [SerializeField] private int bulletDamage = 10;
    [SerializeField] private float destroyTime = 5f;

    private Transform player;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;

        Physics2D.IgnoreLayerCollision(6, 7);
        // Both calls change global layer rules; the 7-7 call stops objects on layer 7 from
        // colliding with each other.
        Physics2D.IgnoreLayerCollision(7, 7);
    }

    private void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, player.position, speed * Time.deltaTime);

        StartCoroutine(DestroyProjectile());
    }

    private IEnumerator DestroyProjectile()
    {
        yield return new WaitForSeconds(destroyTime);
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.TryGetComponent(out PlayerHealth playerHealth))
        {
            playerHealth.TakeDamage(bulletDamage);
        }
        Destroy(gameObject);
    }
}
