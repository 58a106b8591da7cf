/*
 * Keeps the camera on the object tagged Player, polling until that object exists. Each LateUpdate
 * then moves the camera to the player's position plus offset, clamps it to the min/max box and
 * keeps the camera's own z. Separate coroutines animate the main camera's PixelPerfectCamera
 * assetsPPU, in whole values, to change the zoom. Clearing followPlayer stops the tracking so
 * CenterCamera can place the camera by hand.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.U2D;

public class CameraFollow : MonoBehaviour
{
    private Transform player;
    public Vector3 offset;

    public float minX;
    public float maxX;
    public float minY;
    public float maxY;

    public float checkDelay = 0.5f; // Tiempo entre cada revisión del juego para encontrar al jugador
    public bool followPlayer = true;

    private PixelPerfectCamera pixelPerfectCamera;

    void Start()
    {
        pixelPerfectCamera = Camera.main.GetComponent<PixelPerfectCamera>();
        StartCoroutine(FindPlayerCoroutine());
    }

    IEnumerator FindPlayerCoroutine()
    {
        // Si aún no se encuentra al jugador, intenta nuevamente hasta encontrarlo
        while (player == null)
        {
            // The null-conditional yields null when no tagged object exists, so the loop retries
            // every checkDelay seconds. The coroutine ends once a player is found and does not
            // search again.
            player = GameObject.FindGameObjectWithTag("Player")?.transform;

            if (player == null)
            {
                Debug.Log("Buscando al jugador...");
                yield return new WaitForSeconds(checkDelay); // Esperar antes de reintentar
            }
        }
    }

    void LateUpdate()
    {
        if (player != null && followPlayer)
        {
            Vector3 targetPosition = player.position + offset;

            // Clamping the camera position within the defined boundaries
            float clampedX = Mathf.Clamp(targetPosition.x, minX, maxX);
            // Clamping works on each axis separately: with minY 0 and maxY 10, a target y of 12
            // becomes 10 while x still follows the player.
            float clampedY = Mathf.Clamp(targetPosition.y, minY, maxY);

            transform.position = new Vector3(clampedX, clampedY, transform.position.z);
        }
    }

    /// <summary>
    /// Steps assetsPPU to the target over 1.5 seconds, in whole values, and stores the target
    /// rounded to an int when the transition ends.
    /// </summary>
    public void SetDefaultCameraSize(int target)
    {
        StartCoroutine(ChangeCameraSizeCoroutine(target, 1.5f));
    }

    public void SetCameraSize(float start, float target)
    {
        StartCoroutine(ScaleCameraSizeCoroutine(start, target, 0.1f));
    }

    private IEnumerator ChangeCameraSizeCoroutine(float target, float duration)
    {
        float startPPU = pixelPerfectCamera.assetsPPU;
        float targetPPU = target;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            pixelPerfectCamera.assetsPPU = Mathf.RoundToInt(Mathf.Lerp(startPPU, targetPPU, elapsed / duration));
            yield return null;
        }

        // Lerp clamps t to 1, so the last frame of the loop already lands on the target. This line
        // sets it again, rounded.
        pixelPerfectCamera.assetsPPU = Mathf.RoundToInt(targetPPU);

    }

    private IEnumerator ScaleCameraSizeCoroutine(float startSize, float targetSize, float duration)
    {
        float startPPU = pixelPerfectCamera.assetsPPU;
        // PPU scales inversely with size: at 100 PPU, going from size 4 to size 8 gives 100 × 4/8
        // = 50. Fewer pixels per unit show more of the world.
        float targetPPU = startPPU * (startSize / targetSize);
        Debug.Log($"Start PPU: {startPPU}, Target PPU: {targetPPU}");
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            pixelPerfectCamera.assetsPPU = Mathf.RoundToInt(Mathf.Lerp(startPPU, targetPPU, elapsed / duration));
            yield return null;
        }

        pixelPerfectCamera.assetsPPU = Mathf.RoundToInt(targetPPU);
    }

    public void SetFollowPlayer(bool follow)
    {
        followPlayer = follow;
    }

    public void CenterCamera(Vector3 centerPoint)
    {
        // Nothing is clamped here. While followPlayer is still true, the next LateUpdate moves the
        // camera back to the player.
        transform.position = new Vector3(centerPoint.x, centerPoint.y, transform.position.z);
    }
}
