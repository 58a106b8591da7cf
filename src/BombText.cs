using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD counter of the player's bombs, redrawn every frame.
/// </summary>
public class BombText : MonoBehaviour
{
    public Text bombText;

    private PlayerController player;

    public void SetPlayer(PlayerController playerController)
    {
        player = playerController;
    }

    void Update()
    {
        if (player != null)
        {
            bombText.text = player.bombs.ToString();
        }
    }
}
