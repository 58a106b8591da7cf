/*
 * Defense pickup that, on Player contact, adds amount of defense only while defense is below max,
 * and at full defense it stays in place for later.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    [SerializeField]
    private int amount = 20;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (collision.GetComponent<PlayerHealth>().currentDefense < collision.GetComponent<PlayerHealth>().maxDefense)
            {
                collision.GetComponent<PlayerHealth>().GainDefense(amount);
                Destroy(gameObject);
            }
        }
    }
}
