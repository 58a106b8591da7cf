using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The title scene: bGames login, profile and point shop, the character and weapon upgrade menus,
/// the volume settings, and the managers that are kept across scenes.
/// </summary>
public static class MenuScene
{
    public static void Create()
    {
        Obj("EventSystem").AddComponent<EventSystem>();
        Obj("SessionManager").AddComponent<SessionManager>();
        Obj("ConnectionChecker").AddComponent<ConnectionChecker>();

        GameObject sound = Obj("SoundManager");
        Add<SoundManager>(sound, ("sfxSource", sound.AddComponent<AudioSource>()));

        GameObject music = Obj("MusicManager");
        AudioSource musicSource = Set(music.AddComponent<AudioSource>(), ("clip", Sound("Menu")));
        MusicLibrary library = Add<MusicLibrary>(music, ("tracks", new[] { Track("Menu"), Track("Level1"), Track("Level2"), Track("Level3") }));
        Add<MusicManager>(music, ("musicSource", musicSource), ("musicLibrary", library));

        Add<GameManager>(Obj("GameManager"),
            ("characters", new List<Characters> { Character("Knight", 7f, 100, 50), Character("Rogue", 9f, 80, 30) }),
            ("weapons", new List<Weapons> { Weapon("Pistol", 20f, 0.25f, 12f, 0f), Weapon("Shotgun", 12f, 0.6f, 10f, 0.2f) }));

        Transform canvas = Obj("Canvas").transform;
        GameObject mainMenu = Obj("MainMenu", canvas);
        GameObject login = Obj("LoginMenu", canvas, active: false);
        GameObject profile = Obj("ProfileMenu", canvas, active: false);
        GameObject shop = Obj("PointShopMenu", canvas, active: false);
        GameObject upgrades = Obj("UpgradesMenu", canvas, active: false);
        GameObject weapons = Obj("WeaponUpgradesMenu", canvas, active: false);
        GameObject settings = Obj("Settings", canvas, active: false);

        GameObject icon = Obj("StatusIcon", canvas);
        Add<bGamesStatusUI>(icon, ("statusImage", icon.AddComponent<Image>()), ("green", Art("green")), ("red", Art("red")));

        MenuController menu = Add<MenuController>(mainMenu, ("profileMenu", profile), ("loginMenu", login), ("mainMenu", mainMenu));
        Button("ProfileButton", mainMenu.transform, menu.OnProfileButtonPressed);
        Switch("UpgradesButton", mainMenu, upgrades);
        Switch("WeaponsButton", mainMenu, weapons);
        Switch("SettingsButton", mainMenu, settings);

        InputField name = Obj("NameInput", login.transform).AddComponent<InputField>();
        InputField password = Obj("PasswordInput", login.transform).AddComponent<InputField>();
        Text result = Label("ResultText", login.transform);
        LoginManager loginManager = Add<LoginManager>(login, ("nameInput", name), ("passwordInput", password),
            ("resultText", result), ("loginMenu", login), ("profileMenu", profile));
        Add<ChangeInput>(login, ("submitButton", Button("LoginButton", login.transform, loginManager.Login)),
            ("bGamesLogin", login), ("mainMenu", mainMenu));

        Label("ProfileInfo", profile.transform);
        ProfileMenuController profileMenu = Add<ProfileMenuController>(profile, ("mainMenu", mainMenu), ("profile", profile));
        Button("LogoutButton", profile.transform, profileMenu.OnLogoutButtonPressed);
        Switch("PointShopButton", profile, shop);
        Switch("ProfileBackButton", profile, mainMenu);

        Text status = Label("StatusMessage", shop.transform);
        Transform viewer = Obj("PointViewer", shop.transform).transform;
        LoadBGInfo loadBGInfo = Add<LoadBGInfo>(shop, ("pointShopMenu", shop));
        PointShopMenu pointShop = Add<PointShopMenu>(shop, ("pointShopMenu", shop),
            ("social", Label("SocialText", viewer)), ("physical", Label("PhysicalText", viewer)),
            ("affective", Label("AffectiveText", viewer)), ("cognitive", Label("CognitiveText", viewer)),
            ("linguistic", Label("LinguisticText", viewer)), ("status", status), ("loadBGInfo", loadBGInfo),
            ("upgradeSound", Sound("upgrade")));
        Button("LoadPointsButton", shop.transform, loadBGInfo.LoadPoints);
        Button("DashCooldownButton", shop.transform, pointShop.dashCooldownUpgrade);
        Button("DashDurationButton", shop.transform, pointShop.dashDurationUpgrade);
        Button("WeaponDamageButton", shop.transform, pointShop.weaponDamageUpgrade);
        Button("BombRadiusButton", shop.transform, pointShop.bombRadiusUpgrade);
        Button("MaxHealthButton", shop.transform, pointShop.maxHealthUpgrade);
        Button("SpeedButton", shop.transform, pointShop.speedUpgrade);
        Button("MaxDefenseButton", shop.transform, pointShop.maxDefenseUpgrade);
        Button("BombsButton", shop.transform, pointShop.increaseBombs);
        Button("FireRateButton", shop.transform, pointShop.fireRateUpgrade);
        Switch("PointShopBackButton", shop, profile);

        UpgradesMenu characterMenu = UpgradeMenu<UpgradesMenu>(upgrades, "Character", new[] { "health", "defense", "speed" }, mainMenu);
        Button("NextCharacterButton", upgrades.transform, characterMenu.NextCharacter);
        Button("PreviousCharacterButton", upgrades.transform, characterMenu.PreviousCharacter);
        Button("ResetCharacterButton", upgrades.transform, characterMenu.resetPoints);
        WeaponUpgradesMenu weaponMenu = UpgradeMenu<WeaponUpgradesMenu>(weapons, "Weapon", new[] { "damage", "fireRate", "bulletSpeed" }, mainMenu);
        Button("NextWeaponButton", weapons.transform, weaponMenu.NextWeapon);
        Button("PreviousWeaponButton", weapons.transform, weaponMenu.PreviousWeapon);
        Button("ResetWeaponButton", weapons.transform, weaponMenu.resetPoints);

        Slider musicSlider = Obj("MusicSlider", settings.transform).AddComponent<Slider>();
        Slider sfxSlider = Obj("SfxSlider", settings.transform).AddComponent<Slider>();
        Add<VolumeSettings>(settings, ("musicVolumeSlider", musicSlider), ("sfxVolumeSlider", sfxSlider));
        Switch("SettingsBackButton", settings, mainMenu);

        Add<ChangeMenuOnDisconnect>(Obj("ChangeMenuOnDisconnect"), ("profileMenu", profile), ("pointsMenu", shop),
            ("loginMenu", login), ("username", name), ("password", password), ("info", result));
    }

