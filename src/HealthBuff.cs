/*
 * Power-up effect that heals the target by amount and does nothing when current health already
 * equals or exceeds max.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Powerups/HealthBuff")]
public class HealthBuff : PowerupEffect
{
    public int amount = 20;

    public override void Apply(GameObject target)
    {
        if (target.GetComponent<PlayerHealth>().currentHealth < target.GetComponent<PlayerHealth>().maxHealth)
        {
            target.GetComponent<PlayerHealth>().Heal(amount);
        }
    }
}
