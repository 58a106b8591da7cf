/*
 * Power-up effect passing amount to PlayerHealth.DefenseBuff, with no check on current defense,
 * unlike ShieldBuff.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Powerups/ShieldPowerup")]
public class ShieldPowerup : PowerupEffect
{
    public int amount = 25;

    public override void Apply(GameObject target)
    {

        target.GetComponent<PlayerHealth>().DefenseBuff(amount);
    }
}
