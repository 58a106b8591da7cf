using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 8, in the title scene.</summary>
public class MenuTests
{
    /// <summary>
    /// Logs in as ana with Enter and waits until ProfileInfo prints; the caller's using statement
    /// owns and disposes the returned session.
    /// </summary>
    private static Session LoggedIn()
    {
        Session game = new Session(service: true);
        game.Type("click ProfileButton", "type NameInput ana", "type PasswordInput ana123", "key Return");
        game.UntilShown("[ProfileInfo]");
        return game;
    }

    /// <summary>Logged in, in the point shop, with the points loaded.</summary>
    private static Session InPointShop()
    {
        Session game = LoggedIn();
        game.Type("click PointShopButton");
        LoadPoints(game);
        return game;
    }

    private static void LoadPoints(Session game)
    {
        // Split gives one more piece than there are occurrences, so with one earlier message shown
        // is 2 and the wait below lasts until a third piece appears; this means a fresh load is
        // needed even when an earlier one already printed the text.
        int shown = game.Screen.Split("Points loaded successfully").Length;
        game.Type("click LoadPointsButton");
        game.Until(() => game.Screen.Split("Points loaded successfully").Length > shown);
    }

    /// <summary>Runs frames until the service has answered that many purchases.</summary>
    private static void Spent(Session game, int purchases) => game.Until(() => game.Screen.Split("Time Finish: ").Length > purchases);

    [Fact]
    public void LogsInWithEnterAndTellsAnEmptyFieldAndAWrongPassword()
    {
        using Session game = new Session(service: true);
        game.Type("click ProfileButton", "type NameInput ana", "key Return");
        // An empty password is refused before any frame runs, so the message can be checked right
        // after Type, with no wait.
        Assert.Contains("[ResultText] Por favor ingrese nombre y password.", game.Screen);

        game.Type("type PasswordInput nope", "key Return");
        // A wrong password needs the service to answer, so frames are run until the failure text
        // prints.
        game.UntilShown("Login fallido");
        Assert.Contains("[ResultText] Login fallido. Usuario o password incorrectos.", game.Screen);

        game.Type("type NameInput ana", "type PasswordInput ana123", "key Return");
        game.UntilShown("[ProfileInfo]");
        Assert.Contains("[ProfileInfo] Bienvenido, ana! \nEdad: 24 \nMail: ana@example.com", game.Screen);
        Assert.True(GameObject.Find("ProfileMenu").activeSelf);
        // GameObject.Find gives null for an object that is inactive, so this checks that the login
        // menu has closed.
        Assert.Null(GameObject.Find("LoginMenu"));
    }

    [Fact]
    public void LoginFailsWhenTheServiceIsDown()
    {
        using Session game = new Session();
        // No service was started here, so the click reaches closed ports; the test waits for the
        // connection error and checks that the user stays logged out.
        game.Type("click ProfileButton", "type NameInput ana", "type PasswordInput ana123", "click LoginButton");
        game.UntilShown("[ResultText] Usuario");
        Assert.Contains("[ResultText] Usuario y/o password incorrectos. Error de conexion con el servidor.", game.Screen);
        Assert.False(SessionManager.Instance.IsLoggedIn);
    }

    [Fact]
    public void ProfileOpensOnlyWhenLoggedInAndLogoutGoesBackToTheMainMenu()
    {
        using Session game = new Session(service: true);
        // Escape from the login menu returns to the main menu.
        game.Type("click ProfileButton", "key Escape");
        Assert.NotNull(GameObject.Find("MainMenu"));
        Assert.Null(GameObject.Find("LoginMenu"));

        game.Type("click ProfileButton", "type NameInput ana", "type PasswordInput ana123", "key Return");
        game.UntilShown("[ProfileInfo]");
        // Once logged in, reopening the profile goes straight to ProfileMenu; after a logout the
        // login menu shows again.
        game.Type("click ProfileBackButton", "click ProfileButton");
        Assert.NotNull(GameObject.Find("ProfileMenu"));

        game.Type("click LogoutButton");
        Assert.False(SessionManager.Instance.IsLoggedIn);
        game.Type("click ProfileButton");
        Assert.NotNull(GameObject.Find("LoginMenu"));
    }

    [Fact]
    public void StatusTurnsGreenWhenLoggedInAndRedWhenTheServiceStops()
    {
        using Session game = new Session(service: true);
        Image status = Session.Find<Image>("StatusIcon");
        Assert.Equal("red", status.sprite.name);

        game.Type("click ProfileButton", "type NameInput ana", "type PasswordInput ana123", "key Return");
        game.UntilShown("[ProfileInfo]");
        Assert.Equal("green", status.sprite.name);
        game.Type("click PointShopButton");

        game.StopService();
        // This wait allows 6 seconds rather than the default 3, because the loss is only noticed
        // while frames run after the service stops; it ends with the icon red, the user logged out
        // and the shop closed.
        game.UntilShown("[ResultText] Se perdio", 6f);
        Assert.Equal("red", status.sprite.name);
        Assert.False(SessionManager.Instance.IsLoggedIn);
        Assert.Null(GameObject.Find("PointShopMenu"));
        Assert.Contains("[ResultText] Se perdio la conexion con el servidor.", game.Screen);
    }

