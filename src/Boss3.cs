/*
 * Drives a boss through an endless cycle of three attacks, each of which reconfigures a set of
 * bullet spawners and, in the second and third, moves the boss along a fixed path around its
 * starting point. Start records that starting point, disables every spawner and launches
 * AttackSequence, which runs Attack1, Attack2 and Attack3 in turn as nested coroutines. Each
 * attack saves its spawners' current type, rate and bullet through SetSpawnerValues and applies
 * its own settings. Afterwards it puts the saved values back with RestoreSpawnerValues and
 * disables those spawners, so the next attack starts from the pre-attack settings.
 */
using UnityEngine;
using System.Collections;

public class Boss3 : MonoBehaviour
{
    /// <summary>
    /// Units per second passed to Vector3.MoveTowards in Attacks 2 and 3; the final recentering
    /// after each of those attacks uses twice this value.
    /// </summary>
    public float moveSpeed = 2f;
    public float moveAmplitudeX = 3f;
    public float moveAmplitudeY = 2f;
    public float circularMoveRadius = 3f;
    /// <summary>
    /// The movement paths are derived from this value: 7 times it horizontally and 2 times it
    /// vertically, so 1.5 gives offsets of 10.5 and 3 units.
    /// </summary>
    public float squareMoveSize = 1.5f;
    /// <summary>
    /// Seconds that Attack1 keeps its spawners firing; Attacks 2 and 3 instead last as long as
    /// their movement takes.
    /// </summary>
    public float durationOfAttack1 = 5f;
    public float durationOfAttack2 = 7f;
    public float durationOfAttack3 = 4f;
    /// <summary>
    /// Pause in seconds after each attack, including the one after Attack3 before the cycle starts
    /// again.
    /// </summary>
    public float timeBetweenAttacks = 2f;

    /// <summary>
    /// Receives the Horizontal, Vertical and Speed floats while the boss moves, and zeros for all
    /// three whenever it stops.
    /// </summary>
    [SerializeField] private Animator animator;

    /// <summary>
    /// Captured once in Start; every path point in Attacks 2 and 3 is an offset from it, and every
    /// return leg heads back to it.
    /// </summary>
    private Vector3 initialPosition;

    public BossBulletSpawner[] allSpawners;      // All spawners that are attached to the boss

    public BossBulletSpawner[] spawnersAttack1;  // Spawners that will be used for attack 1
    public BossBulletSpawner[] spawnersAttack2;  // Spawners that will be used for attack 2
    public BossBulletSpawner[] spawnersAttack3;  // Spawners that will be used for attack 3

    /// <summary>
    /// Each array in the three groups below is read by index alongside the matching spawnersAttack
    /// array, so each needs at least that many entries or SetSpawnerValues throws an
    /// IndexOutOfRangeException.
    /// </summary>
    [Header("Angles, firing rates, bullet type and spawner (Attack 1)")]
    public float[] newAngles1;             // Angles for attack 1
    public float[] newRates1;              // Firing rates for attack 1
    public BossBulletSpawner.SpawnerType[] newSpawnerTypes1;  // Spawner types for attack 1
    public GameObject[] newBullets1;       // Bullets for attack 1

    [Header("Angles, firing rates, bullet type and spawner (Attack 2)")]
    public float[] newAngles2;             // Angles for attack 2
    public float[] newRates2;              // Firing rates for attack 2
    public BossBulletSpawner.SpawnerType[] newSpawnerTypes2;  // Spawner types for attack 2
    public GameObject[] newBullets2;       // Bullets for attack 2

    [Header("Angles, firing rates, bullet type and spawner (Attack 3)")]
    public float[] newAngles3;             // Angles for attack 3
    public float[] newRates3;              // Firing rates for attack 3
    public BossBulletSpawner.SpawnerType[] newSpawnerTypes3;  // Spawner types for attack 3
    public GameObject[] newBullets3;       // Bullets for attack 3

