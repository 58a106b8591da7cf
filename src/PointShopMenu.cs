/*
 * Sells stat upgrades paid for with points held in BGamesWebAux. Each purchase checks that the
 * chosen dimension holds at least the cost of 1, then applies the upgrade to every entry in
 * GameManager.Instance.characters or weapons. It then sets the status text, subtracts the cost
 * locally, refreshes that dimension's label, and calls loadBGInfo.PostPoints with the dimension
 * index and cost. The indexes match BGamesData.SetPoints: 0 social, 1 physical, 2 affective, 3
 * cognitive, 4 linguistic. Physical pays for dash cooldown, speed and bombs; cognitive for dash
 * duration; linguistic for damage and fire rate; social for bomb radius; affective for health and
 * defense.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointShopMenu : MonoBehaviour
{
    public GameObject pointShopMenu;
    public Text social;
    public Text physical;
    public Text affective;
    public Text cognitive;
    public Text linguistic;
    public Text status;
    public LoadBGInfo loadBGInfo;

    public AudioClip upgradeSound;

    /// <summary>
    /// Needs a physical balance of at least 1, so a balance of 1 goes through and leaves 0. Passes
    /// 0.8 to reduceDashCooldown on each character and plays no sound.
    /// </summary>
    public void dashCooldownUpgrade()
    {
        float upgrade = 0.8f;
        int cost = 1;
        // The check reads BGamesWebAux, not BGamesData, so only the balances in the web store
        // decide whether a purchase is allowed.
        if (BGamesWebAux.GetWEB_PhysicalPoints() >= cost)
        {
            foreach (Characters character in GameManager.Instance.characters) {
                PlayerController tempPlayer = character.playableCharacter.GetComponent<PlayerController>();
                string tempPlayerName = tempPlayer.name;

                if (tempPlayer != null)
                {
                    tempPlayer.reduceDashCooldown(upgrade);
                }
            }
            status.text = "Upgrade purchased";

            // The balance is written back locally before PostPoints runs, so the label and the
            // next affordability check see the reduced value at once.
            int updatedPoints = BGamesWebAux.GetWEB_PhysicalPoints() - cost;
            BGamesWebAux.SetWEB_physicalpoints(updatedPoints);
            physical.text = "Physical = " + updatedPoints.ToString();
            // Index 1 pairs with the physical balance checked and reduced above, following the
            // SetPoints numbering.
            loadBGInfo.PostPoints(1, cost);
        } else {
            // When the balance is short nothing is changed and PostPoints is not called, so a
            // balance of 0 leaves every stat as it was.
            status.text = "Not enough points to buy this upgrade";
        }
    }

    /// <summary>
    /// Costs one cognitive point and passes 1.2 to increaseDashDuration for each character; no
    /// sound plays.
    /// </summary>
    public void dashDurationUpgrade()
    {
        float upgrade = 1.2f;
        int cost = 1;
        if (BGamesWebAux.GetWEB_CognitivePoints() >= cost)
        {
            foreach (Characters character in GameManager.Instance.characters) {
                PlayerController tempPlayer = character.playableCharacter.GetComponent<PlayerController>();
                string tempPlayerName = tempPlayer.name;

                if (tempPlayer != null)
                {
                    tempPlayer.increaseDashDuration(upgrade);
                }
            }
            status.text = "Upgrade purchased";

            int updatedPoints = BGamesWebAux.GetWEB_CognitivePoints() - cost;

            BGamesWebAux.SetWEB_Cognitivepoints(updatedPoints);
            cognitive.text = "Cognitive = " + updatedPoints.ToString();
            loadBGInfo.PostPoints(3, cost);
        } else {
            status.text = "Not enough points to buy this upgrade";
        }
    }

    /// <summary>
    /// Multiplies bulletDamage on the Bullet component of each weapon's bulletPrefab by 1.1, so
    /// damage 10 becomes 11, then 12.1 after a second purchase. The change is made on the object
    /// that bulletPrefab references, not on a weapon component.
    /// </summary>
    public void weaponDamageUpgrade()
    {
        //get player weapon
        float upgrade = 1.1f;
        int cost = 1;
        if (BGamesWebAux.GetWEB_LinguisticPoints() >= cost)
        {
            foreach(Weapons weapon in GameManager.Instance.weapons) {
                PlayerWeapon1 tempWeapon = weapon.playableWeapon.GetComponent<PlayerWeapon1>();
                Bullet bullet = tempWeapon.bulletPrefab.GetComponent<Bullet>();
                string tempWeaponName = tempWeapon.name;

                if (tempWeapon != null)
                {
                    bullet.bulletDamage = bullet.bulletDamage * upgrade;
                    Debug.Log("bullet damage increased to " + bullet.bulletDamage);
                }
            }
            // The sound plays after all weapons are updated and before the balance is reduced;
            // SoundManager.instance must exist at this point.
            SoundManager.instance.PlaySingle(upgradeSound);
            status.text = "Upgrade purchased";
            
            int updatedPoints = BGamesWebAux.GetWEB_LinguisticPoints() - cost;
            BGamesWebAux.SetWEB_Linguisticpoints(updatedPoints);
            linguistic.text = "Linguistic = " + updatedPoints.ToString();
            loadBGInfo.PostPoints(4, cost);
        } else {
            status.text = "Not enough points to buy this upgrade";
        }
    }

    /// <summary>
    /// Costs one social point. For each character, increaseRadius(1.15) is called on the PlayerBomb
    /// found on its bombPrefab, which changes the referenced object rather than a character
    /// component.
    /// </summary>
    public void bombRadiusUpgrade()
    {
        float upgrade = 1.15f;
        int cost = 1;
        if (BGamesWebAux.GetWEB_SocialPoints() >= cost)
        {
            foreach (Characters character in GameManager.Instance.characters) {
                PlayerController tempPlayer = character.playableCharacter.GetComponent<PlayerController>();
                PlayerBomb tempBomb = tempPlayer.bombPrefab.GetComponent<PlayerBomb>();
                string tempPlayerName = tempPlayer.name;

                if (tempPlayer != null)
                {
                    tempBomb.increaseRadius(upgrade);
                }
            }
            status.text = "Upgrade purchased";
            
            int updatedPoints = BGamesWebAux.GetWEB_SocialPoints() - cost;
            BGamesWebAux.SetWEB_socialpoints(updatedPoints);
            social.text = "Social = " + updatedPoints.ToString();
            loadBGInfo.PostPoints(0, cost);
        } else {
            status.text = "Not enough points to buy this upgrade";
        }
    }

    /// <summary>
    /// Adds a flat 15 to maxHealth on each character's PlayerHealth, so 100 becomes 115; characters
    /// without that component are skipped. The current health value is not touched here.
    /// </summary>
    public void maxHealthUpgrade()
    {
        int upgrade = 15;
        int cost = 1;
        if (BGamesWebAux.GetWEB_AffectivePoints() >= cost)
        {
            foreach (Characters character in GameManager.Instance.characters) {
                PlayerController tempPlayer = character.playableCharacter.GetComponent<PlayerController>();
                PlayerHealth tempHealth = character.playableCharacter.GetComponent<PlayerHealth>();
                string tempPlayerName = tempPlayer.name;

                if (tempHealth != null)
                {
                    tempHealth.maxHealth = tempHealth.maxHealth + upgrade;
                }
            }
            SoundManager.instance.PlaySingle(upgradeSound);
            status.text = "Upgrade purchased";

            int updatedPoints = BGamesWebAux.GetWEB_AffectivePoints() - cost;
            BGamesWebAux.SetWEB_Affectivepoints(updatedPoints);
            affective.text = "Affective = " + updatedPoints.ToString();
            loadBGInfo.PostPoints(2, cost);
        } else {
            status.text = "Not enough points to buy this upgrade";
        }
    }

    /// <summary>
    /// Multiplies speed by 1.15 on each purchase, so the upgrade compounds: 5 becomes 5.75, then
    /// 6.6125 after a second purchase.
    /// </summary>
    public void speedUpgrade()
    {
        float upgrade = 1.15f;
        int cost = 1;
        if (BGamesWebAux.GetWEB_PhysicalPoints() >= cost)
        {
            foreach (Characters character in GameManager.Instance.characters) {
                PlayerController tempPlayer = character.playableCharacter.GetComponent<PlayerController>();
                string tempPlayerName = tempPlayer.name;

                if (tempPlayer != null)
                {
                    tempPlayer.speed = tempPlayer.speed * upgrade;   
                }
            }
            SoundManager.instance.PlaySingle(upgradeSound);
            status.text = "Upgrade purchased";
            
            int updatedPoints = BGamesWebAux.GetWEB_PhysicalPoints() - cost;
            BGamesWebAux.SetWEB_physicalpoints(updatedPoints);
            physical.text = "Physical = " + updatedPoints.ToString();
            loadBGInfo.PostPoints(1, cost);
        } else {
            status.text = "Not enough points to buy this upgrade";
        }
    }
    /// <summary>
    /// Draws on the same affective balance as maxHealthUpgrade and adds a flat 15 to maxDefense, so
    /// the two upgrades compete for those points.
    /// </summary>
    public void maxDefenseUpgrade()
    {
        int upgrade = 15;
        int cost = 1;
        if (BGamesWebAux.GetWEB_AffectivePoints() >= cost)
        {
            foreach (Characters character in GameManager.Instance.characters) {
                PlayerController tempPlayer = character.playableCharacter.GetComponent<PlayerController>();
                PlayerHealth tempHealth = character.playableCharacter.GetComponent<PlayerHealth>();
                string tempPlayerName = tempPlayer.name;

                if (tempHealth != null)
                {
                    tempHealth.maxDefense = tempHealth.maxDefense + upgrade;
                }
            }
            SoundManager.instance.PlaySingle(upgradeSound);

            status.text = "Upgrade purchased";
            
            int updatedPoints = BGamesWebAux.GetWEB_AffectivePoints() - cost;
            BGamesWebAux.SetWEB_Affectivepoints(updatedPoints);
            affective.text = "Affective = " + updatedPoints.ToString();
            loadBGInfo.PostPoints(2, cost);
        } else {
            status.text = "Not enough points to buy this upgrade";
        }
    }

    /// <summary>
    /// Adds one to each character's bombs count per purchase, drawing on the physical balance
    /// shared with the dash cooldown and speed upgrades.
    /// </summary>
    public void increaseBombs()
    {
        int upgrade = 1;
        int cost = 1;
        if (BGamesWebAux.GetWEB_PhysicalPoints() >= cost)
        {
            foreach (Characters character in GameManager.Instance.characters) {
                PlayerController tempPlayer = character.playableCharacter.GetComponent<PlayerController>();
                string tempPlayerName = tempPlayer.name;

                if (tempPlayer != null)
                {
                    tempPlayer.bombs = tempPlayer.bombs + upgrade;   
                }
            }
            SoundManager.instance.PlaySingle(upgradeSound);
            status.text = "Upgrade purchased";
            
            int updatedPoints = BGamesWebAux.GetWEB_PhysicalPoints() - cost;

            BGamesWebAux.SetWEB_physicalpoints(updatedPoints);
            physical.text = "Physical = " + updatedPoints.ToString();
            loadBGInfo.PostPoints(1, cost);
        } else {
            status.text = "Not enough points to buy this upgrade";
        }
    }

    /// <summary>
    /// Multiplies fireRate by 0.9 on each weapon's PlayerWeapon1, so 0.5 becomes 0.45, and repeated
    /// purchases compound the same way.
    /// </summary>
    public void fireRateUpgrade()
    {
        float upgrade = 0.9f;
        int cost = 1;
        if (BGamesWebAux.GetWEB_LinguisticPoints() >= cost)
        {
            foreach (Weapons weapon in GameManager.Instance.weapons) {
                PlayerWeapon1 tempWeapon = weapon.playableWeapon.GetComponent<PlayerWeapon1>();
                string tempWeaponName = tempWeapon.name;

                if (tempWeapon != null)
                {
                    tempWeapon.fireRate = tempWeapon.fireRate * upgrade;  
                }
            }
            SoundManager.instance.PlaySingle(upgradeSound);
            status.text = "Upgrade purchased";
            
            int updatedPoints = BGamesWebAux.GetWEB_LinguisticPoints() - cost;
            BGamesWebAux.SetWEB_Linguisticpoints(updatedPoints);
            linguistic.text = "Linguistic = " + updatedPoints.ToString();
            loadBGInfo.PostPoints(4, cost);
        } else {
            status.text = "Not enough points to buy this upgrade";
        }
    }
}
