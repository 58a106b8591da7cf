/*
 * Power-up effect that calls increaseRadius with amount on the PlayerBomb of the object in the
 * target's PlayerController.bombPrefab, not on any bomb already placed. At the first missing link
 * (controller, prefab or script) it logs a warning and changes nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Powerups/BombRadiusBuff")]
public class BombRadiusBuff : PowerupEffect
{
    /// <summary>
    /// Passed as is to increaseRadius, and PlayerBomb decides how 1.15 is applied.
    /// </summary>
    public float amount = 1.15f;

    public override void Apply(GameObject target)
    {
        PlayerController playerController = target.GetComponent<PlayerController>();
        if (playerController != null)
        {
            GameObject bombPrefab = playerController.bombPrefab;
            if (bombPrefab != null)
            {
                PlayerBomb bombScript = bombPrefab.GetComponent<PlayerBomb>();
                if (bombScript != null)
                {
                    bombScript.increaseRadius(amount);
                }
                else
                {
                    Debug.LogWarning("El prefab de la bomba no tiene un script PlayerBomb.");
                }
            }
            else
            {
                Debug.LogWarning("El prefab de la bomba no está asignado en el PlayerController.");
            }
        }
        else
        {
            Debug.LogWarning("El target no tiene un PlayerController.");
        }
    }
}