    void Start()
    {
        initialPosition = transform.position;  // Save initial position
        // Spawners fire only while an attack has enabled them, so all of them start disabled even
        // if they are enabled in the scene.
        ActivateSpawners(allSpawners, false);  // Deactivate all spawners initially

        StartCoroutine(AttackSequence());
    }

    // Attack sequence between attacks
    IEnumerator AttackSequence()
    {
        // Gives a two-second grace period before the first attack.
        yield return new WaitForSeconds(2f);

        // Loops for as long as this component's coroutines keep running; yield return
        // StartCoroutine waits for each attack to finish before the pause and the next attack.
        while (true)
        {
            yield return StartCoroutine(Attack1());
            yield return new WaitForSeconds(timeBetweenAttacks);
            yield return StartCoroutine(Attack2());
            yield return new WaitForSeconds(timeBetweenAttacks);
            yield return StartCoroutine(Attack3());
            yield return new WaitForSeconds(timeBetweenAttacks);
        }
    }

    /// <summary>
    /// Keeps the boss still while it fires with the attack-1 settings for durationOfAttack1
    /// seconds, then restores and disables those spawners.
    /// </summary>
    IEnumerator Attack1()
    {
        Debug.Log("Ataque 1 iniciado");
        ActivateSpawners(spawnersAttack1, true);  // Activate spawners for this attack

        // Save original spawner values before changing them
        BossBulletSpawner.SpawnerType[] originalTypes = new BossBulletSpawner.SpawnerType[spawnersAttack1.Length];
        // These three arrays are filled by SetSpawnerValues and must survive the wait so that
        // RestoreSpawnerValues can read them afterwards.
        float[] originalRates = new float[spawnersAttack1.Length];
        GameObject[] originalBullets = new GameObject[spawnersAttack1.Length];

        // Set new values for this attack
        SetSpawnerValues(spawnersAttack1, newSpawnerTypes1, newRates1, newBullets1, newAngles1, originalTypes, originalRates, originalBullets);

        yield return new WaitForSeconds(durationOfAttack1);

        // Restore values after attack
        RestoreSpawnerValues(spawnersAttack1, originalTypes, originalRates, originalBullets);
        // Restoring happens before disabling, so the spawners hold their saved settings while they
        // are off.
        ActivateSpawners(spawnersAttack1, false);  // Deactivate spawners

        Debug.Log("Ataque 1 terminado");
    }

    /// <summary>
    /// Moves the boss out to each corner of a rectangle and back to the centre, stopping for one
    /// second each time, while its spawners fire. With squareMoveSize 1.5 and moveSpeed 2, each
    /// centre-to-corner leg is about 10.92 units, roughly 5.46 s, so four round trips with their
    /// pauses take about 52 s.
    /// </summary>
    IEnumerator Attack2()
    {
        Debug.Log("Ataque 2 iniciado");
        ActivateSpawners(spawnersAttack2, true);

        BossBulletSpawner.SpawnerType[] originalTypes = new BossBulletSpawner.SpawnerType[spawnersAttack2.Length];
        float[] originalRates = new float[spawnersAttack2.Length];
        GameObject[] originalBullets = new GameObject[spawnersAttack2.Length];

        SetSpawnerValues(spawnersAttack2, newSpawnerTypes2, newRates2, newBullets2, newAngles2, originalTypes, originalRates, originalBullets);

        // Corners are ordered top-left, top-right, bottom-right, bottom-left; with squareMoveSize
        // 1.5 they sit at (±10.5, ±3) around initialPosition.
        Vector3[] corners = new Vector3[4];
        corners[0] = initialPosition + new Vector3(-squareMoveSize * 7, squareMoveSize * 2, 0);
        corners[1] = initialPosition + new Vector3(squareMoveSize * 7, squareMoveSize * 2, 0);
        corners[2] = initialPosition + new Vector3(squareMoveSize * 7, -squareMoveSize * 2, 0);
        corners[3] = initialPosition + new Vector3(-squareMoveSize * 7, -squareMoveSize * 2, 0);

        for (int i = 0; i < corners.Length; i++)
        {
            // MoveTowards never overshoots, so the boss lands exactly on the target; the 0.1
            // threshold ends the loop once the boss is that close.
            while (Vector3.Distance(transform.position, corners[i]) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, corners[i], moveSpeed * Time.deltaTime);

                // The remaining offset to the target is passed as Horizontal and Vertical, not a
                // normalized direction, so its magnitude shrinks as the boss arrives.
                animator.SetFloat("Horizontal", corners[i].x - transform.position.x);
                animator.SetFloat("Vertical", corners[i].y - transform.position.y);
                animator.SetFloat("Speed", moveSpeed);

                // Yielding null advances one step per frame, which is why the step is scaled by
                // Time.deltaTime.
                yield return null;
            }

            // Setting all three parameters to zero on arrival lets the animator return to idle
            // during the one-second pause.
            animator.SetFloat("Horizontal", 0);
            animator.SetFloat("Vertical", 0);
            animator.SetFloat("Speed", 0);

            yield return new WaitForSeconds(1f);

            // Return leg to the centre after every corner, so each corner is reached starting from
            // initialPosition.
            while (Vector3.Distance(transform.position, initialPosition) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, initialPosition, moveSpeed * Time.deltaTime);

                animator.SetFloat("Horizontal", initialPosition.x - transform.position.x);
                animator.SetFloat("Vertical", initialPosition.y - transform.position.y);
                animator.SetFloat("Speed", moveSpeed);

                yield return null;
            }

