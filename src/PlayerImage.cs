using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD portrait of the character being played.
/// </summary>
public class PlayerImage : MonoBehaviour
{
    public Image playerImage;

    public void SetPlayer(Sprite sprite)
    {
        playerImage.sprite = sprite;
    }
}
