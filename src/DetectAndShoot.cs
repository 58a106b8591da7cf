using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires one bullet from every spawn point at a fixed interval while the player is in range.
/// </summary>
public class DetectAndShoot : MonoBehaviour
{
    public float lineOfSight;
    public float shootingRange;
    public float fireRate = 1f;
    private float nextFireTime;

    public GameObject bullet;
    public Transform[] bulletSpawns; // Lista de puntos de aparición de las balas
    /// <summary>
    /// Indexed in step with bulletSpawns and needs at least as many entries. Length does not
    /// matter, since directions are normalized.
    /// </summary>
    public Vector2[] bulletDirections; // Direcciones para cada bala

    private Transform playerT;
    private Animator animator;

    private void Start()
    {
        StartCoroutine(FindPlayer());
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if (playerT == null) return; // Si el jugador no ha sido encontrado, no hacemos nada

        // Both checks must pass, so the smaller of lineOfSight and shootingRange is the range that
        // counts.
        float distanceFromPlayer = Vector2.Distance(playerT.position, transform.position);

        // Verificamos si el jugador está dentro del rango de detección y el rango de disparo
        if (distanceFromPlayer <= lineOfSight && distanceFromPlayer <= shootingRange)
        {
            // nextFireTime starts at 0, so the first volley fires as soon as the player is in
            // range. After that, one volley every fireRate seconds.
            if (nextFireTime < Time.time)
            {
                ShootFromAllSpawns(); // Disparar desde todos los puntos
                nextFireTime = Time.time + fireRate;
            }
        }
    }

    private void ShootFromAllSpawns()
    {
        for (int i = 0; i < bulletSpawns.Length; i++)
        {
            // Unassigned spawn points are skipped, and indices still match bulletDirections.
            if (bulletSpawns[i] != null)
            {
                // Instanciamos una bala en la posición y rotación correspondiente
                GameObject bulletInstance = Instantiate(bullet, bulletSpawns[i].position, bulletSpawns[i].rotation);
                GenericProjectile projectile = bulletInstance.GetComponent<GenericProjectile>();

                if (projectile != null)
                {
                    // Asignamos la dirección calculada a la bala
                    projectile.Direction = bulletDirections[i].normalized;
                }
            }
        }
    }

    /// <summary>
    /// Polls every frame until a Player-tagged object exists. Update does nothing until then.
    /// </summary>
    private IEnumerator FindPlayer()
    {
        while (playerT == null)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                playerT = player.transform;
            }
            yield return null;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, lineOfSight);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, shootingRange);
    }
}
