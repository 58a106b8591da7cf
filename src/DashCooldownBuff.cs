/*
 * Power-up effect passing amount (0.75 by default) to the target PlayerController's
 * reduceDashCooldown, so the target must carry that component.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Powerups/DashCooldownBuff")]
public class DashCooldownBuff : PowerupEffect
{
    public float amount = 0.75f;

    public override void Apply(GameObject target)
    {
        target.GetComponent<PlayerController>().reduceDashCooldown(amount);
    }
}
