/*
 * Timed bomb that, after its delay, spawns a scaled explosion animation with sound, destroys enemy
 * bullets within its radius, then removes itself. Start schedules Activate by name through Invoke,
 * so delay must be set before Start runs to affect this bomb. The upgrade methods scale radius and
 * delay multiplicatively.
 */
using UnityEngine;

public class PlayerBomb : MonoBehaviour
{
    // Prefab del efecto de explosión
    public GameObject explosionEffectPrefab;

    [Header("Sound effects")]
    public AudioClip explosionSfx;
    public AudioClip powerupSfx;

    public float explosionRadius = 5f;
    public float delay = 2f;
    public string enemyProjectileLayer = "EnemyBullets";
    public float explosionEffectDuration = 1f;

    private void Start()
    {
        Invoke("Activate", delay);
    }

    public void Activate()
    {
        // Crear el efecto de explosión
        GameObject explosionEffect = Instantiate(explosionEffectPrefab, transform.position, Quaternion.identity);
        // The effect is scaled to 0.8 of the radius; for example, radius 5 gives a scale of 4 by
        // 4.
        explosionEffect.transform.localScale = new Vector3(explosionRadius * 0.8f, explosionRadius * 0.8f, 1f);
        Animator animator = explosionEffect.GetComponent<Animator>();
        animator.SetTrigger("Explode");
        SoundManager.instance.RandomizeSfx(explosionSfx);
        Destroy(explosionEffect, explosionEffectDuration);

        // Detectar colisiones en el radio de la bomba
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, explosionRadius, LayerMask.GetMask(enemyProjectileLayer));
        foreach (Collider2D hitCollider in hitColliders)
        {
            if (hitCollider.CompareTag("Enemy Bullet"))
            {
                Destroy(hitCollider.gameObject);
            }
        }

        Destroy(gameObject);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }

    public void increaseRadius(float amount)
    {
        // Multiplies rather than adds, so an amount below 1 shrinks the radius.
        explosionRadius *= amount;
        SoundManager.instance.PlaySingle(powerupSfx);
        Debug.Log("Explosion radius increased to " + explosionRadius);
    }

    public void reduceDelay(float amount)
    {
        delay *= amount;
        SoundManager.instance.PlaySingle(powerupSfx);
        Debug.Log("Delay reduced to " + delay);
    }
}