    /// <summary>
    /// The character and weapon menus share one layout: image, name, stats, points, a bonus text
    /// and an upgrade and a downgrade button for each stat.
    /// </summary>
    private static T UpgradeMenu<T>(GameObject panel, string kind, string[] stats, GameObject mainMenu) where T : MonoBehaviour, new()
    {
        Transform t = panel.transform;
        T menu = Add<T>(panel, ("image", Obj(kind + "Image", t).AddComponent<Image>()), ("name", Label(kind + "Name", t)),
            ("stats", Label(kind + "Stats", t)), ("skillPointsText", Label(kind + "SkillPoints", t)));
        foreach (string stat in stats)
        {
            string title = char.ToUpper(stat[0]) + stat.Substring(1);
            Set(menu, (stat + "BonusText", Label(title + "Bonus", t)), (stat + "Button", Add<Button>(Obj(title + "UpButton", t))),
                (stat + "DowngradeButton", Add<Button>(Obj(title + "DownButton", t))));
        }
        Switch(kind + "BackButton", panel, mainMenu);
        return menu;
    }

    private static MusicTrack Track(string name) => new MusicTrack { trackName = name, clip = Sound(name) };

    /// <summary>A playable character prefab with its bomb, as the character asset lists it.</summary>
    private static Characters Character(string name, float speed, int health, int defense)
    {
        GameObject explosion = Prefab("Explosion");
        explosion.AddComponent<Animator>();
        GameObject bomb = Prefab("Bomb");
        Add<PlayerBomb>(bomb, ("explosionEffectPrefab", explosion), ("explosionSfx", Sound("explosion")),
            ("powerupSfx", Sound("powerup")), ("explosionRadius", 3f), ("delay", 2f));

        GameObject player = Prefab(name, "Player", "Player");
        SpriteRenderer renderer = Add<SpriteRenderer>(player, ("sprite", Art(name)), ("material", Look("default")));
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        Set(player.AddComponent<CircleCollider2D>(), ("radius", 0.4f));
        FlashEffect flash = Add<FlashEffect>(player, ("duration", 0.1f), ("spriteRenderer", renderer));
        PlayerController controller = Add<PlayerController>(player, ("name", name), ("speed", speed), ("bombPrefab", bomb),
            ("dropPoint", Obj("DropPoint", player.transform, 0f, -0.3f).transform), ("tr", player.AddComponent<TrailRenderer>()),
            ("steps", Sound("steps")), ("dashSfx", Sound("dash")), ("coinSfx", Sound("coin")), ("powerupSfx", Sound("powerup")),
            ("dashDuration", 0.3f), ("dashCooldown", 1f));
        PlayerHealth playerHealth = Add<PlayerHealth>(player, ("flashEffect", flash), ("damageFlashEffect", Look("damage")),
            ("healFlashEffect", Look("heal")), ("shieldFlashEffect", Look("shield")), ("healSfx", Sound("heal")),
            ("shieldSfx", Sound("shield")), ("damageSfx", Sound("damage")), ("deathSfx", Sound("death")),
            ("powerupSfx", Sound("powerup")), ("maxHealth", health), ("maxDefense", defense));
        Add<PlayerUpgrades>(player, ("playerController", controller), ("playerHealth", playerHealth), ("upgradeSound", Sound("upgrade")),
            ("downgradeSound", Sound("downgrade")), ("baseHealth", health), ("baseDefense", defense), ("baseSpeed", speed));
        player.AddComponent<ChangeRooms>();
        player.AddComponent<Inventory>();
        return Set(new Characters(), ("playableCharacter", player), ("image", Art(name)), ("name", name));
    }