    [Fact]
    public void LoadsThePlayersPointsIntoThePointShop()
    {
        using Session game = InPointShop();
        foreach (string shown in new[] { "Social = 3", "Physical = 4", "Affective = 2", "Cognitive = 5", "Linguistic = 1" })
        {
            Assert.Contains("] " + shown, game.Screen);
        }
        Assert.Contains("[StatusMessage] Points loaded successfully", game.Screen);
        // Index 3 is cognitive in the service's attribute order, and AllPoints sums 3 + 4 + 2 + 5
        // + 1 = 15.
        Assert.Equal("cognitive", LoadBGInfo.GetDimension(3));
        Assert.Equal(5, LoadBGInfo.GetData(3));
        Assert.Equal(15, LoadBGInfo.AllPoints());

        Session.Find<LoadBGInfo>("PointShopMenu").StartCoroutine(LoadBGInfo.GetAllAttributesCategory());
        game.UntilShown("aux6: ");
        Assert.Contains("{\"id_attributes\":4,\"name\":\"linguistic\"}", game.Screen);
    }

    [Fact]
    public void BuyingAnUpgradeSpendsOnTheServiceAndIsRefusedWithoutPoints()
    {
        using Session game = InPointShop();
        PlayerWeapon1 pistol = GameManager.Instance.weapons[0].playableWeapon.GetComponent<PlayerWeapon1>();
        float fireRate = pistol.fireRate;

        // ana holds a single linguistic point, so the first purchase multiplies fireRate by 0.9
        // (checked to 4 decimals) and brings linguistic to 0.
        game.Type("click FireRateButton");
        Spent(game, 1);
        Assert.Equal(fireRate * 0.9f, pistol.fireRate, 4);
        Assert.Contains("[LinguisticText] Linguistic = 0", game.Screen);

        // With no point left, the second click is refused and fireRate stays the same.
        game.Type("click FireRateButton");
        Assert.Equal(fireRate * 0.9f, pistol.fireRate, 4);
        Assert.Contains("[StatusMessage] Not enough points to buy this upgrade", game.Screen);

        // After a reload, the service also shows linguistic at 0.
        LoadPoints(game);
        Assert.Equal(0, LoadBGInfo.GetData(4));
    }

    /// <summary>Each purchase costs one point of its own attribute, on the service too.</summary>
    [Fact]
    public void EachUpgradeCostsOnePointOfItsAttribute()
    {
        using Session game = InPointShop();
        GameObject knight = GameManager.Instance.characters[0].playableCharacter;
        int bombs = knight.GetComponent<PlayerController>().bombs;
        int maxDefense = knight.GetComponent<PlayerHealth>().maxDefense;

        // These eight purchases take 8 of the 15 points: the reload below shows social 3 to 2,
        // physical 4 to 1, affective 2 to 0, cognitive 5 to 4 and linguistic 1 to 0. A ninth
        // MaxDefense purchase is then refused, while the earlier ones added 1 bomb and 15 max
        // defense.
        game.Type("click DashCooldownButton", "click SpeedButton", "click BombsButton", "click DashDurationButton",
            "click WeaponDamageButton", "click BombRadiusButton", "click MaxHealthButton", "click MaxDefenseButton");
        Spent(game, 8);
        game.Type("click MaxDefenseButton");
        Assert.Contains("[StatusMessage] Not enough points to buy this upgrade", game.Screen);
        Assert.Equal(bombs + 1, knight.GetComponent<PlayerController>().bombs);
        Assert.Equal(maxDefense + 15, knight.GetComponent<PlayerHealth>().maxDefense);

        LoadPoints(game);
        Assert.Equal(new[] { 2, 1, 0, 4, 0 }, new[] { 0, 1, 2, 3, 4 }.Select(LoadBGInfo.GetData));
    }

