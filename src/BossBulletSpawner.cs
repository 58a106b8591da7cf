using UnityEngine;

/// <summary>
/// Fires its bullet from its own position and rotation every firingRate seconds while enabled.
/// The bosses enable it for their attacks and retune its type, rate, bullet and angle.
/// </summary>
public class BossBulletSpawner : MonoBehaviour
{
    /// <summary>
    /// Straight fires along the rotation it was given; Spin turns by spinSpeed degrees per second
    /// while it fires, spraying a spiral.
    /// </summary>
    public enum SpawnerType { Straight, Spin }

    [SerializeField] private SpawnerType spawnerType;
    [SerializeField] private float firingRate = 1f;
    [SerializeField] private GameObject bullet;
    public float spinSpeed = 90f;

    private float timer = 0f;

    void Update()
    {
        if (spawnerType == SpawnerType.Spin)
        {
            transform.rotation = transform.rotation * Quaternion.Euler(0f, 0f, spinSpeed * Time.deltaTime);
        }

        timer += Time.deltaTime;
        if (timer >= firingRate)
        {
            timer = 0f;
            Fire();
        }
    }

    private void Fire()
    {
        if (bullet != null)
        {
            Instantiate(bullet, transform.position, transform.rotation);
        }
    }

    public SpawnerType GetSpawnerType()
    {
        return spawnerType;
    }

    public void SetSpawnerType(SpawnerType type)
    {
        spawnerType = type;
    }

    public float GetFiringRate()
    {
        return firingRate;
    }

    public void SetFiringRate(float rate)
    {
        firingRate = rate;
    }

    public GameObject GetBullet()
    {
        return bullet;
    }

    public void SetBullet(GameObject newBullet)
    {
        bullet = newBullet;
    }
}
