/*
 * Plays level scenes end to end through a Session, which takes typed commands such as menu clicks,
 * scene loads, key holds and waits, and exposes the on-screen text as Screen. Each test starts a
 * session with Run, steers the player with Walk or Go, aims and fires with Shoot, and then checks
 * components, positions and HUD text. Go calls Step once for x and once for y, and Step holds one
 * key until a position reading passes its target. Some tests change the static layer matrix
 * through Physics2D.IgnoreLayerCollision so that a setup they build is not blocked. Many checks of
 * the form x == null rely on UnityEngine.Object equality, which reports a destroyed object as
 * null.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 9 to 18, 20 and 21, in level 1: the start room "2" at x -36, "3" with a slime and a turret
/// at -24, "4" with the shop at -12 and the boss room "1" at the origin.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Menu clicks are typed before the scene command, so character and weapon choices made on the
    /// title screens carry into level 1. The short wait lets the new scene run before the test
    /// reads it.
    /// </summary>
    private static Session Run(params string[] menu)
    {
        Session game = new Session();
        game.Type(menu);
        game.Type("scene 1", "wait 0.1");
        return game;
    }

    /// <summary>
    /// The player is looked up by tag on every use, so after a level change it finds the new player
    /// instead of keeping a destroyed one.
    /// </summary>
    private static GameObject Player => GameObject.FindWithTag("Player");

    /// <summary>
    /// The distance covered depends on the player's speed. For example, 0.5 s of W in the movement
    /// test ends with y between 2.5 and 4.5.
    /// </summary>
    private static void Walk(Session game, string key, float seconds) => game.Type("hold " + key, $"wait {seconds}", "release " + key);

    /// <summary>Walks across, then up or down, until the player reaches the point.</summary>
    private static void Go(Session game, float x, float y)
    {
        // Moving x first and then y makes the path an L: a horizontal leg at the current height,
        // then a vertical leg at the target x. Waypoints are chosen so those legs pass through
        // doorways. A call such as Go(-38, -2) from (-38, 2) moves only along y.
        Step(game, "D", "A", () => Player.transform.position.x, x);
        Step(game, "W", "S", () => Player.transform.position.y, y);
    }

    /// <summary>
    /// The key is chosen once from the starting reading, and it is held until the reading reaches
    /// or passes the target. The player therefore stops somewhat past it, by however far the last
    /// frame moved. A start within 0.1 of the target presses nothing. Example: from x -36 with
    /// target -28.3, D is held until x is at least -28.3.
    /// </summary>
    private static void Step(Session game, string forward, string back, Func<float> at, float target)
    {
        float start = at();
        // This check keeps the key from being held when the player is already at the target.
        if (Math.Abs(target - start) < 0.1f) return;
        game.Type("hold " + (target > start ? forward : back));
        game.Until(() => target > start ? at() >= target : at() <= target, 10f);
        game.Type("release " + (target > start ? forward : back));
    }

    /// <summary>Aims at the enemy and shoots until it falls.</summary>
    private static void Shoot(Session game, string enemy, float seconds = 8f)
    {
        game.Type("hold Mouse0");
        // The time budget is counted in 0.1 s steps of the loop, not from a clock, so the default
        // 8 s allows at most 80 aims. The loop ends as soon as Find no longer returns the enemy.
        for (float t = 0f; GameObject.Find(enemy) != null && t < seconds; t += 0.1f)
        {
            // The pointer is re-aimed every step because enemies move while being shot.
            game.Aim(GameObject.Find(enemy).transform.position);
            game.Type("wait 0.1");
        }
        game.Type("release Mouse0");
    }

    /// <summary>An enemy bullet that stays where it is put.</summary>
    private static BossBullet StillBullet(Vector3 at)
    {
        // The bullet prefab is taken from the boss's Spawner0, so only scenes that contain that
        // spawner can use this helper. Speed 0 keeps the bullet in place, and the long bulletLife
        // keeps it from expiring while the test runs.
        BossBullet bullet = UnityEngine.Object.Instantiate(Session.Find<BossBulletSpawner>("Spawner0").GetBullet(), at, Quaternion.identity).GetComponent<BossBullet>();
        bullet.speed = 0f;
        bullet.bulletLife = 10f;
        return bullet;
    }

    /// <summary>
    /// Clicking next character and next weapon turns the defaults into Rogue with a Shotgun.
    /// Rogue's 80 health and 30 defense show the worked damage: 40 damage empties the 30 defense,
    /// and the remaining 10 comes off health, giving 70 / 80 and 0 / 30.
    /// </summary>
    [Fact]
    public void StartsTheChosenCharacterWithTheChosenWeaponAndTheHud()
    {
        using Session game = Run("click UpgradesButton", "click NextCharacterButton", "click CharacterBackButton",
            "click WeaponsButton", "click NextWeaponButton", "click WeaponBackButton");
        Assert.Equal("Rogue", Player.GetComponent<PlayerController>().name);
        Assert.Equal("Shotgun", Player.GetComponentInChildren<PlayerWeapon1>().name);
        Assert.Equal(new Vector3(-36f, 0f, 0f), Player.transform.position);
        Assert.Same(Player.transform, PlayerController.playerTransform);
        foreach (string shown in new[] { "[CoinText] 0", "[BombText] 3", "[HealthText] 80 / 80", "[DefenseText] 30 / 30" })
        {
            Assert.Contains(shown, game.Screen);
        }
        Assert.Equal("Rogue", Session.Find<Image>("PlayerImage").sprite.name);
        Player.GetComponent<PlayerHealth>().TakeDamage(40);
        // The HUD text is checked after a short wait so the labels can show the new values.
        game.Type("wait 0.05");
        Assert.Contains("[HealthText] 70 / 80", game.Screen);
        Assert.Contains("[DefenseText] 0 / 30", game.Screen);
        Assert.Equal(GameObject.Find("Rooms").transform, Player.GetComponent<ChangeRooms>().Rooms);
        Assert.Equal(2, PlayerController.CurrentRoom.RoomNumber);
    }

    [Fact]
    public void MovesDashesAndDropsBombsThatClearEnemyBullets()
    {
        using Session game = Run();
        Walk(game, "W", 0.5f);
        Assert.InRange(Player.transform.position.y, 2.5f, 4.5f);

        // The layer is checked on the same command that starts the dash, so the switch to
        // PlayerInvulnerable must happen as the key is pressed.
        game.Type("hold S", "key LeftShift");
        Assert.Equal(LayerMask.NameToLayer("PlayerInvulnerable"), Player.layer);
        game.Type("wait 0.5", "release S", "key LeftShift");
        Assert.Equal(LayerMask.NameToLayer("Player"), Player.layer);
        // 0.3 s of the dash at half again the speed: about a unit further than a walk.
        Assert.InRange(Player.transform.position.y, -1.8f, -0.5f);

        // The near bullet sits 2 units from the player and the far one 5 units away, so one bomb
        // must clear the first and leave the second.
        BossBullet near = StillBullet(Player.transform.position + new Vector3(2f, 0f));
        BossBullet far = StillBullet(Player.transform.position + new Vector3(0f, 5f));
        game.Type("key E");
        game.Until(() => near == null);
        Assert.Contains("[BombText] 2", game.Screen);
        Assert.True(near == null);
        Assert.False(far == null);
    }

    /// <summary>
    /// The turret starts at 80 health, as the slider test also shows (20 damage leaves 0.75), so
    /// three shots of 20 leave it at 20. The second 0.6 s wait gives the shots time to reach the
    /// turret.
    /// </summary>
    [Fact]
    public void AimsAtThePointerAndShootsAtItsFireRate()
    {
        using Session game = Run();
        Go(game, -28.3f, 0f);
        EnemyHealth turret = Session.Find<EnemyHealth>("Turret");
        PlayerWeapon1 weapon = Player.GetComponentInChildren<PlayerWeapon1>();
        // Player bullets pass enemy bullets, even where the project's matrix lets them meet.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("EnemyBullets"), LayerMask.NameToLayer("PlayerBullets"), false);
        // The still bullet sits midway on the line of fire, so every shot must cross it for all
        // three to land.
        StillBullet((weapon.transform.position + turret.transform.position) / 2f);
        game.Aim(turret.transform.position);
        game.Type("hold Mouse0", "wait 0.6", "release Mouse0", "wait 0.6");
        Vector3 toTurret = (turret.transform.position - weapon.transform.position).normalized;
        // The weapon must point at the turret: its right vector may differ from the unit direction
        // by at most 0.02.
        Assert.InRange((weapon.transform.right - toTurret).magnitude, 0f, 0.02f);
        // A shot at once and one every 0.25 s after it: three in 0.6 s, at 20 each.
        Assert.Equal(20f, turret.currentHealth);
    }

    /// <summary>
    /// The default character starts with 100 health and 50 defense. The first homing hit takes 10
    /// defense, leaving (100, 40) with health untouched.
    /// </summary>
    [Fact]
    public void EnemiesChaseAndShootAndDefenseTakesTheHitsFirst()
    {
        using Session game = Run();
        // In the turret's range but off its lines of fire, so only the slime's homing bullets hit.
        Go(game, -25.5f, 0f);
        PlayerHealth health = Player.GetComponent<PlayerHealth>();
        game.Until(() => health.currentDefense < 50, 6f);
        Assert.Equal((100, 40), (health.currentHealth, health.currentDefense));
        // The slime came from about 4.9 units away to its shooting range.
        Assert.InRange(Vector3.Distance(GameObject.Find("Slime").transform.position, Player.transform.position), 3.5f, 4.1f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<GenericProjectile>());

        // A shot fired from beside the slime passes it, even where the project's matrix lets them meet.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("EnemyBullets"), false);
        Transform slime = GameObject.Find("Slime").transform;
        Vector3 toPlayer = (Player.transform.position - slime.position).normalized;
        GameObject projectile = Session.Find<DetectAndShoot>("Turret").bullet;
        // The shot starts 0.6 units from the slime toward the player, so it begins inside the
        // slime's reach and must travel past it.
        GenericProjectile shot = UnityEngine.Object.Instantiate(projectile, slime.position + toPlayer * 0.6f, Quaternion.identity).GetComponent<GenericProjectile>();
        shot.Direction = toPlayer;
        int defense = health.currentDefense;
        // The shot is gone once it hits, and a hit must cost at least 10 defense.
        game.Until(() => shot == null);
        Assert.True(health.currentDefense <= defense - 10);
    }

    /// <summary>
    /// Worked case from 100/50. 20 damage takes defense to 30. The next 50 empties those 30, and
    /// the other 20 comes off health, giving (80, 0). A further 10 all comes off health. Heal(50)
    /// stops at the 100 cap and GainDefense(80) at the 50 cap.
    /// </summary>
    [Fact]
    public void DefenseAbsorbsDamageBeforeHealth()
    {
        using Session game = Run();
        PlayerHealth health = Player.GetComponent<PlayerHealth>();
        health.TakeDamage(20);
        Assert.Equal((100, 30), (health.currentHealth, health.currentDefense));
        health.TakeDamage(50);
        Assert.Equal((80, 0), (health.currentHealth, health.currentDefense));
        health.TakeDamage(10);
        Assert.Equal((70, 0), (health.currentHealth, health.currentDefense));
        health.Heal(50);
        health.GainDefense(80);
        Assert.Equal((100, 50), (health.currentHealth, health.currentDefense));
    }

    /// <summary>
    /// Room 3 closes its doors when the player enters while its slime and turret live.
    /// </summary>
    [Fact]
    public void DoorsCloseWhileEnemiesLiveAndStayOpenOnceCleared()
    {
        using Session game = Run();
        Go(game, -28.3f, 0f);
        Assert.Contains("Room 3: doors closed", game.Screen);
        Transform doors = GameObject.Find("3").transform.Find("Doors");
        Assert.True(doors.Find("DoorLeft").gameObject.activeSelf);

        Shoot(game, "Slime");
        Shoot(game, "Turret");
        Assert.Contains("Room 3: doors open", game.Screen);
        Assert.False(doors.Find("DoorLeft").gameObject.activeSelf);
        Assert.True(PlayerController.CurrentRoom.Cleared);
        // Each of the two kills leaves a floating drop as a child of room 3.
        Assert.Equal(2, GameObject.Find("3").transform.Cast<Transform>().Count(child => child.GetComponent<FloatingEffect>() != null));

        // Walking back into room 2 and then into room 3 again must not close the doors, because
        // the room stays marked cleared.
        Go(game, -33f, 0f);
        Assert.Equal(2, PlayerController.CurrentRoom.RoomNumber);
        Go(game, -28.3f, 0f);
        Assert.Equal(3, PlayerController.CurrentRoom.RoomNumber);
        Assert.False(doors.Find("DoorLeft").gameObject.activeSelf);
    }

    [Fact]
    public void PicksUpHealShieldAndPowerupsWithTheirMessage()
    {
        using Session game = Run();
        PlayerHealth health = Player.GetComponent<PlayerHealth>();
        // At full health the heal pickup stays where it lies.
        Go(game, -38f, 2f);
        Assert.NotNull(GameObject.Find("Heal"));

        // 60 damage from 100/50 empties the 50 defense and takes 10 from health, giving 90/0. The
        // shield then sets defense to 20, and the heal refills health to the 100 cap.
        health.TakeDamage(60);
        Go(game, -38f, -2f);
        Assert.Null(GameObject.Find("Shield"));
        Go(game, -38f, 2f);
        Assert.Null(GameObject.Find("Heal"));
        Assert.Equal((100, 20), (health.currentHealth, health.currentDefense));

        // Dashes through the speed buff: the buff outlasts the dash, the dash's boost doesn't.
        Go(game, -36f, 2f);
        // Holding D while dashing runs through the speed buff. By the time D is released, the 0.5
        // s wait has outlasted the dash, so only the buff's boost remains in speed.
        game.Type("hold D", "key LeftShift", "wait 0.5", "release D");
        Assert.Null(GameObject.Find("SpeedBuff"));
        Assert.Equal(10.5f, Player.GetComponent<PlayerController>().speed, 3);
        Assert.Equal("Speed", Player.GetComponent<Inventory>().collectedItems.Single().name);
        Assert.Contains("[ItemNameText] Speed", game.Screen);
        Assert.Contains("[ItemDescriptionText] You move faster", game.Screen);
        game.Until(() => GameObject.Find("ItemPanel") == null);
        Assert.Null(GameObject.Find("ItemPanel"));
    }

    [Fact]
    public void EachPowerupAppliesItsEffectAndHealAndShieldStayOutOfTheInventory()
    {
        using Session game = Run();
        // The walk runs down to y -3.5, out to x -41.2, then across the row of powerups to x
        // -31.8, picking up all ten.
        Go(game, -36f, -3.5f);
        Go(game, -41.2f, -3.5f);
        Go(game, -31.8f, -3.5f);
        string[] effects = { "DamageBuff", "FireRateBuff", "HealthPowerup", "DashCooldownBuff", "DashDurationBuff", "BombDelayBuff", "BombRadiusBuff", "HealthBuff", "ShieldBuff", "ShieldPowerup" };
        Assert.All(effects, effect => Assert.Null(GameObject.Find(effect)));

        PlayerController controller = Player.GetComponent<PlayerController>();
        PlayerBomb bomb = controller.bombPrefab.GetComponent<PlayerBomb>();
        PlayerWeapon1 weapon = Player.GetComponentInChildren<PlayerWeapon1>();
        PlayerHealth health = Player.GetComponent<PlayerHealth>();
        // Values after every buff, rounded to 2 places so float error does not fail the
        // comparison.
        Assert.Equal(new[] { 0.75f, 0.39f, 1.6f, 3.45f, 23f, 0.2f }, new[] { controller.dashCooldown, controller.dashDuration, bomb.delay, bomb.explosionRadius, weapon.damage, weapon.fireRate }.Select(v => (float)System.Math.Round(v, 2)));
        // Health and shield buffs raise both the maximums and the current values to 125 and 75.
        Assert.Equal((125, 125, 75, 75), (health.maxHealth, health.currentHealth, health.maxDefense, health.currentDefense));
        // Ten pickups make only eight inventory entries, because the health and shield powerups
        // are not stored.
        Assert.Equal(8, Player.GetComponent<Inventory>().collectedItems.Count);
    }

    /// <summary>
    /// Touching the chest at (-8, -2) drops three items 0.5 apart, centred on the chest's x, as
    /// children of room 4. The chest's collider is then disabled.
    /// </summary>
    [Fact]
    public void TheChestOpensOnceAndDropsItsLootInARow()
    {
        using Session game = Run();
        Go(game, -8f, -2f);
        Transform store = GameObject.Find("4").transform;
        Transform[] dropped = store.Cast<Transform>().Where(child => child.name.EndsWith("(Clone)")).ToArray();
        Assert.Equal(3, dropped.Length);
        Assert.Equal(new[] { -8.5f, -8f, -7.5f }, dropped.Select(item => item.position.x).OrderBy(x => x));
        Assert.False(Session.Find<Collider2D>("LootChest").enabled);

        // Walking off and back lets a new contact begin. Because the collider is disabled, the
        // second visit must drop nothing.
        Go(game, -8f, 0f);
        Go(game, -8f, -2f);
        Assert.Equal(3, store.Cast<Transform>().Count(child => child.name.EndsWith("(Clone)")));
    }

    [Fact]
    public void LootRollsKeepTheirChancesAndTheChestItsLimit()
    {
        using Session game = Run();
        Transform start = GameObject.Find("2").transform;
        int items = start.Cast<Transform>().Count();
        LootBag bag = Session.Find<LootBag>("LootChest");
        // Both entries reuse real prefabs from the chest's list, so only the third argument, 0 for
        // Never and 100 for Always, differs from real loot.
        Loot never = new Loot("Never", "", 0) { lootPrefab = bag.lootList[0].lootPrefab };
        Loot always = new Loot("Always", "", 100) { lootPrefab = bag.lootList[1].lootPrefab };

        // With only the Never entry, neither call adds a child to room 2, and the screen shows the
        // no-loot message.
        bag.lootList = new System.Collections.Generic.List<Loot> { never };
        bag.InstantiateLoot(Vector3.zero);
        bag.InstantiateMultipleLoot(Vector3.zero);
        Assert.Equal(items, start.Cast<Transform>().Count());
        Assert.Contains("No loot dropped", game.Screen);

        bag.lootList = new System.Collections.Generic.List<Loot> { never, always };
        // A drop at (-40, 3) lies in the start room and becomes its last child, named after the
        // Always prefab.
        bag.InstantiateLoot(new Vector3(-40f, 3f));
        Assert.Equal(always.lootPrefab.name + "(Clone)", start.Cast<Transform>().Last().name);

        // Four Always entries and one Never give exactly four new children.
        bag.lootList = new System.Collections.Generic.List<Loot> { always, always, always, always, never };
        bag.InstantiateMultipleLoot(new Vector3(-40f, -3f));
        Assert.Equal(items + 4, start.Cast<Transform>().Count());
    }

    [Fact]
    public void ShopRefusesWithoutCoinsAndSellsWithThem()
    {
        using Session game = Run();
        // The player starts with 0 coins, so pressing F at the item's spawn point is refused.
        Go(game, -12f, 2f);
        ShopItem item = Session.Find<Transform>("SpawnPoint2").Cast<Transform>().Single().GetComponent<ShopItem>();
        Assert.Contains($"Price: {item.price} coins \n Press F to buy", game.Screen);

        game.Type("key F");
        Assert.Contains("[InteractionText] Not enough coins to buy this item", game.Screen);
        game.Until(() => GameObject.Find("InteractionPanel") == null);
        Assert.Null(GameObject.Find("InteractionPanel"));

        // The coins picked up at (-12, -2) add 20.
        Go(game, -12f, -2f);
        Assert.Contains("[CoinText] 20", game.Screen);
        Go(game, -12f, 2f);
        game.Type("key F", "wait 0.1");
        // The bought item reads as null once destroyed, but its managed fields remain readable, so
        // item.price still gives the price that was paid.
        Assert.True(item == null);
        Assert.Equal(20 - item.price, Player.GetComponent<PlayerController>().coins);
        Assert.Single(Player.GetComponent<Inventory>().collectedItems);

        // Moving to the neighbouring item at x -10 shows its panel, and stepping down to y 0
        // leaves its range and hides it.
        Go(game, -10f, 2f);
        Assert.NotNull(GameObject.Find("InteractionPanel"));
        Go(game, -10f, 0f);
        Assert.Null(GameObject.Find("InteractionPanel"));
    }

    [Fact]
    public void ShopSellsThreeDifferentItemsAtFiveToNineteenCoinsAndEqualCoinsAreEnough()
    {
        using Session game = Run();
        ShopItem[] items = Enumerable.Range(1, 3).Select(i => Session.Find<Transform>("SpawnPoint" + i).Cast<Transform>().Single().GetComponent<ShopItem>()).ToArray();
        Assert.All(items, item => Assert.InRange(item.price, 5, 19));
        Assert.Equal(3, items.Select(item => item.lootPrefab).Distinct().Count());

        // The point (-12, 2) is SpawnPoint2, which is items[1]. One coin short is refused, the
        // exact price is enough, and buying it leaves 0 coins.
        Go(game, -12f, 2f);
        PlayerController player = Player.GetComponent<PlayerController>();
        player.coins = items[1].price - 1;
        game.Type("key F", "wait 0.1");
        Assert.False(items[1] == null);
        player.coins = items[1].price;
        game.Type("key F", "wait 0.1");
        Assert.True(items[1] == null);
        Assert.Equal(0, player.coins);
    }

    /// <summary>
    /// The default Knight and Pistol earn the skill points. The prefs file is copied while the
    /// first session is still open, and the second session is started with that copy.
    /// </summary>
    [Fact]
    public void TheBossGivesSkillPointsAChestAndThePortal()
    {
        string prefs = Path.GetTempFileName();
        using (Session game = Run())
        {
            // At x -5.9 the player is inside boss room 1, whose doors then close. Its spawners
            // switch on within 4 s.
            Go(game, -5.9f, 0f);
            Assert.Contains("Room 1: doors closed", game.Screen);
            BossBulletSpawner spawner = Session.Find<BossBulletSpawner>("Spawner0");
            game.Until(() => spawner.enabled, 4f);
            Assert.True(spawner.enabled);
            Shoot(game, "Boss1");
            Assert.Contains("[SkillText] +1 skill point for Knight \n+1 skill point for Pistol", game.Screen);
            Assert.Contains("Room 1: doors open", game.Screen);
            Transform arena = GameObject.Find("1").transform;
            Assert.NotNull(arena.Find("FinalChest(Clone)"));
            Assert.Equal(new Vector3(0f, 3f, 0f), arena.Find("Portal(Clone)").position);
            Assert.Null(GameObject.Find("Spawner0"));
            File.Copy(game.Prefs, prefs, true);
        }

        // The title scene of the next start shows the points.
        using Session next = new Session(prefs: prefs);
        next.Type("click UpgradesButton", "click CharacterBackButton", "click WeaponsButton");
        Assert.Contains("[CharacterSkillPoints] Skill Points: 1", next.Screen);
        Assert.Contains("[WeaponSkillPoints] Skill Points: 1", next.Screen);
    }

    [Fact]
    public void ThePortalShowsLoadingChangesTheMusicAndStartsTheNextLevel()
    {
        using Session game = Run();
        Go(game, -5.9f, 0f);
        // 200 damage is enough to kill the boss, so the portal appears without a fight.
        Session.Find<BossHealth>("Boss1").TakeDamage(200f);
        Go(game, 0f, 3f);
        Assert.Contains("[InteractionText] Press F to enter the next level", game.Screen);

        // One second after F, the loading text and the Level2 music are already showing, but the
        // next scene is not. It must appear within 6 s more.
        game.Type("key F", "wait 1");
        Assert.Contains("[LoadingText] Loading...", game.Screen);
        Assert.Contains("Music: Level2", game.Screen);
        // The next level waits for the loader's delay.
        Assert.DoesNotContain("Scene 2", game.Screen);
        game.UntilShown("Scene 2", 6f);
        game.Type("wait 0.05");
        // Level 2 starts the same way level 1 does: the player is at (-36, 0) in room 2, with
        // bombs refilled to 3.
        Assert.Equal(new Vector3(-36f, 0f, 0f), Player.transform.position);
        Assert.Equal(GameObject.Find("Rooms").transform, Player.GetComponent<ChangeRooms>().Rooms);
        Assert.Equal(2, PlayerController.CurrentRoom.RoomNumber);
        Assert.Equal("Level2", MusicManager.Instance.musicSource.clip.name);
        Assert.Contains("[BombText] 3", game.Screen);
    }

    [Fact]
    public void TheCameraFollowsZoomsCentresAndFades()
    {
        using Session game = Run();
        Go(game, -29f, 0f);
        Transform camera = Camera.main.transform;
        Assert.Equal(Player.transform.position.x, camera.position.x, 3);

        // With following switched off, CenterCamera fixes the camera at the given point at z -10,
        // and walking does not move it.
        CameraFollow follow = camera.GetComponent<CameraFollow>();
        follow.SetFollowPlayer(false);
        follow.CenterCamera(new Vector3(-20f, 1f, 0f));
        Walk(game, "D", 0.3f);
        Assert.Equal(new Vector3(-20f, 1f, -10f), camera.position);

        PixelPerfectCameraOf(camera).assetsPPU = 32;
        // SetCameraSize brings assetsPPU from 32 to 16. Going back to 32 passes through values
        // between 18 and 30 at 0.75 s, so the zoom changes gradually rather than in one step.
        follow.SetCameraSize(5f, 10f);
        game.Until(() => PixelPerfectCameraOf(camera).assetsPPU == 16);
        Assert.Equal(16, PixelPerfectCameraOf(camera).assetsPPU);
        follow.SetDefaultCameraSize(32);
        game.Type("wait 0.75");
        Assert.InRange(PixelPerfectCameraOf(camera).assetsPPU, 18, 30);
        game.Until(() => PixelPerfectCameraOf(camera).assetsPPU == 32);
        Assert.Equal(32, PixelPerfectCameraOf(camera).assetsPPU);

        CameraFade fade = Session.Find<CameraFade>("FadePanel");
        fade.FadeIn();
        game.Until(() => fade.fadeCanvasGroup.alpha == 1f);
        Assert.Equal(1f, fade.fadeCanvasGroup.alpha);
        // The fade in ends on the frame after it reaches 1.
        game.Type("wait 0.05");
        fade.FadeOut();
        game.Until(() => fade.fadeCanvasGroup.alpha == 0f);
        Assert.Equal(0f, fade.fadeCanvasGroup.alpha);
    }

    private static UnityEngine.U2D.PixelPerfectCamera PixelPerfectCameraOf(Transform camera) => camera.GetComponent<UnityEngine.U2D.PixelPerfectCamera>();

    [Fact]
    public void BarsFollowTheirTargetsAndHitsFlash()
    {
        using Session game = Run();
        EnemyHealth turret = Session.Find<EnemyHealth>("Turret");
        // 20 damage to the 80-health turret sets its bar to 0.75. The damage material lasts under
        // 0.2 s before the default returns. The bar sits 0.8 above the turret.
        turret.TakeDamage(20f);
        SpriteRenderer renderer = turret.GetComponent<SpriteRenderer>();
        Assert.Equal("damage", renderer.material.name);
        game.Type("wait 0.2");
        Assert.Equal("default", renderer.material.name);
        Transform bar = turret.transform.Find("HealthBar");
        Assert.Equal(0.75f, bar.GetComponent<Slider>().value);
        Assert.Equal(turret.transform.position + new Vector3(0f, 0.8f, 0f), bar.position);

        FloatingDefenseBar defense = Session.Find<FloatingDefenseBar>("DefenseBar");
        // 30 out of 60 gives 0.5. The bar sits 1 unit above the player at the start point (-36,
        // 0).
        defense.UpdateDefenseBar(30f, 60f);
        game.Type("wait 0.1");
        Assert.Equal(0.5f, defense.GetComponent<Slider>().value);
        Assert.Equal(new Vector3(-36f, 1f, 0f), defense.transform.position);

        // The coin bobs while staying within 0.1 of y -2.
        Transform coin = GameObject.Find("Coin").transform;
        float first = coin.position.y;
        game.Type("wait 0.3");
        Assert.NotEqual(first, coin.position.y);
        Assert.InRange(coin.position.y, -2.1f, -1.9f);
    }

    /// <summary>Bosses 2 and 3 retune their spawners for attack 1 and give them back their own setup after it.</summary>
    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void TheBossTunesItsSpawnersForAnAttackAndRestoresThemAfter(int level)
    {
        using Session game = new Session();
        // Levels 2 and 3 load directly, without the menu. The extra 0.5 s after Spawner0 switches
        // on lets all four spawners start and fire.
        game.Type("scene " + level, "wait 0.05");
        BossBulletSpawner[] spawners = Enumerable.Range(0, 4).Select(i => Session.Find<BossBulletSpawner>("Spawner" + i)).ToArray();
        GameObject bullet = spawners[0].GetBullet();
        game.Until(() => spawners[0].enabled);
        game.Type("wait 0.5");
        Assert.All(spawners, spawner => Assert.True(spawner.enabled));
        Assert.Equal(BossBulletSpawner.SpawnerType.Straight, spawners[1].GetSpawnerType());
        Assert.Equal(0.4f, spawners[1].GetFiringRate());
        // During the attack, Spawner1 fires straight up: its right vector points along +y.
        Assert.InRange(spawners[1].transform.right.y, 0.99f, 1.01f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<BossBullet>());

        // When the attack ends, every spawner is off and Spawner1 is back to Spin at 0.5, with its
        // own bullet and its right vector along +x.
        game.Until(() => !spawners[0].enabled, 4f);
        Assert.All(spawners, spawner => Assert.False(spawner.enabled));
        Assert.Equal(BossBulletSpawner.SpawnerType.Spin, spawners[1].GetSpawnerType());
        Assert.Equal(0.5f, spawners[1].GetFiringRate());
        Assert.Equal(bullet, spawners[1].GetBullet());
        Assert.Equal(1f, spawners[1].transform.right.x, 4);
    }
}
