/*
 * Swaps the sprite's material for a given flash material for duration seconds, then puts back the
 * material captured in Start. Each new Flash cancels the one still running first.
 */
using UnityEngine;
using System.Collections;

public class FlashEffect : MonoBehaviour
{
    [SerializeField] [Tooltip("Duration of the flash")] private float duration;
    public SpriteRenderer spriteRenderer;
    private Material originalMaterial;

    private Coroutine flashRoutine;

    private void Start()
    {
        originalMaterial = spriteRenderer.material;
    }

    private IEnumerator FlashRoutine(Material material)
    {
        spriteRenderer.material = material;

        yield return new WaitForSeconds(duration);

        spriteRenderer.material = originalMaterial;

        flashRoutine = null;
    }

    public void Flash(Material material)
    {
        if (flashRoutine != null)
        {
            // The stopped routine never runs its restore, but the new routine ends by restoring
            // the same originalMaterial.
            StopCoroutine(flashRoutine);
        }

        flashRoutine = StartCoroutine(FlashRoutine(material));
    }
}
