using System.Collections;
using UnityEngine;

/// <summary>
/// Like Boss1 but with circular and rectangular paths. Attack 1 also retunes its spawners here.
/// </summary>
public class Boss2 : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    public float moveSpeed = 2f;        // Velocidad de movimiento
    public float moveAmplitudeX = 3f;   // Rango de movimiento horizontal
    public float moveAmplitudeY = 2f;   // Rango de movimiento vertical
    public float circularMoveRadius = 3f;
    public float squareMoveSize = 3f;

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

    // Ataque 2: moviéndose en círculo. 
    public BossBulletSpawner[] spawnersAttack2;
    [Header("Angles, firing rates, bullet type and spawner (Attack 2)")]
    public float[] newAngles2;
    public float[] newRates2;
    public BossBulletSpawner.SpawnerType[] newSpawnerTypes2;
    public GameObject[] newBullets2;

    public float durationOfAttack2 = 7f; // Duración del ataque 2 en segundos

    // Ataque 3: moviéndose en un cuadrado.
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
        // All spawners start off, and each attack enables only its own set.
        ActivateSpawners(allSpawners, false);
        StartCoroutine(AttackSequence()); // Iniciar secuencia de ataques
    }

    /// <summary>
    /// The attacks run in sequence. Each one finishes its return home before the pause starts.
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

            // Ataque 2: moviéndose en círculo
            yield return StartCoroutine(Attack2());

            // Esperar antes del siguiente ataque
            yield return new WaitForSeconds(timeBetweenAttacks);

            // Ataque 3: moviéndose en un cuadrado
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

        // Filled by SetSpawnerValues, then read back after the wait. The lengths must match
        // spawnersAttack1.
        BossBulletSpawner.SpawnerType[] originalTypes = new BossBulletSpawner.SpawnerType[spawnersAttack1.Length];
        float[] originalRates = new float[spawnersAttack1.Length];
        GameObject[] originalBullets = new GameObject[spawnersAttack1.Length];

        // The Attack 1 arrays need at least as many entries as spawnersAttack1.
        SetSpawnerValues(
            spawnersAttack1, 
            newSpawnerTypes1, 
            newRates1, 
            newBullets1, 
            newAngles1, 
            originalTypes, 
            originalRates, 
            originalBullets
        );

        // Esperar el tiempo de duración del ataque 1
        yield return new WaitForSeconds(durationOfAttack1);

        // Restored before disabling, so these spawners go back to their prior setup for other
        // attacks.
        RestoreSpawnerValues(
            spawnersAttack1, 
            originalTypes, 
            originalRates, 
            originalBullets
        );

        // Desactivar los spawners del ataque 1
        ActivateSpawners(spawnersAttack1, false);

        Debug.Log("Ataque 1 terminado");
    }

    // Ataque 2: moviéndose en círculo.
    private IEnumerator Attack2()
    {
        Debug.Log("Ataque 2 iniciado");

        // Activar los spawners del ataque 2
        ActivateSpawners(spawnersAttack2, true);

        BossBulletSpawner.SpawnerType[] originalTypes = new BossBulletSpawner.SpawnerType[spawnersAttack2.Length];
        float[] originalRates = new float[spawnersAttack2.Length];
        GameObject[] originalBullets = new GameObject[spawnersAttack2.Length];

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

        // Mover en círculo mientras dispara
        float elapsedTime = 0f;
        // Counted in seconds via deltaTime, independent of frame rate.
        while (elapsedTime < durationOfAttack2)
        {
            elapsedTime += Time.deltaTime;

            // The angle starts near 0, so on the first frame the boss jumps from the centre to
            // circularMoveRadius on the right. One loop takes 2π/moveSpeed seconds.
            float xOffset = Mathf.Cos(elapsedTime * moveSpeed) * circularMoveRadius;
            float yOffset = Mathf.Sin(elapsedTime * moveSpeed) * circularMoveRadius;

            transform.position = new Vector3(
                initialPosition.x + xOffset, 
                initialPosition.y + yOffset, 
                transform.position.z
            );

            // Actualizar los valores del BlendTree
            animator.SetFloat("Horizontal", xOffset); // Movimiento horizontal
            // Cos and sin offsets feed the blend tree, so facing follows the position on the
            // circle.
            animator.SetFloat("Vertical", yOffset); // Movimiento vertical
            animator.SetFloat("Speed", moveSpeed); // Velocidad de movimiento

            yield return null;
        }

        RestoreSpawnerValues(
            spawnersAttack2, 
            originalTypes, 
            originalRates, 
            originalBullets
        );

        // Restore happens before disable, the same order as the other attacks.
        ActivateSpawners(spawnersAttack2, false);

        // Volver a la posición inicial suavemente
        while (Vector3.Distance(transform.position, initialPosition) > 0.1f)
        {
            // Returns at twice moveSpeed and stops within 0.1 units, not exactly on
            // initialPosition.
            transform.position = Vector3.MoveTowards(
                transform.position, 
                initialPosition, 
                moveSpeed * 2f * Time.deltaTime
            );
            yield return null;
        }

        // Actualizar los valores del BlendTree
        animator.SetFloat("Horizontal", 0f); // Movimiento horizontal
        animator.SetFloat("Vertical", 0f); // Movimiento vertical
        animator.SetFloat("Speed", 0f); // Velocidad de movimiento

        Debug.Log("Ataque 2 terminado");
    }

    // Ataque 3: moviéndose en un cuadrado.
    private IEnumerator Attack3()
    {
        Debug.Log("Ataque 3 iniciado");

        // Activar los spawners del ataque 3
        ActivateSpawners(spawnersAttack3, true);

        BossBulletSpawner.SpawnerType[] originalTypes = new BossBulletSpawner.SpawnerType[spawnersAttack3.Length];
        float[] originalRates = new float[spawnersAttack3.Length];
        GameObject[] originalBullets = new GameObject[spawnersAttack3.Length];

        // The Attack 3 arrays need at least as many entries as spawnersAttack3.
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

        // Mover en un cuadrado
        Vector3[] corners = new Vector3[4];
        // The x extent is 7× and the y extent is 2× squareMoveSize, so the path is a rectangle.
        // Example: size 3 gives corners at ±21 x and ±6 y, a 42 by 12 loop.
        corners[0] = initialPosition + new Vector3(-squareMoveSize * 7f, squareMoveSize * 2f, 0); // Esquina superior izquierda
        corners[1] = initialPosition + new Vector3(squareMoveSize * 7f, squareMoveSize * 2f, 0);  // Esquina superior derecha
        corners[2] = initialPosition + new Vector3(squareMoveSize * 7f, -squareMoveSize * 2f, 0); // Esquina inferior derecha
        corners[3] = initialPosition + new Vector3(-squareMoveSize * 7f, -squareMoveSize * 2f, 0); // Esquina inferior izquierda

        // Starts at the top-left corner. The first leg goes from wherever the boss is toward it.
        int currentCorner = 0; // Índice de la esquina actual
        float elapsedTime = 0f;

        while (elapsedTime < durationOfAttack3)
        {
            elapsedTime += Time.deltaTime;

            // Mover hacia la esquina actual
            transform.position = Vector3.MoveTowards(transform.position, corners[currentCorner], moveSpeed * 2f * Time.deltaTime);

            // Cambiar a la siguiente esquina si se alcanza la actual
            if (Vector3.Distance(transform.position, corners[currentCorner]) < 0.1f)
            {
                // The modulo wraps back to corner 0 after corner 3, so the loop repeats until the
                // duration ends.
                currentCorner = (currentCorner + 1) % 4;
            }

            // Actualizar los valores del BlendTree
            animator.SetFloat("Horizontal", corners[currentCorner].x - transform.position.x); // Dirección horizontal
            animator.SetFloat("Vertical", corners[currentCorner].y - transform.position.y); // Dirección vertical
            animator.SetFloat("Speed", moveSpeed); // Velocidad de movimiento

            yield return null;
        }

        // The attack ends by time, possibly mid-leg. Spawners are restored before the return home.
        RestoreSpawnerValues(
            spawnersAttack3, 
            originalTypes, 
            originalRates, 
            originalBullets
        );

        ActivateSpawners(spawnersAttack3, false);

        // Volver a la posición inicial suavemente
        while (Vector3.Distance(transform.position, initialPosition) > 0.1f)
        {
            // The boss may be far away, up to 21 units across at size 3, so this return can take
            // noticeably long.
            transform.position = Vector3.MoveTowards(transform.position, initialPosition, moveSpeed * 2f * Time.deltaTime);
            yield return null;
        }

        // Actualizar los valores del BlendTree
        animator.SetFloat("Horizontal", 0f); // Movimiento horizontal
        animator.SetFloat("Vertical", 0f); // Movimiento vertical
        animator.SetFloat("Speed", 0f); // Velocidad de movimiento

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

    private void RestoreSpawnerValues(
        BossBulletSpawner[] spawners,
        BossBulletSpawner.SpawnerType[] originalTypes,
        float[] originalRates,
        GameObject[] originalBullets
    )
    {
        // The original arrays must line up index for index with spawners.
        for (int i = 0; i < spawners.Length; i++)
        {
            spawners[i].SetSpawnerType(originalTypes[i]);
            spawners[i].SetFiringRate(originalRates[i]);
            spawners[i].SetBullet(originalBullets[i]);
            // Rotation resets to identity, not to the value the spawner had before.
            spawners[i].transform.rotation = Quaternion.identity;
        }
    }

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
        // Saves each original value right before overwriting it, so the restore returns exactly
        // what was set at entry.
        for (int i = 0; i < spawners.Length; i++)
        {
            // Guardar valores originales
            originalTypes[i] = spawners[i].GetSpawnerType();
            spawners[i].SetSpawnerType(newTypes[i]);

            originalRates[i] = spawners[i].GetFiringRate();
            spawners[i].SetFiringRate(newRates[i]);

            originalBullets[i] = spawners[i].GetBullet();
            spawners[i].SetBullet(newBullets[i]);

            // The angle is an absolute z rotation in degrees.
            spawners[i].transform.rotation = Quaternion.Euler(0f, 0f, newAngles[i]);
        }
    }
}
