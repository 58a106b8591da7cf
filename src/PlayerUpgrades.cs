/*
 * Spends and refunds skill points on health, defense and speed upgrades for the player on the same
 * GameObject. Start records the base stats once. Each change recomputes one stat from that base
 * and its upgrade count, writes it to PlayerHealth or PlayerController, stores the remaining
 * points in PlayerPrefs and plays a sound through SoundManager. The static AddPlayerSkillPoint
 * increments the same kind of stored count without an instance.
 */
using UnityEngine;

public class PlayerUpgrades : MonoBehaviour
{
    public PlayerController playerController;
    public PlayerHealth playerHealth;

    public AudioClip upgradeSound;
    public AudioClip downgradeSound;

    public int healthUpgrades = 0;
    public int defenseUpgrades = 0;
    public int speedUpgrades = 0;
    /// <summary>
    /// Each upgrade adds this fraction of the base value, not of the current one, so bonuses grow
    /// linearly: with 0.05 and the cap of 10, a stat tops out at 150% of its base.
    /// </summary>
    public float upgradePercentage = 0.05f;
    public int skillPoints = 0;

    public float baseHealth;
    public float baseDefense;
    public float baseSpeed;

    private const int maxUpgrades = 10;
    
    /// <summary>
    /// Same formula as the Update methods below; for baseHealth 100 and 3 health upgrades it gives
    /// 100 + 100 × 0.05 × 3 = 115.
    /// </summary>
    public float GetCurrentHealth() => baseHealth + (baseHealth * upgradePercentage * healthUpgrades);
    public float GetCurrentDefense() => baseDefense + (baseDefense * upgradePercentage * defenseUpgrades);
    public float GetCurrentSpeed() => baseSpeed + (baseSpeed * upgradePercentage * speedUpgrades);

    void Awake()
    {
        // Replaces any inspector references with the components on this GameObject, so both must
        // live here; Awake runs before Start, which reads from them.
        playerController = GetComponent<PlayerController>();
        playerHealth = GetComponent<PlayerHealth>();
    }

    void Start()
    {
        if (playerController != null && playerHealth != null)
        {
            // Base values are the stats as they stand at Start, so later recalculations multiply
            // these rather than values already raised by upgrades.
            baseSpeed = playerController.speed;
            baseHealth = playerHealth.maxHealth;
            baseDefense = playerHealth.maxDefense;

            Debug.Log($"Valores base inicializados: Velocidad={baseSpeed}, Salud={baseHealth}, Defensa={baseDefense}");
        }
        else
        {
            Debug.LogError("PlayerController o PlayerHealth no están asignados correctamente en el inspector.");
        }
    }

    public void UpgradeHealth()
    {
        // Refuses when the stat is at the cap or the pool is empty; each step moves exactly one
        // point from the pool into the stat.
        if (healthUpgrades < maxUpgrades && skillPoints > 0)
        {
            healthUpgrades++;
            skillPoints--;
            UpdateHealth();
            SavePlayerSkillPoints();
            SoundManager.instance.PlaySingle(upgradeSound);
        }
    }

    public void UpgradeDefense()
    {
        if (defenseUpgrades < maxUpgrades && skillPoints > 0)
        {
            defenseUpgrades++;
            skillPoints--;
            UpdateDefense();
            SavePlayerSkillPoints();
            SoundManager.instance.PlaySingle(upgradeSound);
        }
    }

    public void UpgradeSpeed()
    {
        if (speedUpgrades < maxUpgrades && skillPoints > 0)
        {
            speedUpgrades++;
            skillPoints--;
            UpdateSpeed();
            SavePlayerSkillPoints();
            SoundManager.instance.PlaySingle(upgradeSound);
        }
    }

    public void DowngradeHealth()
    {
        // Downgrades only check the floor of zero, not the cap, and hand the point back to the
        // pool.
        if (healthUpgrades > 0)
        {
            healthUpgrades--;
            skillPoints++;
            UpdateHealth();
            SavePlayerSkillPoints();
            SoundManager.instance.PlaySingle(downgradeSound);
        }
    }

    public void DowngradeDefense()
    {
        if (defenseUpgrades > 0)
        {
            defenseUpgrades--;
            skillPoints++;
            UpdateDefense();
            SavePlayerSkillPoints();
            SoundManager.instance.PlaySingle(downgradeSound);
        }
    }

    public void DowngradeSpeed()
    {
        if (speedUpgrades > 0)
        {
            speedUpgrades--;
            skillPoints++;
            UpdateSpeed();
            SavePlayerSkillPoints();
            SoundManager.instance.PlaySingle(downgradeSound);
        }
    }

    private void UpdateHealth()
    {
        float newHealth = baseHealth * (1 + (healthUpgrades * upgradePercentage));
        // The cast truncates: baseHealth 55 with 1 upgrade gives 57.75, stored as 57.
        playerHealth.maxHealth = (int)newHealth;
    }

    private void UpdateDefense()
    {
        float newDefense = baseDefense * (1 + (defenseUpgrades * upgradePercentage));
        playerHealth.maxDefense = (int)newDefense;
    }

    private void UpdateSpeed()
    {
        float newSpeed = baseSpeed * (1 + (speedUpgrades * upgradePercentage));
        playerController.speed = newSpeed;
    }

    public static void AddPlayerSkillPoint(string playerName)
    {
        // Obtiene el número actual de skill points guardados
        int currentSkillPoints = PlayerPrefs.GetInt(playerName + "_SkillPoints", 0);
        
        // Suma 1
        currentSkillPoints += 1;
        
        // Guarda el nuevo valor
        PlayerPrefs.SetInt(playerName + "_SkillPoints", currentSkillPoints);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns all three stats to their bases and zeroes the pool without refunding spent points,
    /// then saves the zero.
    /// </summary>
    public void resetSkillPoints()
    {
        healthUpgrades = 0;
        defenseUpgrades = 0;
        speedUpgrades = 0;
        skillPoints = 0;
        UpdateHealth();
        UpdateDefense();
        UpdateSpeed();
        SavePlayerSkillPoints();
    }

    private void SavePlayerSkillPoints()
    {
        // The key is the controller's name plus "_SkillPoints", the same form AddPlayerSkillPoint
        // builds from a player name.
        PlayerPrefs.SetInt(playerController.name + "_SkillPoints", skillPoints);
        PlayerPrefs.Save();
    }

    
}
