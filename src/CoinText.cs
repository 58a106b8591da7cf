using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD counter of the player's coins, redrawn every frame from the player that StartPlayer or
/// PlayerSpawn hands in.
/// </summary>
public class CoinText : MonoBehaviour
{
    public Text coinText;

    private PlayerController player;

    public void SetPlayer(PlayerController playerController)
    {
        player = playerController;
    }

    void Update()
    {
        if (player != null)
        {
            coinText.text = player.coins.ToString();
        }
    }
}
