/*
 * Chases the player within a sight radius and shoots from a fixed point once close enough. It
 * first finds the player by tag in a coroutine that polls every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public float speed;
    public float lineOfSight;
    public float shootingRange;
    /// <summary>
    /// Seconds between shots, not shots per second.
    /// </summary>
    public float fireRate = 1f;
    private float nextFireTime;

    public GameObject bullet;
    public Transform bulletParent;

    private Transform playerT;
    private Animator animator;

    private void Start()
    {
        StartCoroutine(FindPlayer());
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if (playerT == null) return;

        float distanceFromPlayer = Vector2.Distance(playerT.position, transform.position);

        // The two radii form a band: with lineOfSight 8 and shootingRange 3, a player 5 units away
        // is chased and one 2 units away is shot at.
        if (distanceFromPlayer < lineOfSight && distanceFromPlayer > shootingRange)
        {
            transform.position = Vector2.MoveTowards(transform.position, playerT.position, speed * Time.deltaTime);

            animator.SetFloat("Horizontal", playerT.position.x - transform.position.x);
            animator.SetFloat("Vertical", playerT.position.y - transform.position.y);
            animator.SetFloat("Speed", speed);
        }
        else if (distanceFromPlayer <= shootingRange && nextFireTime < Time.time)
        {
            // The bullet is created at bulletParent's position with identity rotation and is not
            // parented to it.
            Instantiate(bullet, bulletParent.position, Quaternion.identity);
            
            nextFireTime = Time.time + fireRate;

            animator.SetFloat("Speed", 0f);
        }

    }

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
        Gizmos.DrawWireSphere(transform.position, shootingRange);
    }
}
