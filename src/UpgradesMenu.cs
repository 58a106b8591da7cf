using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Menu for browsing playable characters and spending or refunding skill points on their health,
/// defense and speed upgrades.
/// </summary>
public class UpgradesMenu : MonoBehaviour
{
    private GameObject player;
    private PlayerUpgrades playerUpgrades;
    private int index;

    public Button healthButton;
    public Button defenseButton;
    public Button speedButton;
    public Button healthDowngradeButton;
    public Button defenseDowngradeButton;
    public Button speedDowngradeButton;

    [SerializeField] private Image image;
    [SerializeField] private Text name;
    [SerializeField] private Text stats;
    [SerializeField] private Text skillPointsText; // Text to display the available skill points
    [SerializeField] private Text healthBonusText; // Text to display the health bonus
    [SerializeField] private Text defenseBonusText; // Text to display the defense bonus
    [SerializeField] private Text speedBonusText; // Text to display the speed bonus

    private GameManager gameManager;

    void Start()
    {
        gameManager = GameManager.Instance;
        // A stored index beyond the list (for example after characters were removed) falls back to
        // the first character; a missing key reads as 0.
        index = PlayerPrefs.GetInt("PlayerIndex");
        if (index > gameManager.characters.Count - 1)
        {
            index = 0;
        }

        // Start must run ChangeScreen so playerUpgrades is assigned before Update draws anything.
        ChangeScreen();
    }

    /// <summary>
    /// Texts are redrawn every frame, so point changes made elsewhere, such as resetPoints, show
    /// without an explicit refresh.
    /// </summary>
    void Update()
    {
        // Ensure playerUpgrades is assigned
        if (playerUpgrades != null)
        {
            // Update the skill points text every frame
            skillPointsText.text = string.Format("Skill Points: {0}", playerUpgrades.skillPoints);

            // Update the bonus texts
            UpdateBonusTexts();

            // Update the stats text
            UpdateStatsText();
        }
    }

    /// <summary>
    /// Requires a character to have been shown; playerUpgrades is null until ChangeScreen has run.
    /// </summary>
    public void resetPoints()
    {
        playerUpgrades.resetSkillPoints();
    }

    void ChangeScreen()
    {
        // Saves the selection so the next visit to this menu opens on the same character.
        PlayerPrefs.SetInt("PlayerIndex", index);
        image.sprite = gameManager.characters[index].image;
        name.text = gameManager.characters[index].name;
        player = gameManager.characters[index].playableCharacter;
        // The upgrades read here live on the character's prefab object, so the menu edits that
        // object's component directly.
        playerUpgrades = player.GetComponent<PlayerUpgrades>();
        // Points earned in runs are saved under the character's name; the menu reads them back.
        playerUpgrades.skillPoints = PlayerPrefs.GetInt(playerUpgrades.playerController.name + "_SkillPoints", playerUpgrades.skillPoints);
        UpdateStatsText();
        UpdateBonusTexts(); // Update the bonus texts
        // Listeners must be cleared before adding, otherwise each switch would stack another
        // handler and one click would upgrade once per character visited.
        ClearListeners();
        AssignListeners();
    }

    void UpdateStatsText()
    {
        stats.text = "Health: " + playerUpgrades.GetCurrentHealth().ToString() +
                     "\nDefense: " + playerUpgrades.GetCurrentDefense().ToString() +
                     "\nSpeed: " + playerUpgrades.GetCurrentSpeed().ToString();
    }

    void UpdateBonusTexts()
    {
        // Shows the total bonus as a percentage; for example 3 upgrades at 0.05 give "+15%".
        healthBonusText.text = string.Format("+{0}%", playerUpgrades.healthUpgrades * playerUpgrades.upgradePercentage * 100);
        defenseBonusText.text = string.Format("+{0}%", playerUpgrades.defenseUpgrades * playerUpgrades.upgradePercentage * 100);
        speedBonusText.text = string.Format("+{0}%", playerUpgrades.speedUpgrades * playerUpgrades.upgradePercentage * 100);
    }

    void ClearListeners()
    {
        healthButton.onClick.RemoveAllListeners();
        defenseButton.onClick.RemoveAllListeners();
        speedButton.onClick.RemoveAllListeners();
        healthDowngradeButton.onClick.RemoveAllListeners();
        defenseDowngradeButton.onClick.RemoveAllListeners();
        speedDowngradeButton.onClick.RemoveAllListeners();
    }

    void AssignListeners()
    {
        // Each handler reads the playerUpgrades field when clicked, so it always acts on the
        // character currently shown.
        healthButton.onClick.AddListener(() =>
        {
            playerUpgrades.UpgradeHealth();
            UpdateStatsText(); // Update the stats text after upgrading

        });
        defenseButton.onClick.AddListener(() =>
        {
            playerUpgrades.UpgradeDefense();
            UpdateStatsText(); // Update the stats text after upgrading

        });
        speedButton.onClick.AddListener(() =>
        {
            playerUpgrades.UpgradeSpeed();
            UpdateStatsText(); // Update the stats text after upgrading

        });
        healthDowngradeButton.onClick.AddListener(() =>
        {
            playerUpgrades.DowngradeHealth();
            UpdateStatsText(); // Update the stats text after downgrading

        });
        defenseDowngradeButton.onClick.AddListener(() =>
        {
            playerUpgrades.DowngradeDefense();
            UpdateStatsText(); // Update the stats text after downgrading

        });
        speedDowngradeButton.onClick.AddListener(() =>
        {
            playerUpgrades.DowngradeSpeed();
            UpdateStatsText(); // Update the stats text after downgrading

        });
    }

    /// <summary>
    /// Wraps from the last character back to the first.
    /// </summary>
    public void NextCharacter()
    {
        if (index == gameManager.characters.Count - 1)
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
    /// Wraps from the first character to the last.
    /// </summary>
    public void PreviousCharacter()
    {
        if (index == 0)
        {
            index = gameManager.characters.Count - 1;
        }
        else
        {
            index--;
        }
        ChangeScreen();
    }
}
