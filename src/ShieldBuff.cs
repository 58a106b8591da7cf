/*
 * Power-up effect adding amount of defense to the target, doing nothing once current defense
 * already reaches max.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Powerups/ShieldBuff")]
public class ShieldBuff : PowerupEffect
{
    public int amount = 20;

    public override void Apply(GameObject target)
    {
        if (target.GetComponent<PlayerHealth>().currentDefense < target.GetComponent<PlayerHealth>().maxDefense)
        {
            target.GetComponent<PlayerHealth>().GainDefense(amount);
        }
    }
}
