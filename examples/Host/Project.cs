using UnityEngine;

/// <summary>
/// The project settings and the build's scene list: layer names, the 2D layer collision matrix and
/// the scenes Menu, 1, 2, 3 and Dungeon.
/// </summary>
public static class Project
{
    public static void Setup()
    {
        string[] layers = { "Enemy", "EnemyBullets", "Player", "PlayerBullets", "PlayerInvulnerable", "Rooms", "Pickups" };
        for (int i = 0; i < layers.Length; i++) Engine.NameLayer(6 + i, layers[i]);
        Engine.NameLayer(0, "Default");

        Ignore("Player", "PlayerBullets");
        Ignore("PlayerInvulnerable", "PlayerBullets", "EnemyBullets", "Enemy");
        Ignore("PlayerBullets", "PlayerBullets", "EnemyBullets");
        Ignore("Enemy", "Enemy", "EnemyBullets");
        Ignore("EnemyBullets", "EnemyBullets");
        // Room areas and pickups only meet the player.
        Ignore("Rooms", "Default", "Enemy", "EnemyBullets", "PlayerBullets", "Rooms", "Pickups");
        Ignore("Pickups", "Default", "Enemy", "EnemyBullets", "PlayerBullets", "Pickups");

        Engine.RegisterScene("Menu", MenuScene.Create);
        for (int level = 1; level <= 3; level++)
        {
            int number = level;
            Engine.RegisterScene(number.ToString(), () => LevelScene.Create(number));
        }
        Engine.RegisterScene("Dungeon", DungeonScene.Create);
    }

    private static void Ignore(string layer, params string[] others)
    {
        foreach (string other in others) Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(layer), LayerMask.NameToLayer(other));
    }
}
