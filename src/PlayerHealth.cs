/*
 * Tracks the player's health and a defense pool that absorbs damage first, as a singleton kept
 * across scene loads. Damage, heals and shield gains each play a sound and flash a material. When
 * health reaches zero or below, PlayerDeath is raised for listeners.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    public static PlayerHealth Instance;

    [SerializeField] private FlashEffect flashEffect;
    [SerializeField] private Material damageFlashEffect;
    [SerializeField] private Material healFlashEffect;
    [SerializeField] private Material shieldFlashEffect;

    [Header("Sound effects")]
    public AudioClip healSfx;
    public AudioClip shieldSfx;
    public AudioClip damageSfx;
    public AudioClip deathSfx;
    public AudioClip powerupSfx;

    public int currentHealth;
    public int maxHealth = 100;
    public int currentDefense;
    public int maxDefense = 100;

    public event EventHandler PlayerDeath;

    void Awake()
    {
        // The first instance becomes Instance and survives scene loads; any later copy destroys
        // its own GameObject.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        currentHealth = maxHealth;
        currentDefense = maxDefense;
    }

    public void TakeDamage(int amount)
    {   
        if (currentDefense > 0)
        {
            // For example, defense 30 and damage 50 pass 20 to health and clamp defense to 0,
            // while damage 10 leaves defense at 20 and health untouched.
            int remainingDamage = amount - currentDefense;
            currentDefense-=amount;
            SoundManager.instance.RandomizeSfx(damageSfx);
            flashEffect.Flash(damageFlashEffect);
            if (currentDefense < 0)
            {
                currentDefense = 0;
            }
            if (remainingDamage > 0)
            {
                currentHealth -= remainingDamage;
            }
        }
        else
        {
            currentHealth -= amount;
            SoundManager.instance.RandomizeSfx(damageSfx);
            flashEffect.Flash(damageFlashEffect);
        }
        // This check runs on every hit, so PlayerDeath fires again for each hit taken while health
        // stays at or below zero.
        if (currentHealth <= 0)
        {   
            SoundManager.instance.PlaySingle(deathSfx);
            PlayerDeath?.Invoke(this, EventArgs.Empty);
        }
    }

    public void Heal(int amount)
    {
        currentHealth += amount;
        SoundManager.instance.PlaySingle(healSfx);
        flashEffect.Flash(healFlashEffect);
        // Overflow is clamped after the flash, so healing at full health still plays the sound and
        // effect.
        if(currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
    }

    public void GainDefense(int amount)
    {
        currentDefense += amount;
        SoundManager.instance.PlaySingle(shieldSfx);
        flashEffect.Flash(shieldFlashEffect);
        if(currentDefense > maxDefense)
        {
            currentDefense = maxDefense;
        }
    }

    /// <summary>
    /// Raises the cap and current health by the same amount, so the gap to the maximum is
    /// unchanged.
    /// </summary>
    public void HealthBuff(int amount)
    {
        maxHealth += amount;
        currentHealth += amount;
        SoundManager.instance.PlaySingle(powerupSfx);
        Debug.Log("Health increased to: " + maxHealth);
    }
    public void DefenseBuff(int amount)
    {
        maxDefense += amount;
        currentDefense += amount;
        SoundManager.instance.PlaySingle(powerupSfx);
        Debug.Log("Defense increased to: " + maxDefense);
    }
}
