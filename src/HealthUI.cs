using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD readout of the player's current and maximum health, redrawn every frame.
/// </summary>
public class HealthUI : MonoBehaviour
{
    public Text healthText;

    private PlayerHealth playerHealth;

    public void SetPlayer(PlayerHealth health)
    {
        playerHealth = health;
    }

    void Update()
    {
        if (playerHealth != null)
        {
            healthText.text = playerHealth.currentHealth + " / " + playerHealth.maxHealth;
        }
    }
}
