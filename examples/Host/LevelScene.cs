using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using static Build;
using SpawnerType = BossBulletSpawner.SpawnerType;

/// <summary>
/// A level: camera, HUD, messages, the player's spawn and four rooms in a row under Rooms, from
/// the start room "2" on the left through "3" (enemies) and "4" (shop and chest) to the boss room
/// "1" at the origin, where the boss's chest and portal appear.
/// </summary>
public static class LevelScene
{
    private const float RoomWidth = 12f, RoomHeight = 8f;

    public static void Create(int level)
    {
        GameObject cameraObject = Obj("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(-36f, 0f, -10f);
        Camera camera = Add<Camera>(cameraObject, ("orthographicSize", 6f));
        Add<PixelPerfectCamera>(cameraObject, ("assetsPPU", 32));
        Add<CameraFollow>(cameraObject, ("minX", -36f), ("maxX", 0f), ("minY", -2f), ("maxY", 2f));

        Transform canvas = Obj("Canvas").transform;
        GameObject loading = Obj("LoadingPanel", canvas, active: false);
        Label("LoadingText", loading.transform, "Loading...");
        Add<CanvasController>(canvas.gameObject, ("loadingPanel", loading));
        GameObject fade = Obj("FadePanel", canvas);
        Add<CameraFade>(fade, ("fadeCanvasGroup", Add<CanvasGroup>(fade, ("alpha", 0f))), ("fadeSpeed", 2f));
        Text coins = Label("CoinText", canvas);
        Add<CoinText>(coins.gameObject, ("coinText", coins));
        Text bombs = Label("BombText", canvas);
        Add<BombText>(bombs.gameObject, ("bombText", bombs));
        Text health = Label("HealthText", canvas);
        Add<HealthUI>(health.gameObject, ("healthText", health));
        Text defense = Label("DefenseText", canvas);
        Add<DefenseUI>(defense.gameObject, ("defenseText", defense));
        GameObject portrait = Obj("PlayerImage", canvas);
        Add<PlayerImage>(portrait, ("playerImage", portrait.AddComponent<Image>()));
        Messages(Obj("Messages", canvas));

        Obj("SceneLoader").AddComponent<SceneLoader>();
        GameObject spawn = Obj(level == 1 ? "StartPlayer" : "PlayerSpawn", null, -36f, 0f);
        if (level == 1) spawn.AddComponent<StartPlayer>(); else spawn.AddComponent<PlayerSpawn>();
        GameObject bar = Obj("DefenseBar", spawn.transform, 0f, 1f);
        Add<FloatingDefenseBar>(bar, ("slider", bar.AddComponent<Slider>()), ("camera", camera), ("target", spawn.transform),
            ("offset", new Vector3(0f, 1f, 0f)));

        GameObject explosion = Prefab("EnemyExplosion");
        explosion.AddComponent<Animator>();
        GameObject coin = Pickup("Coin", 0.6f);
        coin.AddComponent<Coin>();
        GameObject heal = Pickup("Heal", 0.6f);
        Add<Heal>(heal, ("amount", 20));
        GameObject shield = Pickup("Shield", 0.6f);
        Add<Shield>(shield, ("amount", 20));
        GameObject speed = Powerup(new SpeedBuff { powerupName = "Speed", powerupDescription = "You move faster" });
        GameObject damage = Powerup(new DamageBuff { powerupName = "Damage", powerupDescription = "Your bullets hit harder" });
        GameObject fireRate = Powerup(new FireRateBuff { powerupName = "Fire rate", powerupDescription = "You shoot faster" });
        GameObject maxHealth = Powerup(new HealthPowerup { powerupName = "Max health", powerupDescription = "More health" });

        Transform rooms = Obj("Rooms").transform;

        Transform start = Room(rooms, "2", -36f);
        Place(heal, start, -2f, 2f);
        Place(shield, start, -2f, -2f);
        Place(speed, start, 2f, 2f);
        GameObject[] row =
        {
            damage, fireRate, maxHealth,
            Powerup(new DashCooldownBuff { powerupName = "Dash cooldown", powerupDescription = "You dash again sooner" }),
            Powerup(new DashDurationBuff { powerupName = "Dash duration", powerupDescription = "Your dash lasts longer" }),
            Powerup(new BombDelayBuff { powerupName = "Bomb delay", powerupDescription = "Your bombs go off sooner" }),
            Powerup(new BombRadiusBuff { powerupName = "Bomb radius", powerupDescription = "Your bombs reach further" }),
            Powerup(new HealthBuff { powerupName = "Heal", powerupDescription = "Restores health" }),
            Powerup(new ShieldBuff { powerupName = "Shield", powerupDescription = "Restores defense" }),
            Powerup(new ShieldPowerup { powerupName = "Max defense", powerupDescription = "More defense" }),
        };
        for (int i = 0; i < row.Length; i++) Place(row[i], start, i - 5f, -3.5f);

        Transform fight = Room(rooms, "3", -24f);
        List<Loot> enemyLoot = new List<Loot>
        {
            new Loot("Coin", "A gold coin", 100) { lootPrefab = coin, lootSprite = Art("coin") },
            new Loot("Heal", "Restores health", 30) { lootPrefab = heal, lootSprite = Art("heal") },
            new Loot("Shield", "Restores defense", 30) { lootPrefab = shield, lootSprite = Art("shield") },
        };
        GameObject homing = EnemyBullet("HomingBullet");
        Add<HomingBullet>(homing, ("speed", 3f), ("bulletDamage", 10), ("destroyTime", 3f));
        GameObject slime = Enemy("Slime", fight.Find("Enemies"), 3f, 2f, 60f, explosion, enemyLoot, coin);
        Add<FollowPlayer>(slime, ("speed", 1.5f), ("lineOfSight", 8f), ("shootingRange", 4f), ("fireRate", 1.5f),
            ("bullet", homing), ("bulletParent", Obj("BulletParent", slime.transform, 0f, -0.5f).transform));
        GameObject projectile = EnemyBullet("EnemyBullet");
        Add<GenericProjectile>(projectile, ("speed", 4f), ("bulletDamage", 10), ("bulletLife", 2f));
        projectile.AddComponent<Rigidbody2D>();
        GameObject turret = Enemy("Turret", fight.Find("Enemies"), 3f, -2f, 80f, explosion, enemyLoot, coin);
        Vector2[] directions = { Vector2.right, new Vector2(-1f, 0f), new Vector2(0f, 1f), new Vector2(0f, -1f) };
        Transform[] spawns = new Transform[directions.Length];
        for (int i = 0; i < directions.Length; i++) spawns[i] = Obj("BulletSpawn" + i, turret.transform, directions[i].x * 0.6f, directions[i].y * 0.6f).transform;
        Add<DetectAndShoot>(turret, ("lineOfSight", 6f), ("shootingRange", 6f), ("fireRate", 2f), ("bullet", projectile),
            ("bulletSpawns", spawns), ("bulletDirections", directions));

        Transform store = Room(rooms, "4", -12f);
        GameObject shopItem = Pickup("ShopItem", 1f);
        Add<ShopItem>(shopItem, ("buySfx", Sound("buy")), ("noCoinsSfx", Sound("noCoins")));
        GameObject shop = Obj("Shop", store, 0f, 2f);
        Add<Shop>(shop, ("shopItemPrefab", shopItem),
            ("spawnPoints", new[] { Obj("SpawnPoint1", shop.transform, -2f).transform, Obj("SpawnPoint2", shop.transform).transform, Obj("SpawnPoint3", shop.transform, 2f).transform }),
            ("availableLoot", new[]
            {
                new Loot("Speed", "You move faster", 0) { lootPrefab = speed, lootSprite = Art("speed") },
                new Loot("Damage", "Your bullets hit harder", 0) { lootPrefab = damage, lootSprite = Art("damage") },
                new Loot("Fire rate", "You shoot faster", 0) { lootPrefab = fireRate, lootSprite = Art("fireRate") },
                new Loot("Max health", "More health", 0) { lootPrefab = maxHealth, lootSprite = Art("maxHealth") },
            }));
        // A pile of twenty coins, enough for any one item of the shop.
        for (int i = 0; i < 20; i++) Place(coin, store, 0f, -2f);
        List<Loot> chestLoot = new List<Loot>
        {
            new Loot("Damage", "Your bullets hit harder", 100) { lootPrefab = damage },
            new Loot("Fire rate", "You shoot faster", 100) { lootPrefab = fireRate },
            new Loot("Heal", "Restores health", 100) { lootPrefab = heal },
            new Loot("Shield", "Restores defense", 60) { lootPrefab = shield },
        };
        Chest(Obj("LootChest", store, 4f, -2f), chestLoot);

        Transform arena = Room(rooms, "1", 0f);
        GameObject finalChest = Prefab("FinalChest", "Pickups");
        Chest(finalChest, chestLoot);
        GameObject portal = Prefab("Portal", "Pickups");
        portal.AddComponent<Portal>();
        Trigger<BoxCollider2D>(portal, 1f, 1f);
        Boss(level, arena.Find("Enemies"), finalChest, portal);
    }

    /// <summary>An instance of a prefab, placed in the scene.</summary>
    private static void Place(GameObject prefab, Transform parent, float x, float y)
    {
        GameObject placed = Object.Instantiate(prefab, parent);
        placed.name = prefab.name;
        placed.transform.localPosition = new Vector3(x, y, 0f);
    }

    private static void Messages(GameObject messages)
    {
        GameObject interaction = Obj("InteractionPanel", messages.transform, active: false);
        GameObject item = Obj("ItemPanel", messages.transform, active: false);
        GameObject skill = Obj("SkillPanel", messages.transform, active: false);
        Add<MessageManager>(messages, ("interactionPanel", interaction), ("interactionText", Label("InteractionText", interaction.transform)),
            ("itemPanel", item), ("itemNameText", Label("ItemNameText", item.transform)),
            ("itemDescriptionText", Label("ItemDescriptionText", item.transform)),
            ("skillPanel", skill), ("skillText", Label("SkillText", skill.transform)), ("hideDelay", 2f));
    }

    /// <summary>A room: its trigger area, its doors (open) and the holder of its enemies.</summary>
    private static Transform Room(Transform rooms, string number, float x)
    {
        GameObject room = Obj(number, rooms, x);
        room.layer = LayerMask.NameToLayer("Rooms");
        Trigger<BoxCollider2D>(room, RoomWidth, RoomHeight);
        Transform doors = Obj("Doors", room.transform).transform;
        Obj("DoorLeft", doors, -RoomWidth / 2f, 0f, false);
        Obj("DoorRight", doors, RoomWidth / 2f, 0f, false);
        Obj("Enemies", room.transform);
        return room.transform;
    }

    private static GameObject Pickup(string name, float size)
    {
        GameObject pickup = Prefab(name, "Pickups");
        Add<SpriteRenderer>(pickup, ("sprite", Art(name)));
        Trigger<CircleCollider2D>(pickup, size, size);
        Add<FloatingEffect>(pickup, ("amplitude", 0.1f), ("frequency", 3f));
        return pickup;
    }

    private static GameObject Powerup(PowerupEffect effect)
    {
        GameObject powerup = Pickup(effect.GetType().Name, 0.6f);
        Add<Powerup>(powerup, ("powerupEffect", effect), ("powerupSprite", Art(effect.powerupName)));
        return powerup;
    }

    private static void Chest(GameObject chest, List<Loot> loot)
    {
        chest.layer = LayerMask.NameToLayer("Pickups");
        chest.AddComponent<Animator>();
        Trigger<BoxCollider2D>(chest, 1f, 1f);
        Add<LootBag>(chest, ("lootList", loot), ("maxItemsToDrop", 3));
        Add<LootChest>(chest, ("lootSpawnOffset", new Vector3(-0.5f, -1f, 0f)));
    }

    private static GameObject EnemyBullet(string name)
    {
        GameObject bullet = Prefab(name, "EnemyBullets", "Enemy Bullet");
        Set(bullet.AddComponent<CircleCollider2D>(), ("radius", 0.2f));
        return bullet;
    }

    private static GameObject Enemy(string name, Transform parent, float x, float y, float health, GameObject explosion, List<Loot> loot, GameObject coin)
    {
        GameObject enemy = Body(name, parent, x, y, 0.5f, out FlashEffect flash);
        GameObject bar = Obj("HealthBar", enemy.transform, 0f, 0.8f);
        Add<FloatingHealthBar>(bar, ("slider", bar.AddComponent<Slider>()), ("target", enemy.transform), ("offset", new Vector3(0f, 0.8f, 0f)));
        Add<EnemyHealth>(enemy, ("maxHealth", health), ("flashEffect", flash), ("damageFlashEffect", Look("damage")),
            ("takeDamageSfx", Sound("hit")), ("explosionSfx", Sound("explosion")), ("explosionEffectPrefab", explosion));
        Add<LootBag>(enemy, ("lootList", loot), ("droppedItemPrefab", coin));
        return enemy;
    }

    private static GameObject Body(string name, Transform parent, float x, float y, float radius, out FlashEffect flash)
    {
        GameObject body = Obj(name, parent, x, y);
        body.tag = "Enemy";
        body.layer = LayerMask.NameToLayer("Enemy");
        SpriteRenderer renderer = Add<SpriteRenderer>(body, ("sprite", Art(name)), ("material", Look("default")));
        body.AddComponent<Animator>();
        Set(body.AddComponent<CircleCollider2D>(), ("radius", radius));
        flash = Add<FlashEffect>(body, ("duration", 0.1f), ("spriteRenderer", renderer));
        return body;
    }

    /// <summary>
    /// Boss N of level N with four spawners around it, two firing straight and two spinning.
    /// Attack 1 fires all four, attack 2 spins the left and right ones, attack 3 fires fast
    /// bullets up and down.
    /// </summary>
    private static void Boss(int level, Transform enemies, GameObject chest, GameObject portal)
    {
        GameObject boss = Body("Boss" + level, enemies, 2f, 0f, 1f, out FlashEffect flash);
        GameObject bullet = EnemyBullet("BossBullet");
        Add<BossBullet>(bullet, ("speed", 4f), ("bulletDamage", 10), ("bulletLife", 3f));
        GameObject fast = EnemyBullet("FastBossBullet");
        Add<BossBullet>(fast, ("speed", 8f), ("bulletDamage", 10), ("bulletLife", 3f));

        BossBulletSpawner[] spawners = new BossBulletSpawner[4];
        Vector2[] places = { new Vector2(1.2f, 0f), new Vector2(0f, 1.2f), new Vector2(-1.2f, 0f), new Vector2(0f, -1.2f) };
        for (int i = 0; i < spawners.Length; i++)
        {
            spawners[i] = Add<BossBulletSpawner>(Obj("Spawner" + i, boss.transform, places[i].x, places[i].y),
                ("spawnerType", i % 2 == 0 ? SpawnerType.Straight : SpawnerType.Spin), ("firingRate", 0.5f), ("bullet", bullet));
        }
        Add<BossHealth>(boss, ("maxHealth", 200f), ("flashEffect", flash), ("damageFlashEffect", Look("damage")),
            ("takeDamageSfx", Sound("hit")), ("skillPointSfx", Sound("skillPoint")), ("finalChest", chest), ("endPortal", portal),
            ("spawnPoint", boss.transform));

        MonoBehaviour pattern = level == 1 ? boss.AddComponent<Boss1>() : level == 2 ? boss.AddComponent<Boss2>() : boss.AddComponent<Boss3>();
        Set(pattern, ("animator", boss.GetComponent<Animator>()), ("allSpawners", spawners),
            ("spawnersAttack1", spawners), ("newAngles1", new[] { 0f, 90f, 180f, 270f }), ("newRates1", new[] { 0.4f, 0.4f, 0.4f, 0.4f }),
            ("newSpawnerTypes1", new[] { SpawnerType.Straight, SpawnerType.Straight, SpawnerType.Straight, SpawnerType.Straight }),
            ("newBullets1", new[] { bullet, bullet, bullet, bullet }),
            ("spawnersAttack2", new[] { spawners[0], spawners[2] }), ("newAngles2", new[] { 45f, 225f }), ("newRates2", new[] { 0.3f, 0.3f }),
            ("newSpawnerTypes2", new[] { SpawnerType.Spin, SpawnerType.Spin }), ("newBullets2", new[] { bullet, bullet }),
            ("spawnersAttack3", new[] { spawners[1], spawners[3] }), ("newAngles3", new[] { 90f, 270f }), ("newRates3", new[] { 0.25f, 0.25f }),
            ("newSpawnerTypes3", new[] { SpawnerType.Straight, SpawnerType.Straight }), ("newBullets3", new[] { fast, fast }));
        Set(pattern, ("durationOfAttack1", 3f), ("durationOfAttack2", 3f), ("durationOfAttack3", 3f), ("timeBetweenAttacks", 1f));
        if (level > 1) Set(pattern, ("circularMoveRadius", 2f), ("squareMoveSize", 0.5f));
    }
}
