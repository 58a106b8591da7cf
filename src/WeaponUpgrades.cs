/*
 * Spends and refunds skill points on damage, fire rate and bullet speed for the PlayerWeapon1 on
 * the same GameObject. Start records the base values from the weapon and its bullet prefab. Each
 * change recomputes one value from its base and upgrade count, writes it to the weapon or the
 * bullet prefab, saves the remaining points to PlayerPrefs and plays a sound. The static
 * AddWeaponSkillPoint increments a stored count by weapon name.
 */
using UnityEngine;

public class WeaponUpgrades : MonoBehaviour
{
    public PlayerWeapon1 playerWeapon;

    public AudioClip upgradeSound;
    public AudioClip downgradeSound;

    public int damageUpgrades = 0;
    public int fireRateUpgrades = 0;
    public int bulletSpeedUpgrades = 0;
    /// <summary>
    /// Each upgrade adds this share of the base value, so damage and bullet speed reach 150% of
    /// base at 10 upgrades.
    /// </summary>
    public float upgradePercentage = 0.05f;
    public int skillPoints = 0;

    public float baseDamage;
    public float baseFireRate;
    public float baseBulletSpeed;

    private const int maxUpgrades = 10;

    public float GetCurrentDamage() => baseDamage + (baseDamage * upgradePercentage * damageUpgrades);
    /// <summary>
    /// Fire rate is the delay between shots, so upgrades divide it: a base of 0.2 with 4 upgrades
    /// gives 0.2 / 1.2 ≈ 0.167 s.
    /// </summary>
    public float GetCurrentFireRate() => baseFireRate / (1 + (fireRateUpgrades * upgradePercentage));
    public float GetCurrentBulletSpeed() => baseBulletSpeed + (baseBulletSpeed * upgradePercentage * bulletSpeedUpgrades);

    void Awake()
    {
        playerWeapon = GetComponent<PlayerWeapon1>();
    }

    void Start()
    {
        if (playerWeapon != null)
        {
            // Read at Start, so these are the values before any upgrade, and all later
            // recalculation works from them.
            baseDamage = playerWeapon.damage;
            baseFireRate = playerWeapon.fireRate;
            Bullet bulletPrefab = playerWeapon.bulletPrefab.GetComponent<Bullet>();
            baseBulletSpeed = bulletPrefab.speed;

            Debug.Log($"Valores base inicializados: baseDamage={baseDamage}, baseFireRate={baseFireRate}, baseBulletSpeed={baseBulletSpeed}");
        }
        else
        {
            Debug.LogError("PlayerWeapon está asignado correctamente en el inspector.");
        }
    }

    public void UpgradeDamage()
    {
        // Blocks at 10 upgrades or an empty pool; otherwise one point moves from the pool into the
        // stat.
        if (damageUpgrades < maxUpgrades && skillPoints > 0)
        {
            damageUpgrades++;
            skillPoints--;
            UpdateDamage();
            SaveWeaponSkillPoints();
            SoundManager.instance.PlaySingle(upgradeSound);
        }
    }

    public void UpgradeFireRate()
    {
        if (fireRateUpgrades < maxUpgrades && skillPoints > 0)
        {
            fireRateUpgrades++;
            skillPoints--;
            UpdateFireRate();
            SaveWeaponSkillPoints();
            SoundManager.instance.PlaySingle(upgradeSound);
        }
    }

     public void UpgradeBulletSpeed()
    {
        if (bulletSpeedUpgrades < maxUpgrades && skillPoints > 0)
        {
            bulletSpeedUpgrades++;
            skillPoints--;
            UpdateBulletSpeed();
            SaveWeaponSkillPoints();
            SoundManager.instance.PlaySingle(upgradeSound);
        }
    }

    public void DowngradeDamage()
    {
        // Only a floor of zero applies here, and the point goes back to the pool.
        if (damageUpgrades > 0)
        {
            damageUpgrades--;
            skillPoints++;
            UpdateDamage();
            SaveWeaponSkillPoints();
            SoundManager.instance.PlaySingle(downgradeSound);
        }
    }

    public void DowngradeFireRate()
    {
        if (fireRateUpgrades > 0)
        {
            fireRateUpgrades--;
            skillPoints++;
            UpdateFireRate();
            SaveWeaponSkillPoints();
            SoundManager.instance.PlaySingle(downgradeSound);
        }
    }

    public void DowngradeBulletSpeed()
    {
        if (bulletSpeedUpgrades > 0)
        {
            bulletSpeedUpgrades--;
            skillPoints++;
            UpdateBulletSpeed();
            SaveWeaponSkillPoints();
            SoundManager.instance.PlaySingle(downgradeSound);
        }
    }

    private void UpdateDamage()
    {
        float newDamage = baseDamage * (1 + (damageUpgrades * upgradePercentage));
        Bullet bulletPrefab = playerWeapon.bulletPrefab.GetComponent<Bullet>();
        bulletPrefab.bulletDamage = newDamage;
    }

    private void UpdateFireRate()
    {
        // At the cap of 10 with 0.05, the delay is base / 1.5, so 0.3 s becomes 0.2 s.
        float newFireRate = baseFireRate / (1 + (fireRateUpgrades * upgradePercentage));
        playerWeapon.fireRate = newFireRate;
    }

    private void UpdateBulletSpeed()
    {
        float newBulletSpeed = baseBulletSpeed * (1 + (bulletSpeedUpgrades * upgradePercentage));
        Bullet bulletPrefab = playerWeapon.bulletPrefab.GetComponent<Bullet>();
        // Speed is set on the prefab, so it reaches bullets instantiated after the change, not
        // those already in flight.
        bulletPrefab.speed = newBulletSpeed;
    }

    public static void AddWeaponSkillPoint(string weaponName)
    {
        // Obtiene el número actual de skill points guardados
        int currentSkillPoints = PlayerPrefs.GetInt(weaponName + "_SkillPoints", 0);
        
        // Suma 1
        currentSkillPoints += 1;
        
        // Guarda el nuevo valor
        PlayerPrefs.SetInt(weaponName + "_SkillPoints", currentSkillPoints);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Zeroes the counts and the pool without refunding, restores the base values, then saves the
    /// zero.
    /// </summary>
    public void resetSkillPoints()
    {
        damageUpgrades = 0;
        fireRateUpgrades = 0;
        bulletSpeedUpgrades = 0;
        skillPoints = 0;
        UpdateDamage();
        UpdateFireRate();
        UpdateBulletSpeed();
        SaveWeaponSkillPoints();
    }

    private void SaveWeaponSkillPoints()
    {
        // playerWeapon.name is PlayerWeapon1's own serialized field, so the key is that string
        // plus "_SkillPoints", the same form AddWeaponSkillPoint builds.
        PlayerPrefs.SetInt(playerWeapon.name + "_SkillPoints", skillPoints);
        PlayerPrefs.Save();
    }

    
}
