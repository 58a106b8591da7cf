/*
 * Pickup that, when a Player-tagged collider touches it, adds a coin through its PlayerController
 * and removes itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.GetComponent<PlayerController>().AddCoin();
            Destroy(gameObject);
        }
    }
}
