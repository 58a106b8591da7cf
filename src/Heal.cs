/*
 * Health pickup that, on Player contact, heals by amount only while health is below max, and at
 * full health it stays in place for later.
 */
using UnityEngine;

public class Heal : MonoBehaviour
{
    [SerializeField]
    private int amount = 20;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (collision.GetComponent<PlayerHealth>().currentHealth < collision.GetComponent<PlayerHealth>().maxHealth)
            {
                collision.GetComponent<PlayerHealth>().Heal(amount);
                Destroy(gameObject);
            }
        }
    }
}
