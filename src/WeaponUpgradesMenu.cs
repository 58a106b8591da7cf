using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Menu for browsing weapons and spending or refunding skill points on damage, fire rate and bullet
/// speed upgrades.
/// </summary>
public class WeaponUpgradesMenu : MonoBehaviour
{
    private GameObject weapon;
    private WeaponUpgrades weaponUpgrades;
    private int index;

    public Button damageButton;
    public Button fireRateButton;
    public Button bulletSpeedButton;
    public Button damageDowngradeButton;
    public Button fireRateDowngradeButton;
    public Button bulletSpeedDowngradeButton;

    [SerializeField] private Image image;
    [SerializeField] private Text name;
    [SerializeField] private Text stats;
    [SerializeField] private Text skillPointsText; // Text to display the available skill points
    [SerializeField] private Text damageBonusText; // Text to display the damage bonus
    [SerializeField] private Text fireRateBonusText; // Text to display the fire rate bonus
    [SerializeField] private Text bulletSpeedBonusText; // Text to display the bullet speed bonus

    private GameManager gameManager;

    void Start()
    {
        gameManager = GameManager.Instance;
        // A stored index beyond the weapon list falls back to the first weapon; a missing key
        // reads as 0.
        index = PlayerPrefs.GetInt("WeaponIndex");
        if (index > gameManager.weapons.Count - 1)
        {
            index = 0;
        }

        // Must run before Update so weaponUpgrades is assigned.
        ChangeScreen();
    }

    /// <summary>
    /// Redrawn every frame so point changes made elsewhere, such as resetPoints, appear
    /// immediately.
    /// </summary>
    void Update()
    {
        // Ensure weaponUpgrades is assigned
        if (weaponUpgrades != null)
        {
            // Update the skill points text every frame
            skillPointsText.text = string.Format("Skill Points: {0}", weaponUpgrades.skillPoints);

            // Update the bonus texts
            UpdateBonusTexts();

            // Update the stats text
            UpdateStatsText();
        }
    }

    /// <summary>
    /// Requires a weapon to have been shown; weaponUpgrades is null until ChangeScreen has run.
    /// </summary>
    public void resetPoints()
    {
        weaponUpgrades.resetSkillPoints();
    }

    void ChangeScreen()
    {
        // Saves the selection so the next visit opens on the same weapon.
        PlayerPrefs.SetInt("WeaponIndex", index);
        image.sprite = gameManager.weapons[index].image;
        name.text = gameManager.weapons[index].name;
        weapon = gameManager.weapons[index].playableWeapon;
        // The upgrades read here live on the weapon's prefab object, so the menu edits that
        // object's component directly.
        weaponUpgrades = weapon.GetComponent<WeaponUpgrades>();
        // Points earned in runs are saved under the weapon's name; the menu reads them back.
        weaponUpgrades.skillPoints = PlayerPrefs.GetInt(weaponUpgrades.playerWeapon.name + "_SkillPoints", weaponUpgrades.skillPoints);
        UpdateStatsText();
        UpdateBonusTexts(); // Update the bonus texts
        // Clearing before adding keeps exactly one handler per button; without it clicks would
        // apply once per weapon visited.
        ClearListeners();
        AssignListeners();
    }

    void UpdateStatsText()
    {
        stats.text = "Damage: " + weaponUpgrades.GetCurrentDamage().ToString() +
                     "\nFire Rate: " + weaponUpgrades.GetCurrentFireRate().ToString() +
                     "\nBullet speed: " + weaponUpgrades.GetCurrentBulletSpeed().ToString();
    }

    void UpdateBonusTexts()
    {
        // Damage and bullet speed show as gains; for example 2 upgrades at 0.1 give "+20%".
        damageBonusText.text = string.Format("+{0}%", weaponUpgrades.damageUpgrades * weaponUpgrades.upgradePercentage * 100);
        // Fire rate is shown with a minus sign, unlike the other two bonuses.
        fireRateBonusText.text = string.Format("-{0}%", weaponUpgrades.fireRateUpgrades * weaponUpgrades.upgradePercentage * 100);
        bulletSpeedBonusText.text = string.Format("+{0}%", weaponUpgrades.bulletSpeedUpgrades * weaponUpgrades.upgradePercentage * 100);
    }

    void ClearListeners()
    {
        damageButton.onClick.RemoveAllListeners();
        fireRateButton.onClick.RemoveAllListeners();
        bulletSpeedButton.onClick.RemoveAllListeners();
        damageDowngradeButton.onClick.RemoveAllListeners();
        fireRateDowngradeButton.onClick.RemoveAllListeners();
        bulletSpeedDowngradeButton.onClick.RemoveAllListeners();
    }

    void AssignListeners()
    {
        // Handlers read the weaponUpgrades field at click time, so they act on the weapon
        // currently shown.
        damageButton.onClick.AddListener(() =>
        {
            weaponUpgrades.UpgradeDamage();
            UpdateStatsText(); // Update the stats text after upgrading

        });
        fireRateButton.onClick.AddListener(() =>
        {
            weaponUpgrades.UpgradeFireRate();
            UpdateStatsText(); // Update the stats text after upgrading

        });
        bulletSpeedButton.onClick.AddListener(() =>
        {
            weaponUpgrades.UpgradeBulletSpeed();
            UpdateStatsText(); // Update the stats text after upgrading

        });
        damageDowngradeButton.onClick.AddListener(() =>
        {
            weaponUpgrades.DowngradeDamage();
            UpdateStatsText(); // Update the stats text after downgrading

        });
        fireRateDowngradeButton.onClick.AddListener(() =>
        {
            weaponUpgrades.DowngradeFireRate();
            UpdateStatsText(); // Update the stats text after downgrading

        });
        bulletSpeedDowngradeButton.onClick.AddListener(() =>
        {
            weaponUpgrades.DowngradeBulletSpeed();
            UpdateStatsText(); // Update the stats text after downgrading

        });
    }

    /// <summary>
    /// Wraps from the last weapon back to the first.
    /// </summary>
    public void NextWeapon()
    {
        if (index == gameManager.weapons.Count - 1)
        {
            index = 0;
        }
        else
        {
            index++;
        }
        ChangeScreen();
    }

    /// <summary>
    /// Wraps from the first weapon to the last.
    /// </summary>
    public void PreviousWeapon()
    {
        if (index == 0)
        {
            index = gameManager.weapons.Count - 1;
        }
        else
        {
            index--;
        }
        ChangeScreen();
    }
}
