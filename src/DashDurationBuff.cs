/*
 * Power-up effect passing amount (1.3 by default) to the target PlayerController's
 * increaseDashDuration, so the target must carry that component.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Powerups/DashDurationBuff")]
public class DashDurationBuff : PowerupEffect
{
    public float amount = 1.3f;

    public override void Apply(GameObject target)
    {
        target.GetComponent<PlayerController>().increaseDashDuration(amount);
    }
}