            animator.SetFloat("Horizontal", 0);
            animator.SetFloat("Vertical", 0);
            animator.SetFloat("Speed", 0);

            yield return new WaitForSeconds(1f);
        }

        // The spawners are restored and switched off before the final recentering, so that move
        // happens without firing.
        RestoreSpawnerValues(spawnersAttack2, originalTypes, originalRates, originalBullets);
        ActivateSpawners(spawnersAttack2, false);

        // After the last return leg the boss is normally already within 0.1 units, so this loop
        // runs few or no frames; it moves at double speed and does not update the animator.
        while (Vector3.Distance(transform.position, initialPosition) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, initialPosition, moveSpeed * 2 * Time.deltaTime);
            yield return null;
        }

        animator.SetFloat("Horizontal", 0);
        animator.SetFloat("Vertical", 0);
        animator.SetFloat("Speed", 0);

        Debug.Log("Ataque 2 terminado");
    }

    /// <summary>
    /// Follows the same out-and-back pattern as Attack2, but to four points on the horizontal and
    /// vertical axes through initialPosition.
    /// </summary>
    IEnumerator Attack3()
    {
        Debug.Log("Ataque 3 iniciado");
        ActivateSpawners(spawnersAttack3, true);

        BossBulletSpawner.SpawnerType[] originalTypes = new BossBulletSpawner.SpawnerType[spawnersAttack3.Length];
        float[] originalRates = new float[spawnersAttack3.Length];
        GameObject[] originalBullets = new GameObject[spawnersAttack3.Length];

        SetSpawnerValues(spawnersAttack3, newSpawnerTypes3, newRates3, newBullets3, newAngles3, originalTypes, originalRates, originalBullets);

        Vector3[] corners = new Vector3[4];
        // The order is up, down, right, left; with squareMoveSize 1.5 the points are (0,3),
        // (0,-3), (10.5,0) and (-10.5,0) from the start.
        corners[0] = initialPosition + new Vector3(0, squareMoveSize * 2, 0);
        corners[1] = initialPosition + new Vector3(0, -squareMoveSize * 2, 0);
        corners[2] = initialPosition + new Vector3(squareMoveSize * 7, 0, 0);
        corners[3] = initialPosition + new Vector3(-squareMoveSize * 7, 0, 0);

        for (int i = 0; i < corners.Length; i++)
        {
            while (Vector3.Distance(transform.position, corners[i]) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, corners[i], moveSpeed * Time.deltaTime);

                animator.SetFloat("Horizontal", corners[i].x - transform.position.x);
                animator.SetFloat("Vertical", corners[i].y - transform.position.y);
                animator.SetFloat("Speed", moveSpeed);

                yield return null;
            }

            animator.SetFloat("Horizontal", 0);
            animator.SetFloat("Vertical", 0);
            animator.SetFloat("Speed", 0);

            yield return new WaitForSeconds(1f);

            while (Vector3.Distance(transform.position, initialPosition) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, initialPosition, moveSpeed * Time.deltaTime);

                animator.SetFloat("Horizontal", initialPosition.x - transform.position.x);
                animator.SetFloat("Vertical", initialPosition.y - transform.position.y);
                animator.SetFloat("Speed", moveSpeed);

                yield return null;
            }

            animator.SetFloat("Horizontal", 0);
            animator.SetFloat("Vertical", 0);
            animator.SetFloat("Speed", 0);

            yield return new WaitForSeconds(1f);
        }

        RestoreSpawnerValues(spawnersAttack3, originalTypes, originalRates, originalBullets);
        ActivateSpawners(spawnersAttack3, false);

        while (Vector3.Distance(transform.position, initialPosition) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, initialPosition, moveSpeed * 2 * Time.deltaTime);
            yield return null;
        }

        animator.SetFloat("Horizontal", 0);
        animator.SetFloat("Vertical", 0);
        animator.SetFloat("Speed", 0);

        Debug.Log("Ataque 3 terminado");
    }

    /// <summary>
    /// Enabling or disabling the component switches its Update and other per-frame callbacks on or
    /// off; an empty array does nothing, and a null entry throws.
    /// </summary>
    void ActivateSpawners(BossBulletSpawner[] spawners, bool isActive)
    {
        foreach (var spawner in spawners)
        {
            spawner.enabled = isActive;
        }
    }

    /// <summary>
    /// Puts back type, rate and bullet by index, from arrays that SetSpawnerValues filled for this
    /// same spawner array.
    /// </summary>
    void RestoreSpawnerValues(BossBulletSpawner[] spawners, BossBulletSpawner.SpawnerType[] originalTypes, float[] originalRates, GameObject[] originalBullets)
    {
        for (int i = 0; i < spawners.Length; i++)
        {
            spawners[i].SetSpawnerType(originalTypes[i]);
            spawners[i].SetFiringRate(originalRates[i]);
            spawners[i].SetBullet(originalBullets[i]);
            // SetSpawnerValues does not save rotation, so it is reset to zero rather than to any
            // earlier value.
            spawners[i].transform.rotation = Quaternion.identity; // Restaurar rotación a 0
        }
    }

    /// <summary>
    /// For each spawner, reads the current value into the original arrays before writing the new
    /// one, so the saved copies hold the pre-attack state; the caller must size the original arrays
    /// to spawners.Length.
    /// </summary>
    void SetSpawnerValues(BossBulletSpawner[] spawners, BossBulletSpawner.SpawnerType[] newTypes, float[] newRates, GameObject[] newBullets, float[] newAngles, BossBulletSpawner.SpawnerType[] originalTypes, float[] originalRates, GameObject[] originalBullets)
    {
        for (int i = 0; i < spawners.Length; i++)
        {
            originalTypes[i] = spawners[i].GetSpawnerType();
            spawners[i].SetSpawnerType(newTypes[i]);

            originalRates[i] = spawners[i].GetFiringRate();
            spawners[i].SetFiringRate(newRates[i]);

            originalBullets[i] = spawners[i].GetBullet();
            spawners[i].SetBullet(newBullets[i]);

            // Angles are degrees around the Z axis and replace the spawner's whole rotation; a
            // value of 90 turns its local right axis to point up.
            spawners[i].transform.rotation = Quaternion.Euler(0, 0, newAngles[i]);
        }
    }
}
