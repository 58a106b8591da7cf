/*
 * Power-up effect passing amount to PlayerHealth.HealthBuff, with no check on current health,
 * unlike HealthBuff.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Powerups/HealthPowerup")]
public class HealthPowerup : PowerupEffect
{
    public int amount = 25;

    public override void Apply(GameObject target)
    {

        target.GetComponent<PlayerHealth>().HealthBuff(amount);
    }
}