    /// <summary>A weapon prefab with its bullet; spread places the outer spawners above and below the middle one.</summary>
    private static Weapons Weapon(string name, float damage, float fireRate, float bulletSpeed, float spread)
    {
        GameObject bullet = Prefab(name + "Bullet", "PlayerBullets");
        Add<Bullet>(bullet, ("speed", bulletSpeed), ("bulletDamage", damage));
        bullet.AddComponent<Rigidbody2D>();
        Trigger<CircleCollider2D>(bullet, 0.3f, 0.3f);

        GameObject weapon = Prefab(name);
        Add<SpriteRenderer>(weapon, ("sprite", Art(name)));
        List<Transform> spawners = new List<Transform> { Obj("Spawner", weapon.transform, 0.6f).transform };
        if (spread > 0f)
        {
            spawners.Add(Obj("SpawnerUp", weapon.transform, 0.6f, spread).transform);
            spawners.Add(Obj("SpawnerDown", weapon.transform, 0.6f, -spread).transform);
        }
        PlayerWeapon1 playerWeapon = Add<PlayerWeapon1>(weapon, ("spawners", spawners.ToArray()), ("damage", damage),
            ("fireRate", fireRate), ("bulletPrefab", bullet), ("shotSound", Sound("shot")), ("powerupSfx", Sound("powerup")), ("name", name));
        Add<WeaponUpgrades>(weapon, ("playerWeapon", playerWeapon), ("upgradeSound", Sound("upgrade")), ("downgradeSound", Sound("downgrade")),
            ("baseDamage", damage), ("baseFireRate", fireRate), ("baseBulletSpeed", bulletSpeed));
        return Set(new Weapons(), ("playableWeapon", weapon), ("image", Art(name)), ("name", name), ("damage", damage),
            ("fireRate", fireRate), ("bulletSpeed", bulletSpeed));
    }
}
