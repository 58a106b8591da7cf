using System.Collections;
using UnityEngine;

/// <summary>
/// Loops through three timed attacks. Each attack enables its spawners, may retune them, moves the
/// boss, then undoes all of it.
/// </summary>
public class Boss1 : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    public float moveSpeed = 2f;        // Velocidad de movimiento
    public float moveAmplitudeX = 3f;   // Rango de movimiento horizontal
    public float moveAmplitudeY = 2f;   // Rango de movimiento vertical

    private Vector3 initialPosition;    // Posición inicial del Boss

    public BossBulletSpawner[] allSpawners;

    // Ataque 1: spawners fijos.
    public BossBulletSpawner[] spawnersAttack1;
    [Header("Angles, firing rates, bullet type and spawner (Attack 1)")]
    public float[] newAngles1;
    public float[] newRates1;
    public BossBulletSpawner.SpawnerType[] newSpawnerTypes1;
    public GameObject[] newBullets1;

    public float durationOfAttack1 = 5f; // Duración del ataque 1 en segundos

    // Ataque 2: moviéndose verticalmente.
    public BossBulletSpawner[] spawnersAttack2;
    [Header("Angles, firing rates, bullet type and spawner (Attack 2)")]
    public float[] newAngles2;
    public float[] newRates2;
    public BossBulletSpawner.SpawnerType[] newSpawnerTypes2;
    public GameObject[] newBullets2;

    public float durationOfAttack2 = 7f; // Duración del ataque 2 en segundos

    // Ataque 3: moviéndose en zigzag horizontal.
    public BossBulletSpawner[] spawnersAttack3;
    [Header("Angles, firing rates, bullet type and spawner (Attack 3)")]
    public float[] newAngles3;
    public float[] newRates3;
    public BossBulletSpawner.SpawnerType[] newSpawnerTypes3;
    public GameObject[] newBullets3;

    public float durationOfAttack3 = 4f; // Duración del ataque 3 en segundos

    public float timeBetweenAttacks = 2f; // Tiempo de espera entre ataques

    private void Start()
    {
        initialPosition = transform.position;
        // Every spawner starts off, and attacks enable only their own set.
        ActivateSpawners(allSpawners, false);
        StartCoroutine(AttackSequence()); // Iniciar secuencia de ataques
    }

    /// <summary>
    /// Each attack runs to completion, including its return to the start position, before the pause
    /// and the next attack.
    /// </summary>
    private IEnumerator AttackSequence()
    {
        yield return new WaitForSeconds(2f); // Tiempo de espera inicial antes de comenzar

        while (true)
        {
            // Ataque 1
            yield return StartCoroutine(Attack1());

            // Esperar antes del siguiente ataque
            yield return new WaitForSeconds(timeBetweenAttacks);

            // Ataque 2: moviéndose verticalmente
            yield return StartCoroutine(Attack2());

            // Esperar antes del siguiente ataque
            yield return new WaitForSeconds(timeBetweenAttacks);

            // Ataque 3: moviéndose en zigzag horizontal
            yield return StartCoroutine(Attack3());

            // Esperar antes de repetir la secuencia
            yield return new WaitForSeconds(timeBetweenAttacks);
        }
    }

    // Ataque 1: spawners fijos.
    private IEnumerator Attack1()
    {
        Debug.Log("Ataque 1 iniciado");

        // Activar los spawners del ataque 1
        ActivateSpawners(spawnersAttack1, true);

        BossBulletSpawner.SpawnerType[] originalTypes = new BossBulletSpawner.SpawnerType[spawnersAttack1.Length];
        float[] originalRates = new float[spawnersAttack1.Length];
        GameObject[] originalBullets = new GameObject[spawnersAttack1.Length];

        SetSpawnerValues(spawnersAttack1, newSpawnerTypes1, newRates1, newBullets1, newAngles1, originalTypes, originalRates, originalBullets);

        // Esperar el tiempo de duración del ataque 1
        yield return new WaitForSeconds(durationOfAttack1);

        RestoreSpawnerValues(spawnersAttack1, originalTypes, originalRates, originalBullets);

        // Desactivar los spawners del ataque 1
        ActivateSpawners(spawnersAttack1, false);

        Debug.Log("Ataque 1 terminado");
    }

    // Ataque 2: moviéndose verticalmente.
    private IEnumerator Attack2()
    {
        Debug.Log("Ataque 2 iniciado");

        // Activar los spawners del ataque 2
        ActivateSpawners(spawnersAttack2, true);

        // These arrays are filled by SetSpawnerValues and read back by RestoreSpawnerValues. All
        // must match spawnersAttack2 in length.
        BossBulletSpawner.SpawnerType[] originalTypes = new BossBulletSpawner.SpawnerType[spawnersAttack2.Length];
        float[] originalRates = new float[spawnersAttack2.Length];
        GameObject[] originalBullets = new GameObject[spawnersAttack2.Length];

        // newSpawnerTypes2, newRates2, newBullets2 and newAngles2 need at least as many entries as
        // spawnersAttack2, or indexing throws.
        SetSpawnerValues(
            spawnersAttack2, 
            newSpawnerTypes2, 
            newRates2, 
            newBullets2, 
            newAngles2, 
            originalTypes, 
            originalRates, 
            originalBullets
        );

        // Mover verticalmente mientras dispara
        float elapsedTime = 0f;
        // Time-based, not frame-based. Duration stays in seconds regardless of frame rate.
        while (elapsedTime < durationOfAttack2)
        {
            elapsedTime += Time.deltaTime;

            // Oscillates within ±moveAmplitudeY around the start height. The period is
            // 2π/moveSpeed seconds, about 3.14 s at speed 2.
            float yOffset = Mathf.Sin(elapsedTime * moveSpeed) * moveAmplitudeY;

            transform.position = new Vector3(
                transform.position.x, 
                initialPosition.y + yOffset, 
                transform.position.z
            );

            // Actualizar los valores del BlendTree
            animator.SetFloat("Horizontal", 0f); // No hay movimiento horizontal
            // The sine's slope drives the blend tree, so it is positive while the boss moves up.
            animator.SetFloat("Vertical", Mathf.Cos(elapsedTime * moveSpeed)); // Movimiento vertical
            animator.SetFloat("Speed", moveSpeed); // Velocidad de movimiento

            yield return null;
        }

        // Restores values before disabling, so the next use of these spawners starts from their
        // original setup.
        RestoreSpawnerValues(
            spawnersAttack2, 
            originalTypes, 
            originalRates, 
            originalBullets
        );

        // Desactivar los spawners del ataque 2
        ActivateSpawners(spawnersAttack2, false);

        // Zeroes the blend parameters before the walk home, so the animator shows idle during the
        // return.
        animator.SetFloat("Vertical", 0f);
        animator.SetFloat("Speed", 0f);

        // Volver a la posición inicial suavemente
        while (Vector3.Distance(transform.position, initialPosition) > 0.1f)
        {
            // Moves at twice moveSpeed. The loop stops within 0.1 units, so the boss may end
            // slightly off initialPosition, and the next attack's sine is still relative to
            // initialPosition.
            transform.position = Vector3.MoveTowards(
                transform.position, 
                initialPosition, 
                moveSpeed * 2f * Time.deltaTime
            );
            yield return null;
        }

        Debug.Log("Ataque 2 terminado");
    }

    // Ataque 3: moviéndose en zigzag horizontal.
    private IEnumerator Attack3()
    {
        Debug.Log("Ataque 3 iniciado");

        // Activar los spawners del ataque 3
        ActivateSpawners(spawnersAttack3, true);

        BossBulletSpawner.SpawnerType[] originalTypes = new BossBulletSpawner.SpawnerType[spawnersAttack3.Length];
        float[] originalRates = new float[spawnersAttack3.Length];
        GameObject[] originalBullets = new GameObject[spawnersAttack3.Length];

        SetSpawnerValues(
            spawnersAttack3, 
            newSpawnerTypes3, 
            newRates3, 
            newBullets3, 
            newAngles3, 
            originalTypes, 
            originalRates, 
            originalBullets
        );

        // Mover en zigzag
        float elapsedTime = 0f;
        while (elapsedTime < durationOfAttack3)
        {
            elapsedTime += Time.deltaTime;

            // Same sine as Attack2 but on x, within ±moveAmplitudeX of the start.
            float xOffset = Mathf.Sin(elapsedTime * moveSpeed) * moveAmplitudeX;

            transform.position = new Vector3(
                initialPosition.x + xOffset, 
                transform.position.y, 
                transform.position.z
            );

            // Actualizar los valores del BlendTree
            animator.SetFloat("Horizontal", Mathf.Cos(elapsedTime * moveSpeed)); // Movimiento horizontal
            animator.SetFloat("Vertical", 0f); // No hay movimiento vertical
            animator.SetFloat("Speed", moveSpeed); // Velocidad de movimiento

            yield return null;
        }

        RestoreSpawnerValues(
            spawnersAttack3, 
            originalTypes, 
            originalRates, 
            originalBullets
        );

        // Disabled after restore, the same order as Attack2.
        ActivateSpawners(spawnersAttack3, false);

        // Only the axes this attack set are zeroed. Vertical was already held at 0.
        animator.SetFloat("Horizontal", 0f);
        animator.SetFloat("Speed", 0f);

        // Volver a la posición inicial suavemente
        while (Vector3.Distance(transform.position, initialPosition) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(
                transform.position, 
                initialPosition, 
                moveSpeed * 2f * Time.deltaTime
            );
            yield return null;
        }

        Debug.Log("Ataque 3 terminado");
    }

    // Método auxiliar para activar o desactivar spawners
    private void ActivateSpawners(BossBulletSpawner[] spawners, bool isActive)
    {
        foreach (var spawner in spawners)
        {
            spawner.enabled = isActive; // Activa o desactiva el spawner según el estado del ataque
        }
    }

    /// <summary>
    /// Entry i must belong to the same spawner i that SetSpawnerValues saved, so both arrays need
    /// the same order.
    /// </summary>
    private void RestoreSpawnerValues(
        BossBulletSpawner[] spawners,
        BossBulletSpawner.SpawnerType[] originalTypes,
        float[] originalRates,
        GameObject[] originalBullets
    )
    {
        for (int i = 0; i < spawners.Length; i++)
        {
            spawners[i].SetSpawnerType(originalTypes[i]);
            spawners[i].SetFiringRate(originalRates[i]);
            spawners[i].SetBullet(originalBullets[i]);
            // Resets to identity rather than the saved rotation. Any rotation a spawner had before
            // the attack is lost.
            spawners[i].transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// For each spawner, saves the current type, rate and bullet before overwriting them, then sets
    /// its z rotation in degrees.
    /// </summary>
    private void SetSpawnerValues(
        BossBulletSpawner[] spawners, 
        BossBulletSpawner.SpawnerType[] newTypes, 
        float[] newRates, 
        GameObject[] newBullets,
        float[] newAngles,
        BossBulletSpawner.SpawnerType[] originalTypes, 
        float[] originalRates, 
        GameObject[] originalBullets
    )
    {
        for (int i = 0; i < spawners.Length; i++)
        {
            // Guardar valores originales
            originalTypes[i] = spawners[i].GetSpawnerType();
            spawners[i].SetSpawnerType(newTypes[i]);

            originalRates[i] = spawners[i].GetFiringRate();
            spawners[i].SetFiringRate(newRates[i]);

            originalBullets[i] = spawners[i].GetBullet();
            spawners[i].SetBullet(newBullets[i]);

            // The angle is an absolute world rotation around z, not added to any existing
            // rotation.
            spawners[i].transform.rotation = Quaternion.Euler(0f, 0f, newAngles[i]);
        }
    }
}