    /// <summary>Skill points earned in a run are saved; the menu spends them and the next run has the stats.</summary>
    [Fact]
    public void SpendsSavedSkillPointsOnACharacterAndTheNextRunUsesThem()
    {
        using Session game = new Session(prefs: Saved(("Rogue_SkillPoints", 2)));
        // Moving from the first character to the next one reaches the Rogue, seeded with 2 points.
        game.Type("click UpgradesButton", "click NextCharacterButton");
        Assert.Contains("[CharacterSkillPoints] Skill Points: 2", game.Screen);

        // Health up costs a point, while speed up followed by speed down refunds its point, so 1
        // is spent and Speed reads 9 again; the saved value follows at once.
        game.Type("click HealthUpButton", "click SpeedUpButton", "click SpeedDownButton");
        Assert.Contains("[CharacterStats] Health: 84\nDefense: 30\nSpeed: 9", game.Screen);
        Assert.Contains("[CharacterSkillPoints] Skill Points: 1", game.Screen);
        Assert.Equal(1, PlayerPrefs.GetInt("Rogue_SkillPoints"));

        // Loads scene 1 and runs 0.1 seconds, and the spawned player must carry the 84 max health.
        game.Type("scene 1", "wait 0.1");
        PlayerHealth health = GameObject.FindWithTag("Player").GetComponent<PlayerHealth>();
        Assert.Equal(84, health.maxHealth);
        Assert.Contains("[HealthText] 84 / 84", game.Screen);
    }

    [Fact]
    public void EachStatTakesTenStepsAndEveryStepIsRefunded()
    {
        using Session game = new Session(prefs: Saved(("Knight_SkillPoints", 12)));
        game.Type("click UpgradesButton");
        PlayerUpgrades knight = GameManager.Instance.characters[0].playableCharacter.GetComponent<PlayerUpgrades>();
        // Eleven clicks stop at 10 upgrades, and the eleventh is ignored: 10 of the 12 points are
        // spent and max defense rises from 50 to 75.
        for (int i = 0; i < 11; i++) game.Type("click DefenseUpButton");
        Assert.Equal(10, knight.defenseUpgrades);
        Assert.Equal(2, knight.skillPoints);
        Assert.Equal(75, knight.playerHealth.maxDefense);

        // Eleven down clicks stop at 0 and refund all 12 points.
        for (int i = 0; i < 11; i++) game.Type("click DefenseDownButton");
        Assert.Equal(0, knight.defenseUpgrades);
        Assert.Equal(12, knight.skillPoints);
        Assert.Equal(50, knight.playerHealth.maxDefense);

        // One up leaves 11 points, yet the reset leaves 0, both on the component and in
        // PlayerPrefs.
        game.Type("click DefenseUpButton", "click ResetCharacterButton");
        Assert.Equal(0, knight.skillPoints);
        Assert.Equal(0, PlayerPrefs.GetInt("Knight_SkillPoints"));
    }

    [Fact]
    public void SpendsSavedSkillPointsOnAWeaponAndTheNextRunUsesThem()
    {
        using Session game = new Session(prefs: Saved(("Shotgun_SkillPoints", 1)));
        // Moving back from the first weapon reaches the Shotgun, seeded with 1 point.
        game.Type("click WeaponsButton", "click PreviousWeaponButton");
        Assert.Contains("[WeaponName] Shotgun", game.Screen);
        Assert.Contains("[WeaponSkillPoints] Skill Points: 1", game.Screen);

        // The damage click spends the only point, so the fire rate click that follows leaves the
        // count at 0, and the next run's shotgun deals 12.6 damage.
        game.Type("click DamageUpButton", "click FireRateUpButton");
        Assert.Contains("[DamageBonus] +5%", game.Screen);
        Assert.Contains("[WeaponSkillPoints] Skill Points: 0", game.Screen);

        game.Type("scene 1", "wait 0.1");
        PlayerWeapon1 weapon = GameObject.FindWithTag("Player").GetComponentInChildren<PlayerWeapon1>();
        Assert.Equal("Shotgun", weapon.name);
        Assert.Equal(12.6f, weapon.damage, 4);
    }

    [Fact]
    public void VolumeSlidersSetTheSourcesAndAreSaved()
    {
        using Session game = new Session();
        game.Type("click SettingsButton");
        // With no saved volume, the music source starts at 0.5.
        Assert.Equal(0.5f, MusicManager.Instance.musicSource.volume);

        game.Type("slide MusicSlider 0.8", "slide SfxSlider 0.2");
        Assert.Equal(0.8f, MusicManager.Instance.musicSource.volume);
        Assert.Equal(0.2f, SoundManager.instance.sfxSource.volume);
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal("Menu", MusicManager.Instance.musicLibrary.GetClipFromName("Menu").name);
    }

    /// <summary>A PlayerPrefs file as an earlier run left it.</summary>
    private static string Saved(params (string key, int value)[] ints)
    {
        // Writes, for example, {"ints":{"Knight_SkillPoints":12},"floats":{}} to a fresh temp
        // file. Session points UNITY_PLAYERPREFS at this file and deletes it on Dispose.
        string path = System.IO.Path.GetTempFileName();
        System.IO.File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(new { ints = ints.ToDictionary(i => i.key, i => i.value), floats = new { } }));
        return path;
    }
}
