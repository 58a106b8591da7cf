/*
 * Base asset for pickup effects, where each subclass applies itself to the player object that
 * touched the pickup.
 */
using UnityEngine;

public abstract class PowerupEffect : ScriptableObject
{
    public string powerupName;
    public string powerupDescription;

    public abstract void Apply(GameObject target);
}
