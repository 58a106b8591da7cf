using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD readout of the player's current and maximum defense, redrawn every frame.
/// </summary>
public class DefenseUI : MonoBehaviour
{
    public Text defenseText;

    private PlayerHealth playerHealth;

    public void SetPlayer(PlayerHealth health)
    {
        playerHealth = health;
    }

    void Update()
    {
        if (playerHealth != null)
        {
            defenseText.text = playerHealth.currentDefense + " / " + playerHealth.maxDefense;
        }
    }
}
