/*
 * Pickup that, on Player contact, shows the effect's name and description, adds its sprite to the
 * player's Inventory, applies the effect to the player and destroys itself.
 */
using UnityEngine;

public class Powerup : MonoBehaviour
{
    public PowerupEffect powerupEffect;
    public Sprite powerupSprite;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            MessageManager messageManager = FindObjectOfType<MessageManager>();
            if (messageManager != null && powerupEffect != null)
            {
                messageManager.ShowItemMessage(powerupEffect.powerupName, powerupEffect.powerupDescription);
            }

            Inventory inventory = collision.GetComponent<Inventory>();
            if (inventory != null)
            {
                // This is an exact, case-sensitive name match, so effects named "Heal" or "Shield"
                // are applied but not added to the inventory.
                if (powerupEffect.powerupName != "Heal" && powerupEffect.powerupName != "Shield")
                {
                    inventory.AddItem(powerupSprite);
                }
            }

            powerupEffect.Apply(collision.gameObject);
            Destroy(gameObject); // Destruir item tras aplicar efecto
        }
    }
}
