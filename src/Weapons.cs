/*
 * Editor-created data asset holding a weapon's prefab, sprite, display name and base damage, fire
 * rate and bullet speed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewWeapon", menuName = "Weapons")]
public class Weapons : ScriptableObject
{
    public GameObject playableWeapon;
    public Sprite image;
    public new string name;
    public float damage;
    public float fireRate;
    public float bulletSpeed;
}
